/*
 * Runs the P005 mini-game, in which a dog runs a course toward the princess, passing obstacles
 * laid out in a random order and collecting biscuits. On awake it finds art objects by name, puts
 * the dog and princess in place of their markers, connects trigger callbacks for fences, the
 * pipeline, the skateboard end and 49 biscuits, and builds the HUD panels. The trigger callbacks
 * count biscuits and raise scene events for subscribers. Each frame the camera follows the dog and
 * the progress bar is updated. When the dog lands, a reward panel counts the biscuits, and when it
 * finishes, fireworks chosen by star thresholds play and the game completes 2 s later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using LitJson;

public class P005Scene : PMiniGame
{
	public delegate void Event();

	public event Event OnEventTriggerFence;
	public event Event OnEventJumpSuccessFence;
	public event Event OnEventPassThroughPipeLine;
	public event Event OnEventPassThroughPipeLineExit;
	public event Event OnEventSkateBoardCompleted;
	public event Event OnGetFoodOver;

	public GameObject Art;
	public GameObject UIRoot;

	protected P005DogAI mDog;
	protected GameObject DogPos;
	protected GameObject PrincessPos;
	protected GameObject CamPipePos;

	protected Vector3 mDogStartPos = Vector3.zero;
	protected Vector3 mPrincessStartPos = Vector3.zero;
	protected Vector3 mCamStartPos = Vector3.zero;

	protected P005PrincessAI mPrincess;

	/// <summary>
	/// The obstacle order. Its first entry is always 1 (Fence01), followed by a random permutation
	/// of 2 to 6. Each value is a 1-based index into Obstacles.
	/// </summary>
	public List<int> mEventID
	{
		get;
		set;
	}

	/// <summary>
	/// The fill order fixes the indices: Fence01-04 are 0-3, PipeLine is 4, Stakes is 5, and
	/// Skateboard is appended as 6 after the layout loop.
	/// </summary>
	public List<GameObject> Obstacles = new List<GameObject>();

	public List<GameObject> ObstaclePos;

	/// <summary>
	/// Holds one target per obstacle slot in slot order, with PrincessTarget added last. Tips
	/// follows the same slot order and ends with the skateboard tip.
	/// </summary>
	public List<GameObject> Targets = new List<GameObject>();

	public List<GameObject> Tips = new List<GameObject>();

	public GameObject Fence01
	{
		get;
		set;
	}

	public GameObject Fence02
	{
		get;
		set;
	}

	public GameObject Fence03
	{
		get;
		set;
	}

	public GameObject Fence04
	{
		get;
		set;
	}

	public GameObject Skateboard
	{
		get;
		set;
	}

	public GameObject PipeLine
	{
		get;
		set;
	}

	public GameObject Stakes
	{
		get;
		set;
	}

	/// <summary>
	/// Maps each fence's JumpTrigger object to that fence's "PR_Jump_01" piece. The piece gets a
	/// Rigidbody when the dog hits it.
	/// </summary>
	protected Dictionary<GameObject,GameObject> FenceMap = new Dictionary<GameObject, GameObject> ();

	public GameObject FenceTarget01
	{
		get;
		set;
	}
	
	public GameObject FenceTarget02
	{
		get;
		set;
	}
	
	public GameObject FenceTarget03
	{
		get;
		set;
	}
	
	public GameObject FenceTarget04
	{
		get;
		set;
	}

	public GameObject FenceTrigger01
	{
		get;
		set;
	}
	
	public GameObject FenceTrigger02
	{
		get;
		set;
	}
	
	public GameObject FenceTrigger03
	{
		get;
		set;
	}
	
	public GameObject FenceTrigger04
	{
		get;
		set;
	}
	
	public GameObject FenceSuccess01
	{
		get;
		set;
	}
	
	public GameObject FenceSuccess02
	{
		get;
		set;
	}
	
	public GameObject FenceSuccess03
	{
		get;
		set;
	}
	
	public GameObject FenceSuccess04
	{
		get;
		set;
	}

	public GameObject PrincessTarget
	{
		get;
		set;
	}

	public GameObject SkateTarget
	{
		get;
		set;
	}

	protected TriggerEvent mSkateTrigger;

	protected float mFoodValue;

	protected List<GameObject> Biscuit;

	protected GameObject FenceArrow;

	protected GameObject BrokenFenceArrow;

	protected GameObject SkateArrow;

	protected CookieNum mCookieNum;

	protected P005ProgressBar mP005ProgressBar;

	protected RunReward mRunReward;

	public uint mBisCount;

	/// <summary>
	/// True while a camera tween is running. While it is set, Update stops following the dog so the
	/// two do not fight over the camera position.
	/// </summary>
	private bool bMoveCamToPipe;

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		Initilize ();
	}

	protected override void SuperStart()
	{
		base.SuperStart ();
	}

	protected override void InitGame ()
	{
		base.InitGame ();
	}

	protected override void SuperDestroy ()
	{
		base.SuperDestroy ();
		Store.OnHide -= OnStoreHide;
	}

	protected void OnStoreHide()
	{
		GotoScene ("Main", "LoadingScene");
	}

	/// <summary>
	/// InitPrincess must run before InitObstacle, which appends PrincessTarget to Targets.
	/// InitProgressBarPanel must exist before the first Update, which reads mP005ProgressBar.
	/// </summary>
	protected void Initilize()
	{
		InitDog ();
		InitPrincess ();
		InitObstacle ();
		InitBiscuit ();
		InitProgressBarPanel();
		InitCookieNum ();
		InitRunReward ();
	}

	/// <summary>
	/// The kinematic Rigidbody lets Unity report trigger contacts between the dog and static
	/// trigger colliders without physics moving the dog. The dog and camera start positions are
	/// recorded here for the progress ratio and MoveCameraToStartPos.
	/// </summary>
	protected void InitDog()
	{
		this.DogPos = WJUtils.FindGameObjectByNameInAllChildren(this.Art,"DogPos");
		this.mDogStartPos = this.DogPos.transform.position;
		this.mCamStartPos = Camera.main.transform.position;
		this.mDog = P005DogAI.Replace(Singleton<GameManager>.Instance.SelectedDogKey,this.DogPos);
		this.mDog.gameObject.AddComponent <Rigidbody> ().isKinematic = true;
		this.mDog.P005Scene_ = this;
		this.mDog.OnEventDogToPrincess += OnEventDogToPrincess;
		this.mDog.OnEventDogJumpToGround += OnEventDogJumpToGround;
	}
	
	/// <summary>
	/// The marker's position is read before Replace, which by default destroys the marker.
	/// </summary>
	protected void InitPrincess()
	{
		this.PrincessPos = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "PrincessPos");
		this.mPrincessStartPos = this.PrincessPos.transform.position;
		this.mPrincess = P005PrincessAI.Replace (this.PrincessPos);
		this.PrincessTarget = WJUtils.FindGameObjectByNameInAllChildren (this.Art,"PrincessTarget");
	}
	
	protected void InitObstacle()
	{
		this.Fence01 = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Fences01");
		this.FenceTrigger01 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence01, "JumpTrigger");
		this.FenceSuccess01 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence01, "JumpSuccess");
		// Each fence has two triggers. JumpTrigger knocks the fence over, and JumpSuccess reports
		// a clean jump.
		this.FenceTrigger01.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnFenceTriggerEnter;
		this.FenceSuccess01.AddComponent<TriggerEvent>().OnEventTriggerEnterOther += OnJumpSuccessTriggerEnter;
		this.FenceTarget01 = WJUtils.FindGameObjectByNameInAllChildren(this.Fence01,"Target");
		Obstacles.Add (this.Fence01);
		this.FenceMap.Add (this.FenceTrigger01,this.Fence01.transform.FindChild ("PR_Jump_01").gameObject);


		this.Fence02 = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Fences02");
		this.FenceTrigger02 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence02, "JumpTrigger");
		this.FenceSuccess02 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence02, "JumpSuccess");
		this.FenceTrigger02.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnFenceTriggerEnter;
		this.FenceSuccess02.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnJumpSuccessTriggerEnter;
		this.FenceTarget02 = WJUtils.FindGameObjectByNameInAllChildren(this.Fence02,"Target");
		Obstacles.Add (Fence02);
		this.FenceMap.Add (FenceTrigger02,this.Fence02.transform.FindChild ("PR_Jump_01").gameObject);

		this.Fence03 = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Fences03");
		this.FenceTrigger03 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence03, "JumpTrigger");
		this.FenceSuccess03 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence03, "JumpSuccess");
		this.FenceTrigger03.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnFenceTriggerEnter;
		this.FenceSuccess03.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnJumpSuccessTriggerEnter;
		this.FenceTarget03 = WJUtils.FindGameObjectByNameInAllChildren(this.Fence03,"Target");
		Obstacles.Add (Fence03);
		this.FenceMap.Add (FenceTrigger03,this.Fence03.transform.FindChild ("PR_Jump_01").gameObject);

		this.Fence04 = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Fences04");
		this.FenceTrigger04 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence04, "JumpTrigger");
		this.FenceSuccess04 = WJUtils.FindGameObjectByNameInAllChildren (this.Fence04, "JumpSuccess");
		this.FenceTrigger04.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnFenceTriggerEnter;
		this.FenceSuccess04.AddComponent<TriggerEvent> ().OnEventTriggerEnterOther += OnJumpSuccessTriggerEnter;
		this.FenceTarget04 = WJUtils.FindGameObjectByNameInAllChildren(this.Fence04,"Target");
		Obstacles.Add (Fence04);
		this.FenceMap.Add (FenceTrigger04,this.Fence04.transform.FindChild ("PR_Jump_01").gameObject);

		this.PipeLine = WJUtils.FindGameObjectByNameInAllChildren(this.Art,"Pipeline");
		this.PipeLine.GetComponent<TriggerEvent> ().OnEventTriggerEnter += OnPipeLineTriggerEnter;
		// Only the pipeline uses the enter/exit events that pass just the other collider. The
		// fences use the variant that also passes the trigger's own object.
		this.PipeLine.GetComponent<TriggerEvent> ().OnEventTriggerExit += OnPipeLineTriggerExit;
		this.CamPipePos = WJUtils.FindGameObjectByNameInAllChildren (this.Art,"CamPipePos");
		Obstacles.Add (this.PipeLine);

		this.Stakes = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Stakes");
		Obstacles.Add (this.Stakes);

		this.mSkateTrigger = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "SkateEndTrigger").GetComponent<TriggerEvent>();
		this.mSkateTrigger.OnEventTriggerEnterOther += OnSkateTriggerEnd;

		// Example: if the shuffle returns [3,0,4,1,2], adding 2 gives mEventID = [1,5,2,6,3,4], so
		// Fence01 always comes first.
		this.mEventID = new List<int> ();
		this.mEventID.Add (1);
		int[] index = ArrayRandomNoRepeatElement (5,5);
		for(int i = 0;i < index.Length;i++)
		{
			this.mEventID.Add(index[i] + 2);
		}

		this.ObstaclePos = new List<GameObject> ();
		GameObject objObstaclePos = WJUtils.FindGameObjectByNameInAllChildren(this.Art,"Obstacle");
		// Slot Pi receives Obstacles[mEventID[i-1] - 1]. With the example above, P02 gets index 4,
		// which is PipeLine. Each obstacle is reparented to its slot and zeroed there, and must
		// have "Target" and "Tip" children.
		for(int i = 1;i <= 6;i++)
		{
			this.ObstaclePos.Add(WJUtils.FindGameObjectByNameInAllChildren(objObstaclePos,"P0" + i));
			this.Obstacles[this.mEventID[i - 1] - 1].transform.parent = this.ObstaclePos[i - 1].transform;
			this.Obstacles[this.mEventID[i - 1] - 1].transform.localPosition = Vector3.zero;
			this.Targets.Add(this.Obstacles[this.mEventID[i - 1] - 1].transform.FindChild("Target").gameObject);
			this.Tips.Add(this.Obstacles[this.mEventID[i - 1] - 1].transform.FindChild("Tip").gameObject);
		}

		// The skateboard is added after the loop, so it stays at index 6 outside the shuffle and
		// keeps its place in the art.
		this.Skateboard = WJUtils.FindGameObjectByNameInAllChildren (this.Art, "Skateboard");
		this.SkateTarget = WJUtils.FindGameObjectByNameInAllChildren (this.Skateboard,"Target");
		this.Obstacles.Add (this.Skateboard);
		this.Tips.Add (WJUtils.FindGameObjectByNameInAllChildren(this.Skateboard,"Tip"));
		this.Targets.Add (this.PrincessTarget);

		// All tips start hidden and are revealed later through ShowTip.
		foreach(GameObject temp in this.Tips)
		{
			temp.SetActive(false);
		}
	}

	protected void InitBiscuit()
	{
		this.Biscuit = new List<GameObject> ();
		GameObject objBiscuit = WJUtils.FindGameObjectByNameInAllChildren (this.Art,"Obstacle");
		// The names are built as "Biscuit0" + i, so the art must use Biscuit01..Biscuit09 and then
		// Biscuit010..Biscuit049. Each biscuit gets a trigger collider, a contact callback and a
		// ping-pong scale pulse from 0.8 to 1.2.
		for (int i = 1; i <= 49; i++) 
		{
			this.Biscuit.Add(WJUtils.FindGameObjectByNameInAllChildren(objBiscuit,"Biscuit0" + i));
			this.Biscuit[i - 1].AddComponent<BoxCollider>().isTrigger = true;
			this.Biscuit[i - 1].AddComponent<TriggerEvent>().OnEventTriggerEnterOther += OnBiscuitTriggerEnter;
			this.Biscuit[i - 1].AddComponent<TweenScale>().from = new Vector3(0.8f,0.8f,0.8f);
			this.Biscuit[i - 1].GetComponent<TweenScale>().to = new Vector3(1.2f,1.2f,1.2f);
			this.Biscuit[i - 1].GetComponent<TweenScale>().style = UITweener.Style.PingPong;
		}
	}

	protected void InitProgressBarPanel()
	{
		this.mP005ProgressBar = P005ProgressBar.Generate ();
		this.mP005ProgressBar.Show ();
	}

	protected void InitCookieNum()
	{
		this.mCookieNum = CookieNum.Generate ();
		this.mCookieNum.Show ();
	}

	protected void InitRunReward()
	{
		this.mRunReward = RunReward.Generate ();
		this.mRunReward.OnProgressEnd += OnProgressEnd;
		this.mRunReward.OnProgressEveryEnd += OnProgressEveryEnd;
	}

	protected void OnBiscuitTriggerEnter(GameObject col,Collider other)
	{
		// && binds tighter than ||, so any contact from "Bip01" counts. Any other collider counts
		// only if the object is a Biscuit and the collider's name starts with "100" or is
		// "PR_skateboard".
		if(col.name.StartsWith("Biscuit") && (other.name.StartsWith("100") || other.name == "PR_skateboard") || other.name == "Bip01")
		{
			this.HideBiscuit(col);
			this.mCookieNum.ShowBiscuitIcon();
			this.mCookieNum.PlusCount(1,Color.green,"+",60);
			this.mBisCount ++;
		}
	}

	/// <summary>
	/// Disabling the collider first keeps later contacts from counting the same biscuit again. The
	/// biscuit then shrinks to 0.1 in 0.1 s, is destroyed, and OnGetFoodOver is raised.
	/// </summary>
	protected void HideBiscuit(GameObject biscuit)
	{
		Common.PlaySoundEffect ("P005:009");
		biscuit.GetComponent<BoxCollider> ().enabled = false;
		HOTween.Kill (biscuit.transform);
		TweenParms tp = new TweenParms();
		tp.Prop ("localScale",Vector3.one * 0.1f);
		tp.Ease (EaseType.Linear);
		tp.OnComplete (delegate() {
			Destroy(biscuit);
			if(this.OnGetFoodOver != null)
			{
				this.OnGetFoodOver();
			}
		});
		
		HOTween.To (biscuit.transform, 0.1f, tp);
	}

	/// <summary>
	/// Only the first "Bip01" contact per fence acts. A Rigidbody on the mapped piece marks that
	/// fence as already hit. The piece is pushed along +x, and the trigger is then made solid so it
	/// stops reporting entries.
	/// </summary>
	protected void OnFenceTriggerEnter(GameObject other,Collider col)
	{
		if(col.name == "Bip01" && this.FenceMap[other].GetComponent<Rigidbody>() == null)
		{
			Rigidbody rigidbody = this.FenceMap[other].AddComponent<Rigidbody>();
			rigidbody.AddForce(100,0,0);
			if(this.OnEventTriggerFence != null)
			{
				this.OnEventTriggerFence();
			}
			other.GetComponent<BoxCollider>().isTrigger = false;
		}
	}

	/// <summary>
	/// Raised on each "Bip01" entry until the collider is made solid, after which it no longer
	/// fires as a trigger.
	/// </summary>
	protected void OnJumpSuccessTriggerEnter(GameObject other,Collider col)
	{
		if(col.name == "Bip01" )
		{
			if(OnEventJumpSuccessFence != null)
			{
				OnEventJumpSuccessFence();
			}
			other.GetComponent<BoxCollider>().isTrigger = false;
		}
	}

	protected void OnPipeLineTriggerEnter(Collider col)
	{
		if(col.name == "Bip01")
		{
			this.PassThroughPipeline();
		}
	}

	/// <summary>
	/// Disabling the pipeline's collider on exit means a second pass through it raises no events.
	/// </summary>
	protected void OnPipeLineTriggerExit(Collider col)
	{
		if(col.name == "Bip01")
		{
			this.PassThroughPipelineExit();
			this.PipeLine.GetComponent<BoxCollider>().enabled = false;
		}
	}

	protected void OnDogReturnFenceStart()
	{

	}

	protected void PassThroughSkateboard()
	{
		if(OnEventSkateBoardCompleted != null)
		{
			OnEventSkateBoardCompleted();
		}
	}

	/// <summary>
	/// Unlike the other handlers, this one has no name filter, so any collider entering the
	/// skateboard end trigger raises the completion event.
	/// </summary>
	protected void OnSkateTriggerEnd(GameObject col,Collider other)
	{
		if(OnEventSkateBoardCompleted != null)
			OnEventSkateBoardCompleted();
	}

	protected void PassThroughPipeline()
	{
		if(OnEventPassThroughPipeLine != null)
		{
			OnEventPassThroughPipeLine();
		}
	}

	protected void PassThroughPipelineExit()
	{
		if(OnEventPassThroughPipeLineExit != null)
		{
			OnEventPassThroughPipeLineExit();
		}
	}

	/// <summary>
	/// total is the list size, 49. Destroyed biscuits stay in the list, so the count does not drop
	/// as they are collected. The reward panel is shown with that total, and its callback feeds in
	/// how many were collected.
	/// </summary>
	protected void OnEventDogJumpToGround()
	{
		int total = 0;
		total = this.Biscuit.Count;
		this.mPrincess.PlayAnimation ("Cheer", WrapMode.Loop, 0.3f, 0.6f);
		this.mRunReward.Show (delegate() {
			this.mRunReward.AddProgress (total, mBisCount);
		}	
			, total);
	}

	protected void OnEventDogToPrincess()
	{
		Common.PlaySoundEffect ("P005:end");
	}

	/// <summary>
	/// Completion is called by name through Invoke after 2 s, so renaming P005CompleteGame would
	/// silently stop the game from finishing.
	/// </summary>
	protected void OnProgressEnd()
	{
		this.mRunReward.Hide (delegate() {
			this.ShowFireEffect();
			Invoke("P005CompleteGame",2);
		}) ;
	}

	/// <summary>
	/// Each progress step takes one cookie off the HUD counter, but not once the shown number is 0
	/// or less. The label text is parsed, so non-numeric text throws.
	/// </summary>
	protected void OnProgressEveryEnd()
	{
		if(Int32.Parse(this.mCookieNum.Number.text) <= 0)
			return;
		this.mCookieNum.PlusCount(-1,Color.red,"-",-60);
	}

	protected void P005CompleteGame()
	{
		CompleteGame ();
		WJUtils.FindGameObjectByNameInAllChildren(this.UIRoot,"OpFinish").SetActive(false);
	}

	/// <summary>
	/// Picks one firework tier: [firstStar, secondStar) gives 01, [secondStar, thirdStar) gives 02,
	/// and thirdStar or more gives 03. Example: with thresholds 10/20/30 and 25 biscuits, only
	/// FireWork_02 spawns. Below firstStar, none spawns.
	/// </summary>
	public void ShowFireEffect()
	{
		Common.PlaySoundEffect ("Common:028");
		GameObject objFirework = null;
		if (this.mBisCount > this.mRunReward.firstStar || this.mBisCount == this.mRunReward.firstStar) 
		{
			if (this.mBisCount < this.mRunReward.secondStar)
			{
				objFirework = WJUtils.InstantiatePrefab ("Particles/FireWork/FireWork_01",GameObject.Find("Screen_Bottom"));
				objFirework.transform.localPosition = new Vector3(0f,10,0);
			}
		}
		if (this.mBisCount > this.mRunReward.secondStar || this.mBisCount == this.mRunReward.secondStar) 
		{
			if (this.mBisCount < this.mRunReward.thirdStar)
			{
				objFirework = WJUtils.InstantiatePrefab ("Particles/FireWork/FireWork_02",GameObject.Find("Screen_Bottom"));
				objFirework.transform.localPosition = new Vector3(0f,10,0);
			}
		}
		if (this.mBisCount > this.mRunReward.thirdStar || this.mBisCount == this.mRunReward.thirdStar) 
		{
			objFirework = WJUtils.InstantiatePrefab ("Particles/FireWork/FireWork_03",GameObject.Find("Screen_Bottom"));
			objFirework.transform.localPosition = new Vector3(0f,10,0);
		}
	}

	/// <summary>
	/// A partial Fisher–Yates shuffle. Each pick takes a random index below num and moves the
	/// picked value to the end, so it cannot be picked again. Example, arrayCount 5: picking index
	/// 2 returns 2 and turns [0,1,2,3,4] into [0,1,4,3,2], with num = 4. It returns null when
	/// catchCount exceeds arrayCount.
	/// </summary>
	public int[] ArrayRandomNoRepeatElement (int arrayCount,int catchCount)
	{
		if(catchCount > arrayCount)
			return null;
		
		int[] resultArry = new int[catchCount];
		int[] tempArry=new int[arrayCount];
		for(int i=0;i<arrayCount;i++)
		{
			tempArry[i]=i;
		}
		
		int randomIndex=0;
		int num=arrayCount;
		int temp=0;
		for(int i=0;i<catchCount;i++)
		{
			// With int arguments, Range excludes its maximum, so the index stays within 0..num-1.
			randomIndex = (int)UnityEngine.Random.Range(0,num);
			resultArry[i]=tempArry[randomIndex];
			if(randomIndex!=num-1)
			{
				temp=tempArry[randomIndex];
				tempArry[randomIndex]=tempArry[num-1];
				tempArry[num-1]=temp;
			}
			num--;
		}
		return resultArry;
	}

	/// <summary>
	/// The camera keeps its own y and z and stays 1 unit ahead of the dog on x.
	/// </summary>
	private void Update()
	{
		if(this.mDog != null && !bMoveCamToPipe)
		{
			Camera.main.transform.position = new Vector3(this.mDog.transform.position.x + 1,Camera.main.transform.position.y,Camera.main.transform.position.z);
			this.UpdateDogPos();
		}
	}

	/// <summary>
	/// The target x is taken from the dog's position at call time, while y and z come from
	/// CamPipePos. Following resumes when the 0.35 s tween ends, and then call runs, so call must
	/// not be null.
	/// </summary>
	public void MoveCameraToPinePos(TweenDelegate.TweenCallback call)
	{
		bMoveCamToPipe = true;
		HOTween.Kill (Camera.main.transform);
		TweenParms tp = new TweenParms ();
		tp.Prop ("position",new Vector3 (this.mDog.transform.position.x + 1,this.CamPipePos.transform.position.y,this.CamPipePos.transform.position.z));
		tp.Ease (EaseType.Linear);
		tp.OnComplete (delegate() {
			this.bMoveCamToPipe = false;
			call();
		});
		
		HOTween.To (Camera.main.transform,0.35f,tp);
	}

	/// <summary>
	/// Mirrors MoveCameraToPinePos but returns to the camera's recorded start height and depth.
	/// </summary>
	public void MoveCameraToStartPos(TweenDelegate.TweenCallback call)
	{
		bMoveCamToPipe = true;
		HOTween.Kill (Camera.main.transform);
		TweenParms tp = new TweenParms ();
		tp.Prop ("position",new Vector3 (this.mDog.transform.position.x + 1,this.mCamStartPos.y,this.mCamStartPos.z));
		tp.Ease (EaseType.Linear);
		tp.OnComplete (delegate() {
			this.bMoveCamToPipe = false;
			call();
		});
		
		HOTween.To (Camera.main.transform,0.35f,tp);
	}

	protected void UpdateDogPos()
	{
		if(this.mP005ProgressBar.mSlider != null)
		{
			// The value is 1.035 minus the remaining distance divided by the starting distance.
			// Example: starting 20 away and now 10 away gives 1.035 - 0.5 = 0.535. At the princess
			// it reaches 1.035.
			this.mP005ProgressBar.mSlider.value = 1.035f - Vector3.Distance(this.mDog.transform.position,this.mPrincessStartPos) / Vector3.Distance(this.mDogStartPos,this.mPrincessStartPos);
		}
	}

	/// <summary>
	/// The tip is activated and grows from 0.1 to full scale in 0.3 s. HideTip shrinks it to 0.01
	/// but leaves it active, and ignores null.
	/// </summary>
	public void ShowTip(GameObject tip)
	{
		tip.SetActive (true);
		tip.transform.localScale = Vector3.one * 0.1f;
		TweenParms tp = new TweenParms ();
		tp.Prop ("localScale",Vector3.one);
		tp.Ease (EaseType.Linear);
		tp.OnComplete (delegate() {
		});
		
		HOTween.To (tip.transform,0.3f,tp);
	}

	public void HideTip(GameObject tip)
	{
		if(tip != null)
		{
			TweenParms tp = new TweenParms ();
			tp.Prop ("localScale",Vector3.one * 0.01f);
			tp.Ease (EaseType.Linear);
			tp.OnComplete (delegate() {
			});
			
			HOTween.To (tip.transform,0.3f,tp);
		}
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P005;
	}

	/// <summary>
	/// After a purchase that makes the games count as bought, the scene reloads itself through the
	/// loading scene. The enum name "P005" is used as the scene name.
	/// </summary>
	protected override void OnNotityPurchased ()
	{
		base.OnNotityPurchased ();
		if(Common.IsGamesPurchased())
		{
			GotoScene(this.GetPageNum().ToString(),"LoadingScene");
		}
	}
}
