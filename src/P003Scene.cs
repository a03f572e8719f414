/*
 * Runs a dog-feeding mini game in which the player picks items from a scrolling box. Snacks (tags
 * up to 4) spawn as draggable physics bodies to fling at the dog; drinks and pourable food (tags 5
 * and up) are tweened over a bowl and poured. Dog callbacks close each round: a finished meal or
 * drink spawns three hearts, and collecting them by tap or by a timed auto-click moves the
 * progress slider forward. mFoodCount counts rounds, and the item box comes back while it is below
 * 4. At 4 the dog barks, loops its Enjoy animation and CompleteGame is invoked. The bowl's liquid
 * height (mFluid) rises with pour particle collisions and falls while the dog drinks.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class P003Scene : PMiniGame
{
	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		// Gathers every scene reference at awake time, so later handlers can assume the dog, bowl,
		// anchors, slider and effects exist.
		Initilize ();
	}
	protected override void SuperStart ()
	{
		base.SuperStart ();
	}

	protected override  void InitGame ()
	{
		base.InitGame ();
		// InitFluid reads DogDish, which InitDish assigns inside Initilize.
		InitFluid ();
	}

	#region Init

	protected void Initilize ()
	{
		InitDog ();
		InitDesk ();
		InitDish ();

		InitProgressBarPanel ();
		InitEffect ();
	}

	/// <summary>
	/// Subscribes OnFoodSelected before the box appears; that handler unsubscribes itself, so only
	/// one item is accepted per round.
	/// </summary>
	protected void InitDesk ()
	{
		mP003GameBox = P003GameBox.Generate ();
		mP003GameBox.OnItemSelected += OnFoodSelected;
		mP003GameBox.Show (delegate() {
			WJNGUITools.ScrollViewAutoScroll (((Component)mP003GameBox.mScrollViewPanel).GetComponent<UIScrollView> (), 5f, 0.3f);
		});
	}

	protected void InitDog ()
	{
		DogPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "DogPos");
		mCenterPos = DogPos.transform.position;
		// The selected dog model replaces the DogPos anchor; the camera follow target is then
		// parented to it so it moves with the dog.
		mDog = P003DogAI.Replace (Singleton<GameManager>.Instance.SelectedDogKey, DogPos, true);
		mDog.P003Scene_ = this;

		CamFollowTarget = WJUtils.FindGameObjectByNameInAllChildren (Art, "CamFollowTarget");
		CamFollowTarget.transform.parent = mDog.transform;
		// A kinematic rigidbody lets the dog's TriggerEvent fire on the camera trigger volumes
		// without physics moving the dog.
		mDog.gameObject.AddComponent<Rigidbody> ().isKinematic = true;
		mDog.gameObject.AddComponent<TriggerEvent> ().OnEventTriggerEnter += OnDogTriggerEnter;
		mDog.OnEatOver += OnDogEatOver;
		mDog.OnMoveToCenterOver += DogMoveToCenterOver;
		mDog.OnDrinkOver += OnDogDrinkOver;
		mDog.OnBeginToDrink += OnBeginToDrink;
		mDog.OnBeginToEat += OnBeginToEat;

		FoodRoot = WJUtils.FindGameObjectByNameInAllChildren (Art, "DogFood");
		DogFoods = new List<GameObject> ();
		// DogFoods keeps the child order of DogFood; mFoodIndex walks this list forward as food is
		// poured and backward as it is eaten.
		for (int i=0; i<FoodRoot.transform.childCount; i++) {
			DogFoods.Add (FoodRoot.transform.GetChild (i).gameObject);
		}
	}

	protected void InitDish ()
	{
		DogDish = WJUtils.FindGameObjectByNameInAllChildren (Art, "PR_DogBowl");
		mDishStartPos = DogDish.transform.position;
		PourPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "PourPos");
		DishPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "DishPos");

		// The camera's start pose is stored so that MoveCameraToStartPos can return to it after a
		// pour.
		mCamStartPos = UnityEngine.Camera.main.transform.position;
		mCamStartRot = UnityEngine.Camera.main.transform.eulerAngles;
		CamPourPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "CamPourPos");

		FoodStartPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "FoodStartPos");
		FoodEndPos = WJUtils.FindGameObjectByNameInAllChildren (Art, "FoodEndPos");
	}

	protected void InitFluid ()
	{
		mFluid = DogDish.transform.FindChild ("Liquid").GetComponent<LBFluidWave> ();
		// Starts the liquid almost flat and hidden; OnWaterCollision shows it and raises it once
		// pouring particles hit it.
		mFluid.BaseHeight = 0.01f;
		mFluid.gameObject.AddComponent<ParticleCollision> ();
		mFluid.gameObject.GetComponent<ParticleCollision> ().OnCollision += OnWaterCollision;
		mFluid.gameObject.GetComponent<MeshRenderer> ().enabled = false;

		DogWaters = new List<GameObject> ();
		// DogWaters is indexed by tag minus 5: tag 5 maps to PR_DogFood_05, and tags 6 to 8 map to
		// PR_DogWater_01 to 03.
		DogWaters.Add (WJUtils.FindGameObjectByNameInAllChildren (Art, "PR_DogFood_05"));
		for (int i=1; i<=3; i++) {
			DogWaters.Add (WJUtils.FindGameObjectByNameInAllChildren (Art, "PR_DogWater_0" + i));
		}
	}

	/// <summary>
	///   初始化进度条UI
	/// </summary>
	protected void InitProgressBarPanel ()
	{
		mProgressSlider = WJUtils.FindGameObjectByNameInAllChildren (UIRoot, "Slider").GetComponent<UISlider> ();
		mProgressSlider.value = 0;
	}

	protected void InitEffect ()
	{
		mHeartEffect = WJUtils.FindGameObjectByNameInAllChildren (Art, "Heart").GetComponent<ParticleSystem> ();
		mHeartRoot = WJUtils.FindGameObjectByNameInAllChildren (Art, "HeartRoot");

		//屏幕提示动效
		mTouchScreenEffect = WJUtils.InstantiatePrefab ("Particles/touch_screen/touch_screen").GetComponent<ParticleSystem> ();
		// The touch-follow effect exists from the start but stays stopped until
		// mIsTouchScreenEffect is switched on.
		mTouchScreenEffect.Stop (true);
	}

	#endregion

	#region Event

	/// <summary>
	/// Called when the dog finishes a thrown snack; removes the floating food hint and rewards the
	/// round with hearts.
	/// </summary>
	protected void OnDogEatOver ()
	{
		Common.PlaySoundEffect ("P003:013");
		mHeartEffect.Play ();
		mHeartEffect.transform.position = mDog.transform.position + new Vector3 (0f, 0.5f, 0f);
	
		if (mFoodEffect != null) {
			Object.Destroy (mFoodEffect);
		}

		// mFoodCount is still the pre-increment value here, so 3 means the fourth round and the
		// item box stays hidden.
		if (mFoodCount == 3) {
			mP003GameBox.Hide ();
			mIsTouchScreenEffect = true;
			mTouchScreenEffect.Play ();
		}

		// Re-subscribes the box so the next selection is accepted again after OnFoodSelected
		// removed the handler.
		mP003GameBox.OnItemSelected += OnFoodSelected;
		AddFoodProgress ();
		mFoodCount ++;

	}

	protected void DogMoveToCenterOver ()
	{
		// Stops the repeating camera chase started by OnDogTriggerEnter once the dog is back at
		// the centre.
		CancelInvoke ("MoveCameraToDogTargetPos");

		// Below 4 rounds the box is shown for another pick; at 4 the bark, end sounds and
		// bark-completed chain lead to CompleteGame.
		if (mFoodCount < 4) {
			mIsTouchScreenEffect = false;
			mTouchScreenEffect.Stop ();
			mDog.PlayAnimation ("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
			mP003GameBox.Show (delegate {
				
			});
		} else {
			mDog.PlayAnimation ("Bark_01", WrapMode.Once, 0.1f, 0.9f);
			mDog.OnAnimationCompleted += OnDogAniBarkCompleted;
			//播放欢叫声
			Common.PlaySoundEffect ("Common:024");
			Common.PlaySoundEffect ("P003:end", 0, false, 1f, false, null);
			mDog.CancelRandomPlay ();
		}
	}

	/// <summary>
	///  当狗开始喝水时的回调
	/// </summary>
	protected void OnBeginToDrink ()
	{
		// Tag 5 fills the bowl with food pieces, which are hidden one by one; other tags drain the
		// liquid height instead.
		if (mCurrID == 5) {
			InvokeRepeating ("HideFood", 0f, 0.2f);
		} else {
			InvokeRepeating ("DrinkWater", 0f, 0.08f);
		}
	}

	/// <summary>
	///  当狗开始吃零食时的回调
	/// </summary>
	protected void OnBeginToEat ()
	{
	}

	/// <summary>
	/// Runs every 0.2 s, hiding the last active piece; with 6 pieces shown it empties in about 1.2
	/// s, then cancels itself.
	/// </summary>
	protected void HideFood ()
	{
		if (mFoodIndex <= 0) {
			CancelInvoke ("HideFood");
			return;
		}

		DogFoods [mFoodIndex - 1].SetActive (false);
		mFoodIndex--;
	}

	/// <summary>
	///  狗的喝水动画
	/// </summary>
	protected void DrinkWater ()
	{
		// Drains 0.1 per 0.08 s tick; from the 2.9 ceiling set by OnWaterCollision that is about
		// 29 ticks, roughly 2.3 s, before the mesh is hidden.
		if (mFluid.BaseHeight <= 0.001f) {
			if (mFluid.gameObject.GetComponent<MeshRenderer> ().enabled) {
				mFluid.gameObject.GetComponent<MeshRenderer> ().enabled = false;
			}
			CancelInvoke ("DrinkWater");
			return;
		}
		mFluid.BaseHeight -= 0.1f;
	}

	/// <summary>
	/// Unlike OnDogEatOver, this increments first and then compares with 4, so the box is hidden
	/// after the fourth round in both paths.
	/// </summary>
	protected void OnDogDrinkOver ()
	{
		Common.PlaySoundEffect ("P003:013");
		mHeartEffect.Play ();
		mHeartEffect.transform.position = mDog.transform.position + new Vector3 (0f, 0f, 0f);

		mP003GameBox.OnItemSelected += OnFoodSelected;

		AddFoodProgress ();
		mFoodCount ++;

		if (mFoodCount == 4) {
			mP003GameBox.Hide ();
		}

	}

	/// <summary>
	/// mFoodID and mCurrID both record the tag; mCurrID is what the drink and collision handlers
	/// branch on.
	/// </summary>
	protected void OnFoodSelected (DragObject sender)
	{
		mP003GameBox.OnItemSelected -= OnFoodSelected;
		mFoodID = sender.Tag;

		if (OnEventTouchEnd != null)
			OnEventTouchEnd ();

		mCurrID = sender.Tag;
		// Tags up to 4 are throwable snacks; higher tags go to the pour path.
		if (sender.Tag <= 4) {
			FeedFoodEvent (sender);
		} else {
			FeedWaterEvent (sender);
		}
	}

	/// <summary>
	/// Shows the food.
	/// </summary>
	protected void ShowFood ()
	{
		Common.PlaySoundEffect ("P003:012");

		mP003GameBox.Hide ();

		//开启屏幕点击事件
		mIsTouchScreenEffect = true;
		mTouchScreenEffect.Play ();

		// Touch input and the food's collider stay off during the 0.8 s fly-in, so the food cannot
		// be grabbed mid-tween.
		SetSceneTouchEnable (false);
		CurrFood.GetComponent<BoxCollider> ().enabled = false;
		TweenParms param = new TweenParms ();
		param.Prop ("position", FoodEndPos.transform.position);
		param.Ease (EaseType.EaseOutExpo); 
		param.OnComplete (delegate() {
			// Once parented to FoodEndPos, the food bobs ping-pong between its arrival local
			// height and 0.08 every 2 s until touched.
			CurrFood.transform.parent = FoodEndPos.transform;
			TweenPosition tp = CurrFood.AddComponent<TweenPosition> ();
			tp.from = new Vector3 (0, CurrFood.transform.localPosition.y, 0);	
			tp.to = new Vector3 (0, 0.08f, 0);	
			tp.duration = 2.0f;
			tp.style = UITweener.Style.PingPong; 
			mFoodEffect = WJUtils.InstantiatePrefab ("Particles/FoodHint/FoodHint", FoodEndPos, true);
			CurrFood.GetComponent<BoxCollider> ().enabled = true;
			SetSceneTouchEnable (true);
			
		});
		HOTween.To (CurrFood.transform, 0.8f, param);
	}

	private void Update ()
	{
		// bLimitPos is true only between the first drag move and touch end, holding the food's
		// height while the player drags.
		if (bLimitPos) {
			LimitFoodPos ();
		}
	
		if (mIsTouchScreenEffect) {
			bool isTouch = false;
			Vector3 Pos = Vector3.zero;
			// Only the first touch is tracked; a new touch restarts the effect, and with no touch
			// at all the effect stops.
			if (Input.touchCount > 0) {
				isTouch = true;
				Touch point = Input.touches [0];
				Pos = point.position;
				if (point.phase == TouchPhase.Began) {
					mTouchScreenEffect.Play (true);
				}
			}
	
			if (isTouch) {
				// The touch position is in screen pixels and is converted through the UI camera so
				// the effect sits under the finger.
				Pos = UICamera.mainCamera.ScreenToWorldPoint (Pos);
				mTouchScreenEffect.transform.position = Pos;
			} else {
				mTouchScreenEffect.Stop (true);
			}
		}
	}

	protected void LimitFoodPos ()
	{
		// Clamps height to 0.1..2.0 while x and z stay free; for example, a y of 2.4 becomes 2.0.
		CurrFood.transform.position = 
			new Vector3 (CurrFood.transform.position.x, Mathf.Clamp (CurrFood.transform.position.y, 0.1f, 2.0f), CurrFood.transform.position.z);
	}

	protected void OnTouchFoodBegin (LBDragRigidBody sender)
	{
		// Stores the grab position so OnTouchFoodEnd can judge how far the food was lifted.
		mTouchPos = sender.transform.position;
		// Turning off kinematic hands the food to physics for dragging and throwing, and the bob
		// tween is stopped so it no longer overrides the position.
		sender.rigidbody.isKinematic = false;
		CurrFood.GetComponent<TweenPosition> ().enabled = false;
		WJUtils.FindGameObjectByNameInAllChildren (FoodEndPos, "FoodHint_02").GetComponent<ParticleSystem> ().Stop ();
	}

	protected void OnFoodMoving (LBDragRigidBody sender)
	{
		bLimitPos = true;
		sender.transform.position = 
			new Vector3 (sender.transform.position.x, Mathf.Clamp (sender.transform.position.y, 0.1f, 2.0f), sender.transform.position.z);

	}

	protected void OnTouchFoodEnd (LBDragRigidBody sender)
	{
		if (OnEventFeedFoodCompleted != null)
			OnEventFeedFoodCompleted ();

		// A vertical move of more than 0.3 from the grab point gives a strong forward throw (z
		// 2000); a smaller move gives a short toss (z 600).
		if (Mathf.Abs (sender.transform.position.y - mTouchPos.y) > 0.3f) {
			sender.rigidbody.AddForce (0, 300f, 2000f);
		} else {
			sender.rigidbody.AddForce (0, 300f, 600f);
		}

		// Removing the drag component stops the food from being grabbed again after the throw.
		if (sender.GetComponent<LBDragRigidBody> ()) {
			Destroy (sender.GetComponent<LBDragRigidBody> ());
		}
		Common.PlaySoundEffect ("P003:014");
		bLimitPos = false;
	}

	/// <summary>
	/// Feeds the food event.
	/// </summary>
	protected void FeedFoodEvent (DragObject sender)
	{
		// The prefab path is built from the tag, so tags 1 to 4 load PR_DogFood_01 to 04; tag 3
		// gets its own collider box.
		CurrFood = WJUtils.InstantiatePrefab ("Entities/Items/Prefab/PR_DogFood_0" + sender.Tag, FoodStartPos, false);
		CurrFood.AddComponent<BoxCollider> ();
		if (sender.Tag == 3) {
			CurrFood.GetComponent<BoxCollider> ().center = new Vector3 (0, 0.11f, 0);
			CurrFood.GetComponent<BoxCollider> ().size = new Vector3 (0.3f, 0.2f, 0.3f);
		}
		LBDragRigidBody mDrag = CurrFood.AddComponent<LBDragRigidBody> ();
		mDrag.OnTouchBegin += OnTouchFoodBegin;
		mDrag.OnTouchEnd += OnTouchFoodEnd;
		mDrag.OnMoving += OnFoodMoving;
		mDrag.Spring = 2.0f;
		mDrag.AngularDamping = 5.0f;
		mDrag.Drag = 12f;
		mDrag.AngularDrag = 0.05f;
		// The food stays kinematic until OnTouchFoodBegin, so it keeps still while tweened and
		// bobbing.
		CurrFood.GetComponent<Rigidbody> ().isKinematic = true;
		CurrFood.rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
		CurrFood.rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		CurrFood.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		CurrFood.AddComponent<TriggerEvent> ();
		CurrFood.rigidbody.mass = 10.0f;
		CurrFood.rigidbody.angularDrag = 0.01f;
		CurrFood.rigidbody.drag = 0.05f;
		
		ShowFood ();
		WJUtils.InstantiatePrefab ("Projectors/ShadowProjector", CurrFood, true);
	}

	/// <summary>
	///  Feeds the water event.
	/// </summary>
	protected void FeedWaterEvent (DragObject sender)
	{
		// Converts the UI item's screen point to a world point 2 units in front of the main
		// camera, so the pour object appears where the icon was.
		Vector3 pos = UICamera.mainCamera.WorldToScreenPoint (sender.transform.position);
		pos.z = 2;
		pos = Camera.main.ScreenToWorldPoint (pos);
		CurrPour = DogWaters [sender.Tag - 5];
		CurrPour.transform.position = pos;
		// The pour objects are reused across rounds, so scale and rotation are reset before each
		// use.
		CurrPour.transform.localScale = Vector3.one;
		CurrPour.transform.localEulerAngles = Vector3.zero;
		MoveWaterToPourPos ();
		mP003GameBox.Hide ();

		mIsTouchScreenEffect = true;
		mTouchScreenEffect.Play ();
		ShowDogDish (sender);

		if (OnEventFeedWaterCompleted != null)
			OnEventFeedWaterCompleted ();

	}

	protected void MoveWaterToPourPos ()
	{
		// Slides the pour object to PourPos over 1 s and then raises OnEventPourBegin.
		TweenParms param = new TweenParms ();
		param.Prop ("position", PourPos.transform.position);
		param.Ease (EaseType.EaseOutExpo); 
		param.OnComplete (delegate() {
			if (OnEventPourBegin != null)
				OnEventPourBegin ();
		});

		HOTween.To (CurrPour.transform, 1.0f, param);
	}

	protected void PourObject (DragObject sender)
	{
		// Tag 5 uses the Flow_01 stream and its sound; every other pour tag uses Flow_02.
		if (sender.Tag == 5) {
			mFlowEffect = WJUtils.FindGameObjectByNameInAllChildren (CurrPour, "Flow_01").GetComponent<ParticleSystem> ();
			Common.PlaySoundEffect ("P003:009");
		} else {
			mFlowEffect = WJUtils.FindGameObjectByNameInAllChildren (CurrPour, "Flow_02").GetComponent<ParticleSystem> ();
			Common.PlaySoundEffect ("P003:008");
		}

		// Tag 7 pours through its own Pour_Water animation, and OnAniWaterCompleted ends it.
		if (sender.Tag == 7) {
			mWaterEntity = CurrPour.AddComponent<Entity> ();
			mWaterEntity.PlayAnimation ("Pour_Water", WrapMode.Once, 0.3f, 0.9f);
			mWaterEntity.OnAnimationCompleted += OnAniWaterCompleted;
			mFlowEffect.Play ();
			// The bowl liquid takes the stream's start colour, so the fill matches what is poured.
			mFluid.gameObject.GetComponent<Renderer> ().material.color = mFlowEffect.startColor;
		} else {
			mFluid.gameObject.GetComponent<Renderer> ().material.color = mFlowEffect.startColor;
			mFlowEffect.Play ();
			// Non-animated pours tilt to 75 degrees over 1.333 s, stop the stream and sounds, tilt
			// back over 0.5 s, then slide 5 units along local x before OnEventPourCompleted.
			TweenParms param = new TweenParms ();
			param.Prop ("rotation", new Vector3 (0, 0, 75f));
			param.Ease (EaseType.Linear); 
			param.OnComplete (delegate() {
				mFlowEffect.Stop ();
				Common.StopSoundEffect ("P003:008");
				Common.StopSoundEffect ("P003:009");

				param.Prop ("rotation", new Vector3 (0, 0, 0));
				param.Ease (EaseType.Linear); 
				param.OnComplete (delegate() {
					param.Prop ("localPosition", CurrPour.transform.localPosition + new Vector3 (5f, 0, 0));
					param.Ease (EaseType.Linear); 
					param.OnComplete (delegate() {
						if (OnEventPourCompleted != null)
							OnEventPourCompleted ();
					});
					HOTween.To (CurrPour.transform, 1.0f, param);
				});

				HOTween.To (CurrPour.transform, 0.5f, param);
			});
			HOTween.To (CurrPour.transform, 1.333f, param);

		}
	}

	protected void OnAniWaterCompleted ()
	{
		// Unsubscribes first so a later completion of the same entity cannot run this exit twice.
		mWaterEntity.OnAnimationCompleted -= OnAniWaterCompleted;
		Common.StopSoundEffect ("P003:008");
		mFlowEffect.Stop ();
		TweenParms param = new TweenParms ();
		param.Prop ("localPosition", CurrPour.transform.localPosition + new Vector3 (5f, 0, 0));
		param.Ease (EaseType.Linear); 
		param.OnComplete (delegate() {
			if (OnEventPourCompleted != null)
				OnEventPourCompleted ();
		});
		HOTween.To (CurrPour.transform, 1.0f, param);
	}

	/// <summary>
	///  Shows the dog dish.
	/// </summary>
	protected void ShowDogDish (DragObject sender)
	{
		// Scene touch is off while the bowl moves in; when it arrives, the delayed camera move and
		// the pour start together.
		SetSceneTouchEnable (false);
		Common.PlaySoundEffect ("P003:006");
		TweenParms param = new TweenParms ();
		param.Prop ("position", DishPos.transform.position);
		param.Ease (EaseType.EaseOutExpo); 
		param.OnComplete (delegate() {
			SetSceneTouchEnable (true);
			MoveCameraToPourPos (sender);
			PourObject (sender);
		});
		HOTween.To (DogDish.transform, 1.0f, param);
	}

	/// <summary>
	///  Diseshows the dog dish.
	/// </summary>
	protected void DisShowDogDish ()
	{
		Common.PlaySoundEffect ("P003:007");
		SetSceneTouchEnable (false);
		TweenParms param = new TweenParms ();
		// Returns the bowl to the position recorded in InitDish, keeping touch off for the 1.5 s
		// move.
		param.Prop ("position", mDishStartPos);
		param.Ease (EaseType.EaseOutExpo); 
		param.OnComplete (delegate() {
			SetSceneTouchEnable (true);
		});
		HOTween.To (DogDish.transform, 1.5f, param);
	}

	protected void MoveCameraToPourPos (DragObject sender)
	{
		TweenParms param = new TweenParms ();
		// The 2.5 s delay lets the pour object reach PourPos before the camera closes in on the
		// bowl.
		param.Delay (2.5f);
		param.Prop ("position", CamPourPos.transform.position);
		param.Prop ("rotation", CamPourPos.transform.rotation);
		param.Ease (EaseType.Linear); 
		param.OnComplete (delegate() {
		});
		HOTween.To (Camera.main.transform, 1.5f, param);
	}

	protected void MoveCameraToDogTargetPos ()
	{
		// This runs every 0.1 s while chasing, so earlier camera tweens are killed to keep them
		// from competing.
		HOTween.Kill (Camera.main.transform);
		TweenParms param = new TweenParms ();
			param.Prop ("localPosition", new Vector3 (mDog.transform.localPosition.x, 0.688f, mDog.transform.localPosition.z - 2.38f));
		param.Ease (EaseType.Linear); 
		HOTween.To (Camera.main.transform, 0.75f, param);
	}

	public void MoveCameraToStartPos ()
	{
		TweenParms param = new TweenParms ();
		param.Prop ("position", mCamStartPos);
		param.Prop ("rotation", mCamStartRot);
		param.Ease (EaseType.Linear); 
		param.OnComplete (delegate() {
			// After the camera returns, the box comes back only while fewer than 4 rounds are
			// done; the bowl is always sent back.
			if (mFoodCount < 4) {
				mIsTouchScreenEffect = false;
				mTouchScreenEffect.Stop ();
				mP003GameBox.Show (delegate {
				});
			}

			DisShowDogDish ();
		});
		HOTween.To (Camera.main.transform, 1.5f, param);
	}

	#endregion

	#region 粒子飞食物到进度条的动画

	/// <summary>
	///  Adds the food progress.
	/// </summary>
	protected void AddFoodProgress ()
	{
		// Every finished round spawns three hearts.
		LoadHeartRewards (3);
	}

	protected void OnHeartRemove (GameObject go)
	{
		// Strips the touch and physics parts so the heart can only be tweened, and unparents it so
		// HeartRoot's child count drops.
		Destroy (go.GetComponent<DragObject> ());
		Destroy (go.GetComponent<DelayTrigger> ());
		Destroy (go.rigidbody);
		Destroy (go.collider);

		go.transform.parent = null;

		// The slider's screen point is projected 2.75 units in front of the main camera to give
		// the world target the heart flies to.
		Vector3 v = UICamera.mainCamera.WorldToScreenPoint (mProgressSlider.transform.position);
		v.z = 2.75f;
		v = Camera.main.ScreenToWorldPoint (v);

		TweenParms param = new TweenParms (); 
		param.Prop ("position", v);
		param.Prop ("localRotation", Vector3.zero);
		param.Prop ("localScale", Vector3.one * 0.65f);
		param.Ease (EaseType.Linear);
		// After the 0.35 s flight the heart shrinks to zero over 0.25 s and is destroyed.
		param.OnComplete (delegate() {
			param = new TweenParms ();
			param.Prop ("localScale", Vector3.zero);
			param.Ease (EaseType.EaseInOutBack);
			param.OnComplete (delegate() {
				Destroy (go);
			});
			HOTween.To (go.transform, 0.25f, param);
			Common.PlaySoundEffect ("Common:031");
		});
		HOTween.To (go.transform, 0.35f, param);

	}

	protected void AutoCilckHeart ()
	{
		// Always takes child 0; because OnHeartRemove unparents each heart, repeated calls go
		// through all hearts and then cancel.
		if (mHeartRoot.transform.childCount > 0) {
			GameObject heart = mHeartRoot.transform.GetChild (0).gameObject;
			if (heart != null) {
				OnAutoTouchHeart (heart);
			}
		} else {
			CancelInvoke ("AutoCilckHeart");
		}
	}

	protected void OnAutoTouchHeart (GameObject sender)
	{
		sender.GetComponent<Collider> ().enabled = false;
		ParticleControl.Generate (sender.gameObject, Vector3.zero, "Heart_tap");
		// A single remaining child means this is the last heart of the batch, and it gets a
		// MonoTag.
		if (GameObject.Find ("HeartRoot").transform.childCount == 1) {
			sender.AddComponent<MonoTag> ();
		}
		OnHeartRemove (sender);
		mClickedHeartNum++;

		// Only one progress tween chain runs at a time; clicks made meanwhile pile up in
		// mClickedHeartNum.
		if (!mProgressBarIsUpdating) {
			mProgressBarIsUpdating = true;
			AutoUpdateProgress ();
		}
	}

	protected void AutoUpdateProgress ()
	{
		// Each heart is worth one third of a round; with mNeedSteps 4 a heart adds 1/12
		// (relative), so four rounds of three hearts fill the slider to 1.
		float newValue = 1.0f / mNeedSteps / 3.0f * mClickedHeartNum;
		TweenParms param = new TweenParms (); 
		param.Prop ("value", newValue, true);
		param.OnComplete (delegate() {
			Common.PlaySoundEffect ("P004:027", 0, false, 1f, false, null);
			WJUtils.InstantiatePrefab ("Particles/Heart/Heart").AddComponent<AutoDestructParticleSystem> ();

			// The counter is zeroed right after the tween starts, so a non-zero value here means
			// more hearts were clicked during the tween, and the chain continues.
			if (mClickedHeartNum > 0) {
				AutoUpdateProgress ();
			} else {
				mProgressBarIsUpdating = false;

				// Only latches mCompleteGameCalled; completion itself comes from the
				// bark-completed path.
				if (mFoodCount >= mNeedSteps && !mCompleteGameCalled) {
					mCompleteGameCalled = true;
				}
			}
		});
		// Duration grows with the batch: three pending hearts give 2.25 s.
		HOTween.To (mProgressSlider, 0.75f * mClickedHeartNum, param);
		mClickedHeartNum = 0;
	}

	protected void OnDogAniBarkCompleted ()
	{
		// Unsubscribes so the Enjoy loop's own completions do not run this again.
		mDog.OnAnimationCompleted -= OnDogAniBarkCompleted;
		mDog.PlayAnimation ("Enjoy", WrapMode.Loop, 0.3f, 0.9f);
		Invoke ("CompleteGame", 2.0f);
	}

	protected bool OnTouchHeartBegin (DragObject sender)
	{
		Common.PlaySoundEffect ("P004:030");
		// Marks the tap as handled, then collects the heart the same way as the auto-click path,
		// and also plays a tap sound.
		sender.RemoveEventFocus ();
		sender.GetComponent<Collider> ().enabled = false;
		ParticleControl.Generate (sender.gameObject, Vector3.zero, "Heart_tap");
		if (GameObject.Find ("HeartRoot").transform.childCount == 1) {
			sender.gameObject.AddComponent<MonoTag> ();
		}
		OnHeartRemove (sender.gameObject);
		mClickedHeartNum++;

		if (!mProgressBarIsUpdating) {
			
			mProgressBarIsUpdating = true;
			AutoUpdateProgress ();
		}

		return true;
	}

	protected void UpdateProgress ()
	{
		AutoUpdateProgress ();
	}

	protected void LoadHeartRewards (int heartNum = 3)
	{
		for (int i =0; i<heartNum; i++) {
			DragObject tmpDragObject = WJUtils.InstantiatePrefab ("Entities/Items/Prefab/heartGet", mHeartRoot, true).AddComponent<DragObject> ();
			tmpDragObject.CanDragMove = false;
			tmpDragObject.NoTouchEffect = true;
			tmpDragObject.OnTouchBegin += OnTouchHeartBegin;
			// Hearts spawn beside the dog at a random side: an integer roll of 6..10 out of 1..10
			// flips x negative. Each heart is placed 0.15 higher than the one before it.
			tmpDragObject.transform.position = mDog.transform.position + new Vector3 (Random.Range (0.3f, 0.55f) * (Random.Range (1, 11) > 5 ? -1 : 1), 0.5f + 0.15f * i, Random.Range (-0.2f, 0f));
			Rigidbody rb = tmpDragObject.gameObject.rigidbody;
			rb.AddForce (Vector3.up * 200);
			rb.drag = 3;
			HOTween.To (tmpDragObject.transform, 0.5f, "localScale", Vector3.one);	
		}
		Common.PlaySoundEffect ("P004:027", 0, false, 1f, false, null);

		//自动点击爱心的间隔
		if (mFoodCount == mNeedSteps - 1) {
			InvokeRepeating ("AutoCilckHeart", 1.5f, 0.5f);
		} else {
			InvokeRepeating ("AutoCilckHeart", 3f, 0.5f);
		}

		mIsForceCollected = false;
	}

	#endregion

	protected void OnDogTriggerEnter (Collider col)
	{
		// Entering any of the three camera trigger volumes starts a 0.1 s camera chase that
		// DogMoveToCenterOver cancels.
		if (col.name == "CamTriggerLeft" || col.name == "CamTriggerRight" || col.name == "CamTriggerFront") {
			InvokeRepeating ("MoveCameraToDogTargetPos", 0.0f, 0.1f);
		}
	}

	protected void OnWaterCollision (ParticleSystem.CollisionEvent info)
	{
		// For tag 5 each particle hit reveals the next food piece, up to the number of DogFood
		// children.
		if (mCurrID == 5) {
			if (mFoodIndex > FoodRoot.transform.childCount - 1) {
				return;
			}
			DogFoods [mFoodIndex].SetActive (true);
			mFoodIndex ++;
		} else {
			if (!mFluid.gameObject.GetComponent<MeshRenderer> ().enabled) {
				mFluid.gameObject.GetComponent<MeshRenderer> ().enabled = true;
			}

			// Other pours add 0.1 height per hit until the height passes 2.8, so it ends near 2.9
			// at most.
			if (mFluid.BaseHeight > 2.8f) {
				return;
			}
			mFluid.BaseHeight += 0.1f;
		}
	}

	#region Var
	public GameObject Art;
	public GameObject UIRoot;
	protected P003DogAI mDog;
	protected GameObject DogPos;
	protected GameObject DogDish;
	protected GameObject PourPos;
	protected GameObject DishPos;
	protected Vector3 mDishStartPos = Vector3.zero;
	protected Vector3 mCamStartPos = Vector3.zero;
	protected Vector3 mCamStartRot = Vector3.zero;
	protected Vector2 mDelta = Vector2.zero;
	protected GameObject CamPourPos;
	public GameObject CurrFood;
	protected GameObject CamFollowTarget;
	protected GameObject CurrPour;
	protected LBFluidWave mFluid;
	protected ParticleSystem mFlowEffect;
	public Vector3 mCenterPos = Vector3.zero;
	//狗的食物和水的Prefab集合
	protected List<GameObject> DogWaters;
	//狗的零食集合
	protected List<GameObject> DogFoods;
	//零食根节点
	protected GameObject FoodRoot;

	//狗吃零食的个数
	protected int mFoodCount = 0;
	//当前零食食用的ID
	public int mFoodID = 0;
	/// <summary>
	/// The fields from here to the touch effect are grouped as scene anchors, tween targets and
	/// round or progress counters.
	/// </summary>
	protected float mLastTime;
	protected float mDelaTime;
	protected float mThrowSpeed = 0.0f;
	public GameObject mFoodEffect {
		get;
		set;
	}
	//用于增加进度条的最大次数
	public int mNeedSteps = 4;
	protected UISlider mProgressSlider;
	protected float mFoodValue = 0f;
	protected ParticleSystem mHeartEffect;
	protected P003GameBox mP003GameBox;
	protected Vector3 mTouchPos = Vector3.zero;
	protected GameObject FoodStartPos;
	protected GameObject FoodEndPos;
	protected bool mIsMoved = false;
	protected GameObject mHeartRoot;
	protected int mClickedHeartNum = 0;
	protected bool mIsForceCollected = false;
	/// <summary>
	/// True while an AutoUpdateProgress tween chain is running.
	/// </summary>
	protected bool mProgressBarIsUpdating = false;
	protected ParticleSystem mTouchScreenEffect;
	//开启屏幕点击效果
	protected bool mIsTouchScreenEffect = false;
	//当前操作ID
	int mCurrID = 0;
	//零食的个数
	int mFoodIndex = 0;
	//防止重复调用
	protected bool mCompleteGameCalled = false;
	protected bool bLimitPos = false;
	Entity mWaterEntity;
	#endregion

	/// <summary>
	/// Signals for listeners outside this class at the points where they are raised: selection,
	/// snack throw, water pick, pour start and pour end.
	/// </summary>
	public delegate void TouchEvent ();

	public event TouchEvent OnEventTouchBegin;

	public event TouchEvent OnEventTouchEnd;

	public event TouchEvent OnEventFeedFoodCompleted;

	public event TouchEvent OnEventFeedWaterCompleted;

	public event TouchEvent OnEventPourBegin;

	public event TouchEvent OnEventPourCompleted;
	protected override PageNumber GetPageNum ()
	{
		// Identifies this mini game as page P003 to the base class.
		return PageNumber.P003;
	}
}
