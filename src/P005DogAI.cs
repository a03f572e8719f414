/*
 * Runs the dog through a fixed course of fences, a pipe, stakes, a skateboard ride and a final run
 * to the princess. The dog moves with a NavMeshAgent, and touch, trigger and animation-completion
 * callbacks decide what happens at each obstacle. mTargetID indexes the scene's event table:
 * ChangeGameState turns the entry into a state, and SetGameState restarts the run. While
 * bFindTarget is set, OnTick steers toward Target and checks for arrival each frame. Most
 * obstacles end by incrementing mTargetID and calling ChangeGameState again. Jumps and hops are
 * HOTween moves on the agent's transform with the agent disabled; the agent is then re-enabled to
 * resume running.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P005DogAI : Dog {

	/// <summary>
	/// Parameterless callback type for the two public notifications raised at the princess and
	/// after the jump off the skateboard.
	/// </summary>
	public delegate void DogEvent();
	protected NavMeshAgent mAgent;
	protected GameObject DogTarget;
    protected GameObject DogSkatePos;
    protected GameObject SkateBoard;
    protected GameObject BipedDog;
    protected GameObject Ground;

    /// <summary>
    /// Set by the fence success trigger and read when the jump animation ends to choose between
    /// advancing and retrying; SetGameState clears it for each new obstacle.
    /// </summary>
    public bool bJumpSuccess = false;
    /// <summary>
    /// Makes the fence-hit reaction run at most once per obstacle; SetGameState resets it.
    /// </summary>
    public bool bJumpTrigger = false;

    /// <summary>
    /// Index of the stake the next touch jumps to; it runs from 0 to 4 and is only ever incremented
    /// here.
    /// </summary>
    protected int mStakeIndex = 0;

    protected GameObject GroundPos;

	/// <summary>
	/// Integer speed copied into the agent whenever running resumes.
	/// </summary>
	public int mRunSpeed = 2;
	protected List<GameObject> TargetsPos = new List<GameObject>();
	protected DragObject mDragFullScreen;

    protected GameObject PipeLine;
    protected GameObject PipeLineBtn;
    protected GameObject TipBegin;

	protected Vector2 mTouchPos = Vector2.zero;

    protected ParticleSystem mSkateEffect;

    protected List<GameObject> StakePos = new List<GameObject>();
    protected List<DragObject> mStakeDrag = new List<DragObject>();

    public float mJumpVerTime = 0.42f;
    public float mJumpUpTime = 0.50F;

    protected List<int> mEventID = new List<int>();

    protected GameObject DogShadow;

    public DogEvent OnEventDogToPrincess;
    public DogEvent OnEventDogJumpToGround;

    /// <summary>
    /// Fence01 to Fence04 share one jump path and differ only in which scene fence objects they
    /// read or disable.
    /// </summary>
    public enum P005GameState
    {
        Fence01,
        Fence02,
        Fence03,
        Fence04,
        PipeLine,
        Skateboard,
        Stake,
        Princess
    };
  
    /// <summary>
    /// Places the dog with no offset by delegating to the overload below.
    /// </summary>
    public static P005DogAI Generate(int key, GameObject parent)
    {
        return Generate(key, parent, Vector3.zero);
    }

    /// <summary>
    /// Creation itself is done by the generic factory on Dog, typed to this class.
    /// </summary>
    public static P005DogAI Generate(int key, GameObject parent, Vector3 offset)
    {
        return Dog.Generate<P005DogAI>(key, parent, offset);
    }

    /// <summary>
    /// Delegates to Dog's generic replace and, by default, lets it destroy the object being
    /// replaced.
    /// </summary>
    public static P005DogAI Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true)
    {
        return Dog.Replace<P005DogAI>(key, replaceTarget, autoDesrotyTarget);
    }	

	public P005Scene P005Scene_{get;set;}
	
	/// <summary>
	/// The agent is added at once, but the rest of setup waits 0.1 s. P005Scene_ must be assigned
	/// by the creator within that delay, because WaitForInit dereferences it first.
	/// </summary>
	protected override void SuperAwake()
	{
		base.SuperAwake ();

		InitNavAgent ();

		Invoke ("WaitForInit", 0.1f);
	}

	protected override void SuperStart(){
		base.SuperStart();
	}

	/// <summary>
	/// Stop plus a zero speed keep the dog still until SetGameState restores mRunSpeed and sets
	/// bFindTarget. A stopping distance of 0 lets arrival be judged by the distance checks below.
	/// </summary>
	protected void InitNavAgent()
	{
		mAgent = gameObject.AddComponent<NavMeshAgent> ();
		mAgent.radius = 0.25f;
		mAgent.speed = mRunSpeed;
		mAgent.angularSpeed = 360;
		mAgent.acceleration = 100;
		mAgent.stoppingDistance = 0;
		mAgent.Stop ();
		mAgent.speed = 0;
	}
	/// <summary>
	/// Looks up landing points under "Art" by name. Each Stakes01 to Stakes05 needs a "DogPos"
	/// child, so StakePos[i] is the landing spot for stake i+1. GroundPos is where the dog lands
	/// after the last stake.
	/// </summary>
	protected void InitPos()
	{
        DogTarget = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "DogTarget");

        for (int i = 1; i <= 3; i++)
        {
            TargetsPos.Add(WJUtils.FindGameObjectByNameInAllChildren(DogTarget, "P0" + i));
        }

        SkateBoard = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "PR_skateboard");

        DogSkatePos = WJUtils.FindGameObjectByNameInAllChildren(SkateBoard, "DogSkatePos");


        GameObject Stake = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "Stakes");
        for (int i = 1; i <= 5; i++)
        {
            StakePos.Add(WJUtils.FindGameObjectByNameInAllChildren(Stake, "Stakes0" + i).transform.FindChild("DogPos").gameObject);
        }

        GroundPos = WJUtils.FindGameObjectByNameInAllChildren(Stake, "GroundPos");
	}
    /// <summary>
    /// The white screen sprite is only located and hidden here.
    /// </summary>
    protected void InitScreenWhite()
    {
        mScrenWhite = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ScreenWhite").GetComponent<UISprite>();

        mScrenWhite.gameObject.SetActive(false);
    }

	/// <summary>
	/// The full-screen DragObject is the tap surface that starts jumps. CanDragMove is false, so it
	/// reports touches without moving anything. It is switched off by SetActive near targets and by
	/// enabled during fence jumps.
	/// </summary>
	protected void InitScreenDrag()
	{
		mDragFullScreen = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Art"), "FullScreenDrag").GetComponent<DragObject> ();
		mDragFullScreen.OnTouchBegin += OnFullTouchDogBegin;
		mDragFullScreen.OnMoving += OnTouchDogMoving;
		mDragFullScreen.OnTouchEnd += OnFullTouchDogEnd;
		mDragFullScreen.CanDragMove = false;
	}

    /// <summary>
    /// Order matters here. InitScreenDrag must run before ChangeGameState, because SetGameState
    /// activates mDragFullScreen and the next tick starts steering toward Target.
    /// </summary>
    protected void WaitForInit()
    {
        P005Scene_.OnEventTriggerFence += OnEventTriggerFence;
        P005Scene_.OnEventJumpSuccessFence += OnJumpSuccessTriggerEnter;
        P005Scene_.OnEventPassThroughPipeLineExit += OnEventPassThroughPipeLineExit;
        P005Scene_.OnEventSkateBoardCompleted += OnEventSkateBoardCompleted;
        P005Scene_.OnGetFoodOver += OnGetFoodOver;

        PipeLine = WJUtils.FindGameObjectByNameInAllChildren(P005Scene_.PipeLine, "PR_Pip_02");
        BipedDog = WJUtils.FindGameObjectByNameInAllChildren(mAgent.gameObject, "Bip01");

        Ground = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("P005"), "BackGround_32");
        DogShadow = WJUtils.FindGameObjectByNameInAllChildren(mAgent.gameObject, "ShadowProjector(Clone)");
        DogShadow.transform.localPosition = new Vector3(0, 0, 0.3F);

        // Moves the hit box from the root onto the Bip01 bone. Destroy is deferred to the end of
        // the frame, so the next line still finds the root collider and marks it as a trigger.
        if (gameObject.GetComponent<NavMeshAgent>().GetComponent<BoxCollider>() != null)
        {
            Destroy(gameObject.GetComponent<NavMeshAgent>().GetComponent<BoxCollider>());

            BipedDog.AddComponent<BoxCollider>().size = new Vector3(0.5F, 0.5F, 0.26F);

            BipedDog.GetComponent<BoxCollider>().center = new Vector3(0.02F, 0F, 0.22F);
        }

        gameObject.GetComponent<NavMeshAgent>().GetComponent<BoxCollider>().isTrigger = true;
        BipedDog.GetComponent<BoxCollider>().isTrigger = true;

        InitStake();

        InitBtn();

        InitPos();

        InitScreenWhite();

        InitScreenDrag();

        ChangeGameState();

        ShowTipBeginBtn();
    }
	protected void InitBtn()
	{
		PipeLineBtn = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "GameIcon");
		PipeLineBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"OnClickPipeLineBtn"));


        TipBegin = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "TipBegin");
	}

    UISprite mScrenWhite;
    bool bHited = false;
    Sequence seqBtn;

    /// <summary>
    /// Every stake drag starts disabled, so no stake responds until FindStake enables the first
    /// one. mStakeDrag[i] lines up with StakePos[i] by the stake's number.
    /// </summary>
    protected void InitStake()
    {
        for (int i = 1; i <= 5; i++)
        {
            DragObject mStake = null;
            mStake = WJUtils.FindGameObjectByNameInAllChildren(P005Scene_.Stakes, "Stakes0" + i).GetComponent<DragObject>();
            mStake.OnTouchBegin += OnTouchStakeBegin;
            mStake.enabled = false;
            mStake.GetComponent<TriggerEvent>().OnEventTriggerEnterOther += OnEventStakeTriggerEnter;
            mStakeDrag.Add(mStake);

        }
    }
    protected void PlayRushSound()
    {
        Common.PlaySoundEffect("P005:002");
    }
    protected void PlayPipeLineSound()
    {
        Common.PlaySoundEffect("P005:003_b");
    }
    protected void PlaySkateBoardSound()
    {
        Common.PlaySoundEffect("P005:004_b");
    }
    protected void PlayStakeSound()
    {
        Common.PlaySoundEffect("P005:005_b");
    }
    /// <summary>
    /// Picks the next obstacle from mTargetID. Index 6 is handled first and uses SkateTarget
    /// instead of the table. For other indices, if mTargetID is 2 and P005Scene_.mEventID[2] is 5,
    /// Target becomes Targets[2] and the state becomes PipeLine. An event ID outside 1 to 6 sets
    /// Target but leaves the state unchanged.
    /// </summary>
    protected void ChangeGameState()
    {
        if (mTargetID == 6)
        {
            Target = P005Scene_.SkateTarget;
            SetGameState(P005GameState.Skateboard);
            return;
        }


        int mEventID = P005Scene_.mEventID[mTargetID];
        Target = P005Scene_.Targets[mTargetID];
        switch (mEventID)
        {
            case 1:
                SetGameState(P005GameState.Fence01);
                break;

            case 2:
                SetGameState(P005GameState.Fence02);
                break;

            case 3:
                SetGameState(P005GameState.Fence03);
                break;

            case 4:
                SetGameState(P005GameState.Fence04);
                break;

            case 5:
                SetGameState(P005GameState.PipeLine);
                break;

            case 6:
                SetGameState(P005GameState.Stake);
                break;
        }
    }
    protected override void OnTick()
    {
        base.OnTick();

        if (bFindTarget)
        {
            FindTarget();
        }
    }
	/// <summary>
	/// The destination is refreshed on every tick, so a moving target is followed. Fence states
	/// have no arrival check here; they end through taps and scene triggers.
	/// </summary>
	protected void FindTarget()
	{
		mAgent.SetDestination (Target.transform.position);
		
		switch(mGameState)
		{
		case P005GameState.PipeLine:
			FindPipeLine ();
			break;
		case P005GameState.Skateboard:
			FindSkateBoard ();
			break;
		case P005GameState.Stake:
			FindStake();
			break;
		case P005GameState.Princess:
			FindPrincess();
			break;
		}
    }
	/// <summary>
	/// Uses two thresholds. Within 3 units the tap surface is hidden so no jump can start at the
	/// obstacle. Within 0.2 the dog commits: the pipe fades, Fall01 plays and the agent stops, and
	/// the sequence continues in OnAniPipeFall01Completed.
	/// </summary>
	protected void FindPipeLine()
	{
		if (GetDisTanceToTarget() <= 3 ) {
			mDragFullScreen.gameObject.SetActive(false);
		}

		if (GetDisTanceToTarget() <= 0.2F) {
			
			Common.PlaySoundEffect( "P005:003");
			
			// Killing tweens on the material first keeps an earlier fade from fighting this one.
			// The pipe fades to alpha 0.3 over 0.5 s.
			HOTween.Kill(PipeLine.GetComponent<MeshRenderer>().material);
			TweenParms mTweenPipe = new TweenParms();
			mTweenPipe.Prop ("color", new Color (1,1,1,0.3F));
			HOTween.To (PipeLine.GetComponent<MeshRenderer>().material, 0.5F, mTweenPipe);
			
			
			PlayAnimation("Fall01", WrapMode.Once, 0.3F, 0.6F);
			OnAnimationCompleted += OnAniPipeFall01Completed;
			mAgent.Stop();
			bFindTarget = false;

            HideTipBeginBtn();

            Common.StopSoundEffect("Common:011");
            Common.PlaySoundEffect("Common:024");

		}
	}

    bool bAddForce = false;
    DragObject mSkateDrag;
	/// <summary>
	/// On arrival within 0.35 units the agent is stopped and disabled. From then on the dog moves
	/// by tween and later rides as a child of the board. The ground mesh collider is switched off
	/// first.
	/// </summary>
	protected void FindSkateBoard()
	{

		if (GetDisTanceToTarget() <= 3 ) {
			mDragFullScreen.gameObject.SetActive(false);
		}
		
		if (GetDisTanceToTarget() <= 0.35F) {
			
			Common.PlaySoundEffect( "P005:004");

            if (Ground.GetComponent<MeshCollider>().enabled)
            {
                Ground.GetComponent<MeshCollider>().enabled = false;
            }

            DogMoveToSkateboard();
			
            mAgent.Stop();

            mAgent.enabled = false;
			bFindTarget = false;

            Common.StopSoundEffect("Common:011");
            Common.PlaySoundEffect("Common:024");
		}
	}
	/// <summary>
	/// The arrival test here is strict (&lt; 0.2). Only the first stake's drag is enabled, so the
	/// player must start from stake one.
	/// </summary>
	protected void FindStake()
	{
		if (GetDisTanceToTarget() <= 3 ) {
			mDragFullScreen.gameObject.SetActive(false);
		}

		if (GetDisTanceToTarget() < 0.2F) {

			Common.PlaySoundEffect( "P005:005");

            P005Scene_.ShowTip(P005Scene_.Tips[mTargetID]);

			mStakeDrag[0].enabled = true;
			PlayAnimation("Idle_01",WrapMode.Loop,0.3F, 0.9F);
			
			mAgent.Stop();
			mAgent.enabled = false;
			bFindTarget = false;

            HideTipBeginBtn();

            Common.StopSoundEffect("Common:011");
            Common.PlaySoundEffect("Common:024");
		}
	}

	/// <summary>
	/// Clearing bFindTarget ends the per-tick checks, so OnEventDogToPrincess is raised once per
	/// arrival.
	/// </summary>
	protected void FindPrincess()
	{
		if (GetDisTanceToTarget() <= 3 ) {
			mDragFullScreen.gameObject.SetActive(false);
		}

		if (GetDisTanceToTarget() <= 0.35F) {

            if (OnEventDogToPrincess != null)
            {
                OnEventDogToPrincess();
            }

			mAgent.Stop();
			bFindTarget = false;
			
			PlayAnimation("Bark_01",WrapMode.Loop,0.3F, 0.6F);
			OnAnimationCompleted += OnAniBarkCompleted;

            Common.PlaySoundEffect("Common:024");
            Common.StopSoundEffect("Common:011");

		}
	}
	

	
	/// <summary>
	/// Unsubscribes first so the handler does not run again, then switches from barking to the
	/// Enjoy loop.
	/// </summary>
	protected void OnAniBarkCompleted()
	{
		OnAnimationCompleted -= OnAniBarkCompleted;

		PlayAnimation ("Enjoy", WrapMode.Loop, 0.3F, 0.6F);
	}


	protected float GetDisTanceToTarget()
	{
		return Vector3.Distance(this.mAgent.transform.position, this.Target.transform.position);
	}

	protected bool OnTouchDogBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;

        return false;
    }

    /// <summary>
    /// Works only in the Stake state. It disables the touched stake's drag so the stake cannot be
    /// tapped twice. Touching at index 0 swaps the first tip for Tip2, and index 1 hides Tip2. At
    /// index 4 the dog hops onto the last stake and then continues to the ground.
    /// </summary>
    protected bool OnTouchStakeBegin(DragObject sender)
	{
		if (mGameState == P005GameState.Stake) {
			animation.Stop();

			mAgent.enabled = false;
			mStakeDrag[mStakeIndex].enabled = false;

			if(mStakeIndex == 0)
			{
                P005Scene_.HideTip(P005Scene_.Tips[mTargetID]);
                P005Scene_.ShowTip(WJUtils.FindGameObjectByNameInAllChildren(P005Scene_.Stakes, "Tip2"));
			}

			if(mStakeIndex == 1)
			{
				P005Scene_.HideTip(WJUtils.FindGameObjectByNameInAllChildren(P005Scene_.Stakes, "Tip2"));
			}

			// The last stake returns early, so no sixth drag is enabled. The landing continues in
			// OnAniJumpToGroundCompleted, which then hops to GroundPos.
			if(mStakeIndex >= 4)
			{
				PlayAnimation("Jump_01",WrapMode.Once,0.3F, 0.65F);
				OnAnimationCompleted += OnAniJumpToGroundCompleted;

				DogMoveToStake(StakePos[4], 0, 0.63F,()=>{
				});


				return true;

			}
			else
			{
				PlayAnimation("Jump_01",WrapMode.Once,0.3F, 0.62F);
				OnAnimationCompleted += OnAniStakeJumpCompleted;
			}

			// The linear hop takes 0.63 s. When it finishes, the next stake is enabled and the
			// index advances. For example, from index 0 the dog lands on StakePos[0],
			// mStakeDrag[1] is enabled, and mStakeIndex becomes 1.
			DogMoveToStake(StakePos[mStakeIndex], 0, 0.63F,()=>{
				PlayAnimation("Idle_01",WrapMode.Loop,0.3F, 0.9F);
				mStakeDrag[mStakeIndex+1].enabled = true;
				mStakeIndex++;
			});

            CancelInvoke("PlayStakeSound");
		}

        return false;
    }
	protected void OnEventStakeTriggerEnter(GameObject other, Collider col)
	{
	}
	protected void WaitTest()
	{

		mStakeDrag [mStakeIndex + 1].enabled = true;
		
		mStakeIndex ++;
	}

	protected void OnAniStakeJumpCompleted()
	{
		OnAnimationCompleted -= OnAniStakeJumpCompleted;
	}

    /// <summary>
    /// Idles for 0.35 s on the last stake before the final hop.
    /// </summary>
    protected void OnAniJumpToGroundCompleted()
    {
        OnAnimationCompleted -= OnAniJumpToGroundCompleted;

        PlayAnimation("Idle_01", WrapMode.Loop, 0.3F, 0.9F);

        Invoke("WaitForJumpToLastStake", 0.35F);
    }
    /// <summary>
    /// After a 0.25 s delay the dog moves to GroundPos over 0.35 s while 02_Jump01 plays.
    /// </summary>
    protected void WaitForJumpToLastStake()
    {

        PlayAnimation("02_Jump01", WrapMode.Once, 0.3F, 0.6F);
        OnAnimationCompleted += OnAniJumpGroundCompleted;

        DogMoveToStake(GroundPos, 0.25F, 0.35F, () =>
        {
        });
    }
    /// <summary>
    /// Landing on the ground ends the stake obstacle: the dog runs again and the next table entry
    /// is loaded.
    /// </summary>
    protected void OnAniJumpGroundCompleted()
	{
		OnAnimationCompleted -= OnAniJumpGroundCompleted;

        PlayAnimation("Rush", WrapMode.Loop, 0.3F, 0.9F);

        mTargetID++;
		
		ChangeGameState ();
	}

	/// <summary>
	/// In fence states a tap starts the fence jump. In the other states it makes a generic hop of
	/// 2.2 units along local x over 1.1333 s, and OnAniJumpOtherCompleted resumes the run. In every
	/// state the start tip is dismissed.
	/// </summary>
	protected bool OnFullTouchDogBegin(DragObject sender)
	{
        if (mGameState == P005GameState.Fence01 || mGameState == P005GameState.Fence02 || mGameState == P005GameState.Fence03 || mGameState == P005GameState.Fence04)
        {
            DogJumpUpFence(sender);
            Common.PlaySoundEffect("P005:012");
        }else if(mGameState == P005GameState.PipeLine || mGameState == P005GameState.Skateboard || mGameState == P005GameState.Stake || mGameState == P005GameState.Princess)
        {
            bFindTarget = false;

            PlayAnimation("Jump", WrapMode.Once, 0.3F, 0.75F);
            Common.PlaySoundEffect("P005:012");
            OnAnimationCompleted += OnAniJumpOtherCompleted;
            mAgent.enabled = false;

            Common.StopSoundEffect("Common:011");

            DogMoveForward(0, 1.1333F, 2.2F,()=> 
            {
            });
        }

        HideTipBeginBtn();

        return false;
	}

    protected bool OnTouchDogMoving(DragObject sender, Vector2 delta)
    {
        return false;
    }

    /// <summary>
    /// Returns true on touch end, unlike the begin and moving handlers, which return false.
    /// </summary>
    protected bool OnFullTouchDogEnd(DragObject sender)
    {
        return true;
    }

	/// <summary>
	/// sender is the full-screen drag. Disabling it blocks a second tap until OnAniJumpCompleted or
	/// OnAniHit02Completed re-enables it. Closer than 1 unit to the fence, the dog makes a short
	/// hop of 0.35 units over 0.15 s; otherwise it hops 2.2 units over 1.1333 s.
	/// </summary>
	protected void DogJumpUpFence(DragObject sender)
	{
		PlayAnimation("Jump",WrapMode.Once,0.3F, 0.75F);
		OnAnimationCompleted += OnAniJumpCompleted;
		
		sender.enabled = false;
		mAgent.Stop ();
		bFindTarget = false;

		mAgent.enabled = false;

        Common.StopSoundEffect("Common:011");
        if (GetDisDogToFenceTarget () < 1F) {
			DogMoveForward (0,0.15F, 0.35F, ()=>{});
		} else {
			DogMoveForward (0,1.1333F, 2.2F, ()=>{});
		}

	}
	/// <summary>
	/// Gives the distance to the fence for the current fence state and 0 in any other state. The
	/// only caller is the fence-jump path.
	/// </summary>
	protected float GetDisDogToFenceTarget()
	{
		float mDis = 0F;
		switch(mGameState)
		{
		case P005GameState.Fence01:
			mDis = Vector3.Distance(this.mAgent.transform.position, P005Scene_.FenceTarget01.transform.position);
			break;
			
		case P005GameState.Fence02:
			mDis = Vector3.Distance(this.mAgent.transform.position, P005Scene_.FenceTarget02.transform.position);
			break;
			
		case P005GameState.Fence03:
			mDis = Vector3.Distance(this.mAgent.transform.position, P005Scene_.FenceTarget03.transform.position);
			break;
			
		case P005GameState.Fence04:
			mDis = Vector3.Distance(this.mAgent.transform.position, P005Scene_.FenceTarget04.transform.position);
			break;
		}
		return mDis;
	}

	/// <summary>
	/// A hit on the fence is ignored once the success trigger has fired, and it is handled only
	/// once per obstacle. Hiding the success object keeps it from firing afterwards. Killing the
	/// agent's tween stops the forward hop in mid-air before Hit_02 plays.
	/// </summary>
	protected void OnEventTriggerFence()
	{
        if (bJumpSuccess)
        {
            return;
        }

		if (bJumpTrigger == false) {
			
			bJumpTrigger = true;
			
			mDragFullScreen.gameObject.SetActive(false);
		
			switch(mGameState)
			{
			case P005GameState.Fence01:
				P005Scene_.FenceSuccess01.gameObject.SetActive(false);
				break;
				
			case P005GameState.Fence02:
				P005Scene_.FenceSuccess02.gameObject.SetActive(false);
				break;
				
			case P005GameState.Fence03:
				P005Scene_.FenceSuccess03.gameObject.SetActive(false);
				break;
				
			case P005GameState.Fence04:
				P005Scene_.FenceSuccess04.gameObject.SetActive(false);
				break;
			}
			bFindTarget = false;
			mAgent.enabled = false;


			HOTween.Kill(mAgent.transform);
			
			PlayAnimation("Hit_02",WrapMode.Once,0.3F, 0.6F);
			OnAnimationCompleted += OnAniHit02Completed;

            Common.PlaySoundEffect("P005:008");

            Common.PlaySoundEffect("P005:011");

            mDragFullScreen.enabled = false;

		}
	}


	/// <summary>
	/// Disables both the hit and success colliders of the current fence, so neither trigger fires
	/// again for it.
	/// </summary>
	protected void OnJumpSuccessTriggerEnter()
	{
        if (!bJumpSuccess)
        {
            bJumpSuccess = true;

            mDragFullScreen.gameObject.SetActive(false);

            switch (mGameState)
            {
                case P005GameState.Fence01:
                    P005Scene_.FenceTrigger01.GetComponent<BoxCollider>().enabled = false;
                    P005Scene_.FenceSuccess01.GetComponent<BoxCollider>().enabled = false;
                    break;

                case P005GameState.Fence02:
                    P005Scene_.FenceTrigger02.GetComponent<BoxCollider>().enabled = false;
                    P005Scene_.FenceSuccess02.GetComponent<BoxCollider>().enabled = false;
                    break;

                case P005GameState.Fence03:
                    P005Scene_.FenceTrigger03.GetComponent<BoxCollider>().enabled = false;
                    P005Scene_.FenceSuccess03.GetComponent<BoxCollider>().enabled = false;
                    break;

                case P005GameState.Fence04:
                    P005Scene_.FenceTrigger04.GetComponent<BoxCollider>().enabled = false;
                    P005Scene_.FenceSuccess04.GetComponent<BoxCollider>().enabled = false;
                    break;
            }

        }
	}

	/// <summary>
	/// The dog moves on to the next obstacle after a hit too, so a fence is left behind whether the
	/// jump clears it or not.
	/// </summary>
	protected void OnAniHit02Completed()
	{
		PlayAnimation ("Rush", WrapMode.Loop, 0.3F, 0.9F);

        if (!Common.IsPlaySoundEffect("Common:011"))
        {
            Common.PlaySoundEffect("Common:011");
        }

		mDragFullScreen.enabled = true;

        mTargetID ++;
        ChangeGameState();

        OnAnimationCompleted -= OnAniHit02Completed;
	}
	/// <summary>
	/// Hands movement back to the agent and shows the tap surface again after a generic hop.
	/// </summary>
	protected void OnAniJumpOtherCompleted()
	{
        OnAnimationCompleted -= OnAniJumpOtherCompleted;

        PlayAnimation("Rush", WrapMode.Loop, 0.3F, 0.9F);
        if (!Common.IsPlaySoundEffect("Common:011"))
        {
            Common.PlaySoundEffect("Common:011");
        }

        mAgent.enabled = true;
        mDragFullScreen.gameObject.SetActive(true);
        bFindTarget = true;

	}
	/// <summary>
	/// On success the next obstacle is loaded. Otherwise the dog resumes running toward the same
	/// Target, so the player can tap again. In both cases the tap surface is re-enabled.
	/// </summary>
	protected void OnAniJumpCompleted()
	{
		OnAnimationCompleted -= OnAniJumpCompleted;

        if(bJumpSuccess)
	    {
            mTargetID++;

            ChangeGameState();

            Common.PlaySoundEffect("P005:006");
		}
		else
		{
		    PlayAnimation ("Rush", WrapMode.Loop, 0.3F, 0.9F);

            if (!Common.IsPlaySoundEffect("Common:011"))
            {
                Common.PlaySoundEffect("Common:011");
            }

		    mAgent.enabled = true;

			bFindTarget = true;

			mAgent.speed = mRunSpeed;
		}
        mDragFullScreen.enabled = true;
    }

	protected void OnAniFall01Completed()
	{
		OnAnimationCompleted -= OnAniFall01Completed;
		
		PlayAnimation("Fall02", WrapMode.Loop, 0.3F, 0.9F);
		
		DogMoveForward (0, 0.3F, 0.5F, ()=>{

			PlayAnimation("Fall03", WrapMode.Once, 0.3F, 0.6F);
			OnAnimationCompleted += OnAniFall03Completed;
		});
	}
	protected void OnAniFall03Completed()
	{
		OnAnimationCompleted -= OnAniFall03Completed;

		PlayAnimation("Rush", WrapMode.Loop, 0.3F, 0.9F);

        if (!Common.IsPlaySoundEffect("Common:011"))
        {
            Common.PlaySoundEffect("Common:011");
        }

		mTargetID++;
		
		ChangeGameState ();
	}

	/// <summary>
	/// Restores full alpha on the pipe material once the dog has fallen out of it.
	/// </summary>
	protected void OnAniPipeFall03Completed()
	{
		OnAnimationCompleted -= OnAniPipeFall03Completed;

		HOTween.Kill(PipeLine.GetComponent<MeshRenderer>().material);
		TweenParms mTweenPipe = new TweenParms();
		mTweenPipe.Prop ("color", new Color (1,1,1,1F));
		HOTween.To (PipeLine.GetComponent<MeshRenderer>().material, 0.5F, mTweenPipe);
	}

	/// <summary>
	/// Raised by the scene when the dog leaves the pipe. The dog advances to the next obstacle only
	/// after the camera has returned to its start position.
	/// </summary>
	protected void OnEventPassThroughPipeLineExit()
	{
		HOTween.Kill (mAgent.transform);

        HidePipeLineBtn();
        
		PlayAnimation ("Fall03", WrapMode.Once, 0.3F, 0.9F);
		OnAnimationCompleted += OnAniPipeFall03Completed;
		
		P005Scene_.MoveCameraToStartPos(() =>
		                         {
			mAgent.speed = mRunSpeed;
			mDragFullScreen.gameObject.SetActive(true);
			
			mTargetID ++;
			
			ChangeGameState ();
                                         });
	}

	/// <summary>
	/// Once the fall into the pipe ends, the camera moves to the pipe and the button appears when
	/// the camera move completes.
	/// </summary>
	protected void OnAniPipeFall01Completed()
	{
		OnAnimationCompleted -= OnAniPipeFall01Completed;
		
		PlayAnimation("Fall02", WrapMode.Loop, 0.3F, 0.6F);

        P005Scene_.MoveCameraToPinePos(() =>
        {
            ShowPipeLineBtn();
        });
	}
	
	/// <summary>
	/// Only in the PipeLine state. Each click stops the shaking and nudges the dog 0.35 units along
	/// local x over 0.25 s. Repeated clicks carry the dog through until the scene raises the exit
	/// event.
	/// </summary>
	protected void OnClickPipeLineBtn()
	{
		if (mGameState == P005GameState.PipeLine) {

            CancelInvoke("ShakePipeBtn");

			PlayAnimation("Fall_Walk", WrapMode.Loop, 0.3F, 0.6F);
			DogMoveForward (0, 0.25F, 0.35F, () => {
				
				PlayAnimation("Fall02", WrapMode.Loop, 0.3F, 0.6F);
			});


			CancelInvoke("PlayPipeLineSound");
		}

	}

    /// <summary>
    /// The button pops from a scale of 0.01 to 1 in 0.25 s. Shaking then repeats every 3 s,
    /// starting at once, until a click cancels it.
    /// </summary>
    protected void ShowPipeLineBtn()
	{
		PipeLineBtn.SetActive (true);
		
		PipeLineBtn.transform.localScale = Vector3.one * 0.01F;
		TweenParms mParms = new TweenParms ();
		mParms.Prop ("localScale", Vector3.one);
		mParms.Ease (EaseType.EaseInOutBack);
		mParms.OnComplete (
			() => 
			{
                InvokeRepeating("ShakePipeBtn", 0, 3);
            });
		HOTween.To (PipeLineBtn.transform, 0.25F, mParms);
	}
	/// <summary>
	/// Each call builds a new sequence of 0.05 s pulses that grow the scale by 0.3 per axis and
	/// yoyo back. Setting loops to 8 replaces the -1 (endless) given in the parameters.
	/// </summary>
	protected void ShakePipeBtn()
	{
		seqBtn = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		seqBtn.Append (HOTween.To (PipeLineBtn.transform, 0.05f, new TweenParms ().Prop ("localScale", PipeLineBtn.transform.localScale + Vector3.one * 0.3F)));
		seqBtn.loops = 8;
        seqBtn.Play();
	}
	/// <summary>
	/// The collider is disabled first, so the button takes no clicks while it shrinks to 0.1 and is
	/// then deactivated.
	/// </summary>
	protected void HidePipeLineBtn()
	{
        PipeLineBtn.collider.enabled = false;

		HOTween.Kill (PipeLineBtn.transform);

		TweenParms mParms = new TweenParms ();
		mParms.Prop ("localScale", Vector3.one * 0.1F);
		mParms.Ease(EaseType.EaseInOutBack);
		mParms.OnComplete (
			() => 
		{
			PipeLineBtn.SetActive(false);
		});
		HOTween.To (PipeLineBtn.transform, 0.25F, mParms);
	}

    /// <summary>
    /// Pops the tip in, then hands the pulse over to an NGUI TweenScale that ping-pongs between 0.6
    /// and 1.1 every 0.5 s.
    /// </summary>
    protected void ShowTipBeginBtn()
    {
        if (TipBegin)
        {
            TipBegin.SetActive(true);
        }

        TipBegin.transform.localScale = Vector3.one * 0.01F;
        TweenParms mParms = new TweenParms();
        mParms.Prop("localScale", Vector3.one);
        mParms.Ease(EaseType.EaseInOutBack);
        mParms.OnComplete(() =>
        {
            TweenScale mScale = TipBegin.AddComponent<TweenScale>();
            mScale.style = UITweener.Style.PingPong;
            mScale.from = Vector3.one * 0.6f;
            mScale.to = Vector3.one * 1.1f;
            mScale.duration = 0.5f;
        });
        HOTween.To(TipBegin.transform, 0.25F, mParms);
        
    }

    /// <summary>
    /// The NGUI scale tween is destroyed first, so it does not keep overriding the scale while
    /// HOTween shrinks the tip and then hides it.
    /// </summary>
    protected void HideTipBeginBtn()
    {
        if (TipBegin)
        {
            Destroy(TipBegin.GetComponent<TweenScale>());
        }

        HOTween.Kill(TipBegin.transform);

        TweenParms mParms = new TweenParms();
        mParms.Prop("localScale", Vector3.one * 0.1F);
        mParms.Ease(EaseType.EaseInOutBack);
        mParms.OnComplete(
            () =>
            {
                TipBegin.SetActive(false);
            });
        HOTween.To(TipBegin.transform, 0.25F, mParms);

    }

	/// <summary>
	/// HOTween.Kill() with no target stops every running HOTween tween, not only the dog's. The dog
	/// then slides linearly to DogSkatePos over 0.6 s.
	/// </summary>
	protected void DogMoveToSkateboard()
	{
        PlayAnimation("Jump", WrapMode.Once, 0.3F, 0.6F);

        Common.PlaySoundEffect("P005:015");

		HOTween.Kill ();
		
		TweenParms mParms = new TweenParms ();
		mParms.Prop ("position", DogSkatePos.transform.position);
		mParms.Ease (EaseType.Linear);
		mParms.OnComplete (
			() => 
		{
			Invoke("PlayRushSound" ,3F);

            P005Scene_.ShowTip(P005Scene_.Tips[mTargetID]);
			
			
			PlayAnimation("Idle_01", WrapMode.Loop, 0.3F, 0.9F);

			InitSkateBoardDrag();
		});
		HOTween.To (mAgent.transform, 0.6F, mParms);
	}

	/// <summary>
	/// Parenting the dog under DogSkatePos makes it ride the board. The rigidbody is frozen on
	/// every axis except x position and has zero drag, so the board glides along x at 1 unit/s. The
	/// touch effects are zeroed so that touching does not animate the board itself.
	/// </summary>
	protected void InitSkateBoardDrag()
	{
		PlayAnimation("Idle_01", WrapMode.Loop, 0.3F, 0.9F);

        mAgent.transform.parent = DogSkatePos.transform;
		
		mSkateDrag = SkateBoard.AddComponent<DragObject> ();
		mSkateDrag.OnTouchBegin += OnSkateBoardTouchBegin;
		mSkateDrag.OnMoving += OnSkateBoardMoving;
		mSkateDrag.OnTouchEnd += OnSkateBoardTouchEnd;
		mSkateDrag.TouchEffectPositionBy = Vector3.zero;
		mSkateDrag.TouchEffectScaleBy = Vector3.zero;
		mSkateDrag.TouchEffectRotationBy = Vector3.zero;
		mSkateDrag.CanDragMove = false;
		mSkateDrag.gameObject.AddComponent<Entity> ();

		mSkateEffect = WJUtils.FindGameObjectByNameInAllChildren (mSkateDrag.gameObject, "Skate_go").GetComponent<ParticleSystem>();

		Rigidbody mRigid = SkateBoard.AddComponent<Rigidbody> ();
		mRigid.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionX;
		mRigid.drag = 0;
		mRigid.velocity = new Vector3(1, 0, 0);
		mSkateEffect.Play ();

		mRigid.GetComponent<BoxCollider> ().size = new Vector3 (0.2F, 3, 5);
		mRigid.GetComponent<BoxCollider> ().center = new Vector3 (1, 1, 0);

		PlayAnimation("Idle_01", WrapMode.Loop, 0.3F, 0.9F);
		mSkateDrag.GetComponent<Entity>().PlayAnimation ("PR_skateboard", WrapMode.Loop, 0.3F, 0.6F);
	}
	/// <summary>
	/// Distinguishes a tap from a drag between touch begin and touch end.
	/// </summary>
	bool mIsMoved;
	protected bool OnSkateBoardTouchBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;
		
		mIsMoved = false;

        return true;
    }
	/// <summary>
	/// Velocity added along x by each rightward swipe.
	/// </summary>
	float mSpeed = 0.8F;
	
	/// <summary>
	/// At 3.2 or faster, the method returns before the boost and jump checks. Starting at 1 with no
	/// slowdown in between, boosts give 1.8, then 2.6, then 3.4, after which swipes are ignored.
	/// </summary>
	protected bool OnSkateBoardMoving(DragObject sender, Vector2 delta)
	{
		mIsMoved = true;
		
		if (sender.rigidbody.velocity.x >= 3.2F)
		{
            P005Scene_.HideTip(P005Scene_.Tips[mTargetID]);
            return false;
		}
		
		
		// A rightward drag of more than 100 NGUI units adds 0.8 once. bAddForce blocks more boosts
		// until a leftward drag or touch end clears it. Each boost also restarts the one slow-down
		// loop.
		if (bAddForce == false && Mathf.Abs (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.x - mTouchPos.x)) > 100 ) {
			
			
			if(delta.x > 0)
			{
                CancelInvoke("PlaySkateBoardSound");

                if (!Common.IsPlaySoundEffect("P005:010"))
                {
                    Common.PlaySoundEffect("P005:010");
                }

				sender.rigidbody.velocity += new Vector3(mSpeed,0,0);

				CancelInvoke("WaitForSkateSlowdown");
				InvokeRepeating("WaitForSkateSlowdown", 0 , 0.01F);

				bAddForce = true;
			}
		}

		// An upward swipe of more than 100 NGUI units jumps. Disabling the drag blocks further
		// input until OnAniSkateBoardCompleted re-enables it.
		if (delta.y > 0 && Mathf.Abs (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mTouchPos.y)) > 100){
			PlayAnimation("Jump",WrapMode.Once,0.3F, 0.6F);
			OnAnimationCompleted += OnAniSkateBoardCompleted;
			sender.enabled = false;
		}


		
		
		// A leftward swipe of more than 100 units re-arms the boost.
		if (delta.x < 0 &&Mathf.Abs (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.x - mTouchPos.x)) > 100) {
			bAddForce = false;
		}

        return false;
    }
	
	/// <summary>
	/// A touch that never moved counts as a tap and jumps. A drag that ends re-arms the boost
	/// instead.
	/// </summary>
	protected bool OnSkateBoardTouchEnd(DragObject sender)
	{	
		
		if (mIsMoved == false) {
			
			PlayAnimation("Jump",WrapMode.Once,0.3F, 0.6F);

            Common.PlaySoundEffect("P005:012");

			OnAnimationCompleted += OnAniSkateBoardCompleted;
			sender.enabled = false;
		} else {

            bAddForce = false;

		}

        return true;
    }

	/// <summary>
	/// Each call removes 0.001 from the x velocity, so going from 1.8 back to 1 takes about 800
	/// calls. At 1 or below the velocity is set to exactly 1, the tip is shown again and the loop
	/// cancels itself.
	/// </summary>
	protected void WaitForSkateSlowdown()
	{
		if (mSkateDrag.rigidbody.velocity.x > 1F) {
			mSkateDrag.rigidbody.velocity -= new Vector3 (0.001F,0,0);
		} else {
			mSkateDrag.rigidbody.velocity = new Vector3(1,0,0);
			mSkateDrag.rigidbody.drag = 0;
            P005Scene_.ShowTip(P005Scene_.Tips[mTargetID]);

            CancelInvoke("WaitForSkateSlowdown");
		}
	}

	/// <summary>
	/// Lands back into the idle loop and re-enables the board drag if it still exists.
	/// </summary>
	protected void OnAniSkateBoardCompleted()
	{
		OnAnimationCompleted -= OnAniSkateBoardCompleted;
		PlayAnimation("Idle_03",WrapMode.Loop, 0.3F, 0.9F);
		
		if (mSkateDrag) {
			mSkateDrag.enabled = true;
		}
	}

	/// <summary>
	/// bEndSkate makes this teardown run once. Input, the slowdown loop, the effect and the
	/// collider are all shut off. The dog is reparented to "Art" before jumping, so
	/// DogMoveForward's 1-unit move along local x, made in 0.5 s after a 0.05 s delay, is measured
	/// in that space.
	/// </summary>
	protected void OnEventSkateBoardCompleted()
	{
		if (bEndSkate == false) {
			bAddForce = true;
			CancelInvoke ("WaitForSkateSlowdown");
			mAgent.transform.parent = GameObject.Find ("Art").transform;
			Destroy (SkateBoard.GetComponent<DragObject> ());
			SkateBoard.rigidbody.isKinematic = true;

            P005Scene_.HideTip(P005Scene_.Tips[mTargetID]);

            Common.StopSoundEffect("P005:010");

			mSkateEffect.Stop ();
			SkateBoard.GetComponent<BoxCollider> ().enabled = false;
			SkateBoard.GetComponent<Entity> ().animation.Stop ();
		
			PlayAnimation ("Jump",WrapMode.Once, 0.3F, 0.6F);
			OnAnimationCompleted += OnAniSkateJumpCompleted;
            DogMoveForward(0.05F, 0.5F, 1F, () => { });

			bEndSkate = true;
		}

	}

	/// <summary>
	/// Unlike the other obstacles, the skateboard does not advance mTargetID. It sets the princess
	/// as Target directly and then raises OnEventDogJumpToGround.
	/// </summary>
	protected void OnAniSkateJumpCompleted()
	{
		OnAnimationCompleted -= OnAniSkateJumpCompleted;
		
		PlayAnimation("Rush",WrapMode.Loop, 0.3F, 0.9F);

        if (!Common.IsPlaySoundEffect("Common:011"))
        {
            Common.PlaySoundEffect("Common:011");
        }

		Target = P005Scene_.PrincessTarget;
		SetGameState (P005GameState.Princess);

        if (OnEventDogJumpToGround != null)
        {
            OnEventDogJumpToGround();
        }
	}


	bool bEndSkate = false;

    
	/// <summary>
	/// Kills tweens on the agent transform first so an earlier hop cannot compete, then moves
	/// linearly to the world position of pos.
	/// </summary>
	protected void DogMoveToStake(GameObject pos, float delay ,float time, TweenDelegate.TweenCallback call)
	{
		HOTween.Kill (mAgent.transform);
		
		TweenParms mParms = new TweenParms ();
		mParms.Prop ("position", pos.transform.position);
		mParms.Ease (EaseType.Linear);
		mParms.Delay (delay);
		mParms.OnComplete (call);
		HOTween.To (mAgent.transform, time, mParms);
	}

	/// <summary>
	/// Restarts the run for a new obstacle: the agent is enabled at mRunSpeed, the jump flags are
	/// cleared and the tap surface is shown. mGameState is assigned last. The Skateboard case moves
	/// the hit box from Bip01 back to the root as a 0.5 cube raised 0.2.
	/// </summary>
	protected void SetGameState(P005GameState state)
	{
		switch(state)
		{
			
		case P005GameState.Fence01:
			
			break;
			
		case P005GameState.Fence02:
			
			break;
			
		case P005GameState.Fence03:
			
			break;
			
		case P005GameState.Fence04:
			
			break;
			
		case P005GameState.PipeLine:
			break;
			
		case P005GameState.Skateboard:

			if (BipedDog.GetComponent<BoxCollider>() != null) {
				Destroy (BipedDog.GetComponent<BoxCollider> ());
				mAgent.gameObject.AddComponent<BoxCollider> ().enabled = true;
				mAgent.gameObject.GetComponent<BoxCollider> ().size = new Vector3 (0.5F, 0.5F, 0.5F);
				mAgent.gameObject.GetComponent<BoxCollider> ().center = new Vector3 (0F, 0.2F, 0);
                 
				Destroy (BipedDog.GetComponent<BoxCollider> ());
			}
			
			break;
			
		case P005GameState.Stake:

			break;
			
		case P005GameState.Princess:
			
			
			break;
		}
		mAgent.enabled = true;

		mAgent.speed = mRunSpeed;

        bFindTarget = true;

        PlayAnimation("Rush", WrapMode.Loop, 0.3F, 0.6F);

        if (!Common.IsPlaySoundEffect("Common:011"))
        {
            Common.PlaySoundEffect("Common:011");
        }

		bJumpSuccess = false;
		bJumpTrigger = false;

		mDragFullScreen.gameObject.SetActive (true);

		mGameState = state;
	}

	/// <summary>
	/// The end point is the current localPosition plus dis along x, relative to the parent and
	/// computed at call time. The argument order is delay, duration, distance.
	/// </summary>
	protected void DogMoveForward(float delay, float time, float dis, TweenDelegate.TweenCallback call)
	{
		HOTween.Kill (mAgent.transform);

		TweenParms mParms = new TweenParms ();
		mParms.Delay (delay);
		mParms.Prop ("localPosition",mAgent.transform.localPosition + new Vector3 (dis, 0, 0));
		mParms.Ease (EaseType.Linear);
		mParms.OnComplete (call);
		HOTween.To (mAgent.transform, time, mParms);
	}

    protected void OnGetFoodOver()
    {

    }

    /// <summary>
    /// Index into the scene's mEventID, Targets and Tips; the value 6 is handled specially as the
    /// skateboard.
    /// </summary>
    protected int mTargetID = 0;
    /// <summary>
    /// While true, OnTick steers toward Target and runs the arrival checks for the current state.
    /// </summary>
    public bool bFindTarget = false;
    /// <summary>
    /// The object the agent steers toward and measures arrival against.
    /// </summary>
    public GameObject Target;
    protected P005GameState mGameState;

	protected float mTspeed;

}
