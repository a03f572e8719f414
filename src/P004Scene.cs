/*
 * Runs a dog mini-game in which the player picks activities from a bottom scroll list: a toy to
 * bark at, a three-cup shell game, and three scripted procedure animations. Each activity ends by
 * dropping three hearts that fly into a progress bar. SuperAwake finds the scene objects, swaps in
 * the selected dog and starts its idle loop. Item touches go through PreprocessChoose, which first
 * flies any leftover hearts to the bar and then hands the item name to ProcessChoose. Dog walking
 * is driven every frame by Update through several flags, while most other steps are chained
 * through HOTween OnComplete callbacks and animation-completed events. Each finished activity
 * raises mCurSteps; once it reaches mNeedSteps and the bar stops filling, the dog plays Enjoy and
 * CompleteGame runs three seconds later.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Hooks into PMiniGame through the SuperAwake, SuperStart, InitGame and SuperDestroy overrides.
/// Invoke, InvokeRepeating and CancelInvoke address methods by their string names, so renaming
/// AutoCilckHeart, ShowBottomContainer, CallRotate and the other such targets breaks them without a
/// compile error.
/// </summary>
public class P004Scene : PMiniGame
{
    #region Variables
    /* game parameters control */
    public int mNeedSteps = 4;
    protected UIScrollView mScrollView;
    protected UISlider mProgressbar;
    /// <summary>
    /// Counts finished activities: a toy sequence, a procedure animation, or a full three-guess cup
    /// round. Several checks compare against mNeedSteps - 1 because rewards are loaded just before
    /// this count is raised.
    /// </summary>
    protected int mCurSteps = 0;
    protected Transform mUIRoot;
    protected Transform mItemParent;
    protected Transform mDragDropRoot;
    protected Transform mTouchItemParent;
    /// <summary>
    /// Screen position where the current scroll-item touch began; OnItemMoving measures from here
    /// to tell a scroll from a tap.
    /// </summary>
    protected Vector2 mTouchPos = Vector2.zero;
    protected bool mIsContainerClosed = false;
    protected Transform mBottomContainer;

    /* dog control */
    [HideInInspector]
    public P004Dog mDog;
    protected GameObject mDogRoot;

    /* toy control */
    protected Entity mToy;
    /// <summary>
    /// Only its scale matters: HOTween animates this transform's localScale, and Update copies
    /// scale x times 0.01 into the toy material's _Outline while mNeedUpdateOutLine is set.
    /// </summary>
    protected Transform mToyOutLine;

    /* food control */
    protected GameObject mFood;
    /// <summary>
    /// The chosen food cup's DragObject child that holds the food between rounds;
    /// OnDogOpenChooseCup decides a right guess by looking for children under a cup.
    /// </summary>
    protected Transform mFoodParent;

    /* cups control*/
    protected GameObject mRightCup; // food
    /// <summary>
    /// Cup-root child (named 01, 02 or 03) that the player clicked; OnCupClick takes it as the
    /// parent of the touched DragObject.
    /// </summary>
    protected GameObject mChosenCup;
    /// <summary>
    /// Animated wrapper that the chosen cup is parented under while its 02_Cup opening animation
    /// plays.
    /// </summary>
    protected Entity mOpenCup;
    /// <summary>
    /// Chosen cup's world rotation before opening; the cup is tweened back to it when it returns to
    /// its slot.
    /// </summary>
    protected Quaternion mOpenCupOriginRotation = Quaternion.identity;
    protected Transform mCupRoot;
    protected Vector3 mCupsOrginPos = Vector3.zero;
    /// <summary>
    /// Pivot placed midway between two cups; turning it 180 degrees about y while both are its
    /// children exchanges their positions.
    /// </summary>
    protected Transform mRotateTarget;
    /// <summary>
    /// Indexed by cup name minus one (01 gives 0, 03 gives 2) and added to the food position as the
    /// dog's walk target for eating, so it needs three entries.
    /// </summary>
    public List<Vector3> mFoodOffset = new List<Vector3>(3);
    /// <summary>
    /// Indexed the same way as mFoodOffset and added to the chosen cup's position as the dog's walk
    /// target for opening it.
    /// </summary>
    public List<Vector3> mCupOffset = new List<Vector3>(3);

    /* game control*/
    protected int mGuessCount = 0;
    /// <summary>
    /// Counts toy touches that started a bark; the third counted touch starts the toy animation and
    /// resets the count to 0.
    /// </summary>
    protected int mBarkCount = 0;
    protected int mHitBallonCount = 0;
    /// <summary>
    /// Gate for cup touches and clicks. It becomes true only after RotateCups finishes its last
    /// swap and is cleared on a click, so one cup opens per guess.
    /// </summary>
    protected bool mCanOpenCup = false;
    /// <summary>
    /// Swaps per shuffle: 4 at first, plus 2 after every right guess. It is not reset between
    /// rounds, so later rounds keep the larger count.
    /// </summary>
    protected int mExchangeCount = 4;
    protected float mLastScreenEffectTime;
    protected float mLastTime = float.MaxValue;
    protected bool mIsScrolled;
    /// <summary>
    /// Animation that OnDogAnimationComplete plays once the current one-shot ends, with wrap mode
    /// mPlayMode; set to SitDown02 looping before each SitDown01.
    /// </summary>
    protected string mPlayAnimationName = "Idle_01";
    protected WrapMode mPlayMode = WrapMode.Loop;

    /* use for dog */
    protected Vector3 mDogStartPos = Vector3.zero;

    /* Procedure Animation Control */
    protected List<GameObject> mProcedureAnimationList = new List<GameObject>(6);// 0: toy 1: dog 2: bath 3:dig 4:houself
    protected int mWillPlayIndex = -1;// 0: toy 1: dog 2: bath 3:dig 4:houself
    protected Transform mCameraNearPos;
    protected Transform mCameraFarPos;
    /// <summary>
    /// Camera's parent before ChangeCameraParent ran. Non-null means the camera hangs on a
    /// procedure node and OnProcedureAnimationFinish must restore it.
    /// </summary>
    protected Transform mCameraOrignParent;

    /* use for move to destination */
    protected bool mDogIsMoving;
    /// <summary>
    /// Step of the cup-guess walk in Update: 0 walking to the cup, 1 walking to the food, 2 eating
    /// (no walking), 3 walking back, 4 arrived back. A wrong guess jumps from 1 to 3 by adding 2.
    /// </summary>
    protected int mDogState = 0;
    /// <summary>
    /// Set when the opened cup holds the food; OnGuessComplete clears it at the end.
    /// </summary>
    protected bool mGuessRight;
    protected bool mDogMovingToDes;
    protected bool mDogMovingToStartPos;
    protected int mClickedHeartNum = 0;
    protected GameObject mToyTip;
    /// <summary>
    /// Kept far off-screen except for 0.65 seconds after a fresh touch while mIsFinger is on.
    /// </summary>
    protected Transform mBubbleCollider;
    /// <summary>
    /// Only ProcessChoose case 04 turns it on; OnProcedureAnimationFinish turns it off.
    /// </summary>
    protected bool mIsFinger = false;
    protected GameObject mHeartRoot;
    protected ParticleSystem mTouchScreenEffect;
    /// <summary>
    /// True while leftover hearts are being collected because a new activity was picked; during
    /// that time AutoUpdateProgress does not re-add the idle callback.
    /// </summary>
    protected bool mIsForceCollected = false;
    /// <summary>
    /// Tracks whether OnCompleteToIdle is subscribed on the dog, so AutoUpdateProgress adds it only
    /// once.
    /// </summary>
    protected bool mCallbackAdded;
    protected bool mIsTouchScreenEffect;
    /// <summary>
    /// While true, Update drives the toy outline width from mToyOutLine's scale.
    /// </summary>
    protected bool mNeedUpdateOutLine;

    /* some constraint */
    protected float mToyLastTouchTime;
    /// <summary>
    /// True while an AutoUpdateProgress chain runs. Heart touches then only raise mClickedHeartNum,
    /// and the running chain picks up that count when its tween ends.
    /// </summary>
    protected bool mProgressBarIsUpdating;
    protected bool mCompleteGameCalled = false;
    /// <summary>
    /// Begin and OnCompleteToIdle pick with Random.Range(0, 3), which gives indices 0 to 2, so Bark
    /// is never chosen there.
    /// </summary>
    protected string[] randomAnimationNames = {"Special_01","Special_02","Idle_01","Bark"};
    /// <summary>
    /// Item name held while forced heart collection runs; OnForceCollectHeart replays it and sets
    /// it back to None.
    /// </summary>
    protected string mForceCollectSender = "None";
    #endregion

    /// <summary>
    /// Raised when the heart tagged with MonoTag, the last child of HeartRoot when collected,
    /// finishes its shrink tween.
    /// </summary>
    public event ED_Void OnAutoCollectHeartComplete;

    /// <summary>
    /// The order matters: Initialize fills mDogRoot and mProcedureAnimationList, which InitDog
    /// reads, and Begin plays animations on the dog that InitDog creates.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        Initialize();
        InitDog();
        Begin();
    }

    /// <summary>
    /// The AniEventReceiver events are reached through the type, so they are shared across
    /// instances; SuperDestroy removes these handlers again.
    /// </summary>
    protected override void SuperStart()
    {
        base.SuperStart();
        AniEventReceiver.OnEffectStop += OnBubbleEffectStop;
        AniEventReceiver.OnFinish += OnProcedureAnimationFinish;
    }

    /// <summary>
    /// Hooks the list items after SuperAwake has found mScrollView; the effect that follows touches
    /// starts enabled.
    /// </summary>
    protected override void InitGame()
    {
        base.InitGame();
        InitItems();

        mIsTouchScreenEffect = true;
        mTouchScreenEffect.Play(true);
    }

    /// <summary>
    /// Looks up every scene object by name under the Art and UI Root objects. Scene objects renamed
    /// in the editor must be renamed in these strings too.
    /// </summary>
    protected void Initialize()
    {
        // Replaces the inspector value: 4 activities are needed when Common.IsInAppPurchased() is
        // true, otherwise 3.
        mNeedSteps = Common.IsInAppPurchased() ? 4 : 3;
        GameObject art = GameObject.Find("Art");

        mHeartRoot = art.FindGameObjectByNameInAllChildren("HeartRoot");
        mBubbleCollider = art.FindGameObjectByNameInAllChildren("BubbleCollider").transform;
        // Parked far to the left until the finger activity moves it under a touch.
        mBubbleCollider.position = Vector3.left * 1000.0f;

        /* ball and cups reference */
        mRotateTarget = art.FindGameObjectByNameInAllChildren("RotateTarget").transform;
        mCupRoot = art.FindGameObjectByNameInAllChildren("CupRoot").transform;
        mOpenCup = art.FindGameObjectByNameInAllChildren("OpenCup").GetComponent<Entity>();
        mCupsOrginPos = mCupRoot.position;

        // init cup touch response
        DragObject current = null;
        // The cups are the mCupRoot children 01 to 03; each one's DragObject child gets a
        // click-only DragObject with no drag and no touch effect.
        for (int i = 1; i < 4; ++i)
        {
            current = mCupRoot.FindChild("0" + i).FindChild("DragObject").gameObject.AddComponent<DragObject>();
            current.NoTouchEffect = true;
            current.CanDragMove = false;
            current.OnTouchBegin += OnCupTouchBegin;
            current.OnClick += OnCupClick;
        }

        mFood = art.FindGameObjectByNameInAllChildren("food");
        mDogRoot = art.FindGameObjectByNameInAllChildren("DogRoot");


        /* food reference */
        string rightCupName = "0" + UnityEngine.Random.Range(1, 4);
        // Integer Random.Range excludes its maximum, so this picks 01, 02 or 03; InitCupFood picks
        // again each time cups are set up.
        mFoodParent = mCupRoot.FindChild(rightCupName).FindChild("DragObject");

        mFood.transform.parent = mFoodParent;
        mFood.transform.localPosition = Vector3.zero;

        /* toy reference */
        mToy = art.FindGameObjectByNameInAllChildren("PR_Toy").GetComponent<Entity>();
        // Outline width starts at zero and the tip starts fully transparent; ShowToyTip brings
        // both up.
        mToy.renderer.material.SetFloat("_Outline", 0.0f);
        mToyOutLine = mToy.gameObject.FindGameObjectByNameInAllChildren("ToyOutLine").transform;
        mToyTip = mToy.gameObject.FindGameObjectByNameInAllChildren("Toy_Tip");
        mToyTip.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        /* init toy enter animation */
        mToy.transform.parent = art.transform;
        // The toy waits at (0, 5, -3) until case 01 plays its 01_duck animation;
        // OnProcedureAnimationFinish returns it to this spot.
        mToy.transform.position = new Vector3(0.0f, 5.0f, -3.0f);

        DragObject toyDrag = mToy.gameObject.AddComponent<DragObject>();
        toyDrag.CanDragMove = false;
        toyDrag.TouchEffectPositionBy = Vector3.zero;
        toyDrag.TouchEffectRotationBy = Vector3.zero;
        // Touching the toy only pulses its scale by 0.1; position and rotation are left alone.
        toyDrag.TouchEffectScaleBy = Vector3.one * 0.1f;
        toyDrag.OnTouchBegin += OnToyTouchBegin;
        toyDrag.OnTouchEnd += OnToyTouchEnd;

        /* camera move to procedure animation */
        mCameraNearPos = art.FindGameObjectByNameInAllChildren("CameraNear").transform;
        mCameraFarPos = art.FindGameObjectByNameInAllChildren("CameraFar").transform;

        Transform procedureNodes = art.FindGameObjectByNameInAllChildren("AnimationEventController").transform;
        // Expects children Node_01, Node_02 and so on up to the child count, so list index i - 1
        // holds Node_0i. Every node starts inactive until PlaySpecifiedProcedureAnimation turns
        // one on.
        for (int i = 1, count = procedureNodes.childCount; i <= count; ++i)
        {
            GameObject poolObject = procedureNodes.FindChild("Node_0" + i).gameObject;
            poolObject.SetActive(false);
            mProcedureAnimationList.Add(poolObject);
        }

        // init touch effect
        mTouchScreenEffect = WJUtils.InstantiatePrefab("Particles/touch_screen/touch_screen").GetComponent<ParticleSystem>();
        // Created stopped; InitGame starts it, and Update then keeps it under the first touch.
        mTouchScreenEffect.Stop(true);

        // From here on, art refers to the NGUI root rather than the Art object.
        art = GameObject.Find("UI Root");
        mUIRoot = art.transform;
        mScrollView = art.FindGameObjectByNameInAllChildren("ScrollView").GetComponent<UIScrollView>();
        mTouchItemParent = mScrollView.transform.FindChild("Items");
        mProgressbar = art.FindGameObjectByNameInAllChildren("Progressbar").GetComponent<UISlider>();
        mDragDropRoot = art.FindGameObjectByNameInAllChildren("DragDropRoot").transform;
        mBottomContainer = art.FindGameObjectByNameInAllChildren("Container").transform;
    }

    protected void Begin()
    {
        // Loops a random idle from the first three names. OnCompleteToIdle is subscribed so that
        // each completed animation starts another random pick.
        mDog.PlayAnimation(randomAnimationNames[ UnityEngine.Random.Range(0, 3)], WrapMode.Loop, 0.1f, 0.9f);
        mDog.OnAnimationCompleted += OnCompleteToIdle;
        mCallbackAdded = true;
        // Brings the item list up half a second after the scene starts.
        Invoke("ShowBottomContainer", 0.5f);
    }

    /// <summary>
    /// Drops heartNum hearts beside the dog and schedules AutoCilckHeart, so they are collected
    /// even if the player never taps them.
    /// </summary>
    protected void LoadHeartRewards(int heartNum = 3)
    {
        for (int i = 0; i < heartNum; ++i)
        {
            GameObject heart = WJUtils.InstantiatePrefab("Entities/Items/Prefab/heartGet", mHeartRoot, true);
            DragObject tappedEffect = heart.AddComponent<DragObject>();
            tappedEffect.CanDragMove = false;
            tappedEffect.NoTouchEffect = true;
            tappedEffect.OnTouchBegin += OnTouchHeartBegin;

            // Worked offset: x is 0.3 to 0.55 with a random sign (Range(1, 11) gives 1 to 10, and
            // over 5 is half the cases). y stacks 0.5, 0.65 and 0.8 for hearts 0 to 2, and z is
            // -0.2 to 0.
            heart.transform.position = mDog.transform.position 
                + new Vector3(UnityEngine.Random.Range(0.3f, 0.55f) * (UnityEngine.Random.Range(1, 11) > 5 ? -1.0f : 1.0f), 
                0.50f + 0.15f * i, UnityEngine.Random.Range(-0.2f, 0.0f));
            Rigidbody rigi = heart.gameObject.rigidbody;
            // An upward push with drag 3 lets the heart rise and slow down, while its scale grows
            // to one in 0.5 s.
            rigi.AddForce(Vector3.up * 200.0f);
            rigi.drag = 3.0f;
            HOTween.To(heart.transform, 0.5f, "localScale", Vector3.one);
        }

        Common.PlaySoundEffect("P004:027");

        // mCurSteps is not yet raised when this runs, so mNeedSteps - 1 marks the final activity's
        // reward. Those hearts are auto-collected after 1.5 s instead of 3 s, then one every 0.5
        // s.
        if (mCurSteps >= mNeedSteps - 1)
        {
            InvokeRepeating("AutoCilckHeart", 1.5f, 0.5f);
        }
        else
        {
            InvokeRepeating("AutoCilckHeart", 3.0f, 0.5f);
        }
   
        mIsForceCollected = false;
    }

    /// <summary>
    /// Every child of the scroll view's Items node must carry a DragObject. Its name, 01 to 05,
    /// later selects the activity in ProcessChoose.
    /// </summary>
    protected void InitItems()
    {
        Transform itemsParent = mScrollView.transform.FindChild("Items");

        for (int i = 0; i < itemsParent.childCount; ++i)
        {
            DragObject som = itemsParent.GetChild(i).GetComponent<DragObject>();
            som.OnTouchBegin += OnItemTouchBegin;
            som.OnMoving += OnItemMoving;
            som.OnTouchEnd += OnItemTouchEnd;
        }
    }

    protected void InitDog()
    {
        // Uses mDogRoot and mProcedureAnimationList from Initialize. The dog is placed at the
        // origin, turned to y -180, and initialised.
        mDog = P004Dog.Replace(GameManager.Instance.SelectedDogKey, mDogRoot.transform.FindChild("1001").gameObject, true);
        mDog.transform.position = Vector3.zero;
        mDog.transform.rotation = Quaternion.Euler(0.0f, -180.0f, 0.0f);
        mDog.Initialize();

        Transform dogConroller = null;
        // Points each procedure node's dog controller AniEventReceiver at the dog so the node's
        // animation events reach it; nodes without a dog controller child are skipped.
        for(int i = 0, count = mProcedureAnimationList.Count; i < count; ++i)
        {
            dogConroller = mProcedureAnimationList[i].transform;
            Transform dogChild = dogConroller.FindChild("dog controller");
            if (dogChild != null)
                dogChild.GetComponent<AniEventReceiver>().BehaviourTarget = mDog.gameObject;
        }
    }

    /// <summary>
    /// Returns a dragged item to the list. It shrinks in 0.15 s, is reparented under the list with
    /// a UIDragScrollView and dragging off, goes back to its start position, then regrows in 0.25 s
    /// after 0.15 s. Its collider stays off throughout so it can't be touched mid-tween.
    /// </summary>
    protected void TouchItemGoback(DragObject touchItem)
    {
        // disable collider
        touchItem.GetComponent<BoxCollider>().enabled = false;

        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.zero);
        param.OnComplete(() =>{
            touchItem.transform.parent = mTouchItemParent;
            touchItem.gameObject.AddComponent<UIDragScrollView>();
            touchItem.CanDragMove = false;
            // Lets NGUI know the widget changed parent, so it is handled under the scroll view's
            // panel.
            NGUITools.MarkParentAsChanged(touchItem.gameObject);
            touchItem.transform.localPosition = touchItem.StartPos;
            param = new TweenParms();
            param.Delay(0.15f);
            param.Prop("localScale", Vector3.one);
            param.OnComplete(()=>{
                // enable collider
                touchItem.GetComponent<BoxCollider>().enabled = true;
            });
            HOTween.To(touchItem.transform, 0.25f, param);
        });
        HOTween.To(touchItem.transform, 0.15f, param);
    }
    
    protected void HideBottomContainer()
    {
        // Slides the list down to y -100; ShowBottomContainer brings it back to y 48.
        HOTween.To(mBottomContainer, 0.5f, "localPosition", new Vector3(0.0f, -100.0f, 0.0f));
    }
    
    protected void ShowBottomContainer()
    {
        // Stays hidden once the last activity's reward is showing, because OnShowProgressBar calls
        // this before mCurSteps is raised.
        if (mCurSteps >= mNeedSteps-1)
        {
            return;
        }
        mIsContainerClosed = false;
        TweenParms param = new TweenParms();
        param.Prop("localPosition", new Vector3(0.0f, 48f, 0.0f));
        param.OnComplete(() => { });
        HOTween.To(mBottomContainer, 0.5f, param);
    }

    protected void ObjectEnterScene(GameObject target, float duration,
        Vector3 position, Vector3 rotation, TweenDelegate.TweenCallback callback, 
        [Optional,DefaultParameterValue(EaseType.Linear)] EaseType type)
    {
        // Tweens target to a world position and to rotation given as Euler angles over duration,
        // then calls callback.
        TweenParms param = new TweenParms();
        param.Prop("position", position);
        param.Prop("rotation", Quaternion.Euler(rotation));
        param.OnComplete(callback);
        HOTween.To(target.transform, duration, param);

    }
    
    // tip
    protected void ShowToyTip()
    {
        // The tip pops to 0.18 in 0.6 s, then yo-yos toward 0.1 for four 0.9 s loops, then shrinks
        // away and turns transparent. OnToyTouchBegin cancels a pending call and shrinks it early.
        mToyTip.transform.localScale = Vector3.zero;
        mToyTip.renderer.material.color = Color.white;
        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.one * 0.18f);
        param.OnComplete(() =>
        {
            param = new TweenParms();
            param.Prop("localScale", Vector3.one * 0.1f);
            param.Loops(4, LoopType.YoyoInverse);
            param.OnComplete(() =>
            {
                param = new TweenParms();
                param.Prop("localScale", Vector3.zero);
                param.OnComplete(() => {
                    mToyTip.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                });
                HOTween.To ( mToyTip.transform,0.6f, param);
            });
            HOTween.To ( mToyTip.transform, 0.9f, param);

        });
        HOTween.To ( mToyTip.transform, 0.6f, param);
        
        //here tip out line
        param = new TweenParms();
        param.Prop("localScale", Vector3.one);
        // Loops(-1) repeats forever; only the HOTween.Kill in OnToyTouchBegin ends this outline
        // pulse.
        param.Loops(-1, LoopType.YoyoInverse);
        HOTween.To(mToyOutLine, 0.9f, param);
        mNeedUpdateOutLine = true;
    }

    /// <summary>
    /// Runs 0.5 s after the outline has shrunk to zero; until then Update keeps copying the
    /// shrinking scale into _Outline, ending at zero width.
    /// </summary>
    protected void DelaySetOutLineFalse()
    {
        mNeedUpdateOutLine = false;
    }

    /// <summary>
    /// Performs count swaps one after another, each started from the previous swap's OnComplete. At
    /// count 0 it enables cup clicks and starts the voice prompt every 8 s instead.
    /// </summary>
    protected void RotateCups(int count = 4)
    {
        if (count == 0)
        {
            InvokeRepeating("PlayCharacterVoice", 0.0f, 8.0f);
            mCanOpenCup = true;
            return;
        }
        int toIndex = Random.Range(1, 4);
        // Always pairs the middle cup with a side one: toIndex 1 or 3 gives fromIndex 2, and
        // toIndex 2 gives 1 or 3 with equal chance. For cups at x -0.5 and 0, the pivot goes to
        // -0.25.
        int fromIndex = toIndex != 2 ? 2 : (Random.Range(1, 3) > 1 ? 1 : 3);

        Transform left = mCupRoot.FindChild("0" + toIndex);
        Transform right = mCupRoot.FindChild("0" + fromIndex);
        if (left == null || right == null)
        {
            return;
        }
        // set target's position
        mRotateTarget.position = (left.position + right.position) / 2.0f;
        // left set to rotate target's child
        left.parent = mRotateTarget;
        right.parent = mRotateTarget;
        // begin tween
        TweenParms param = new TweenParms();
        param.Delay(0.5f);
        // Turns +180 or -180 with equal chance after a 0.5 s delay; either way the two cups end up
        // exchanged after the 0.5 s turn.
        param.Prop("rotation", Quaternion.Euler(0.0f, 180.0f * (UnityEngine.Random.Range(1, 3) > 1 ? -1.0f : 1.0f), 0.0f));
        param.OnComplete(() =>
        {
            // set back
            left.parent = mCupRoot;
            right.parent = mCupRoot;
            // The pivot's rotation is reset only after both cups are back under mCupRoot, and
            // setting a parent keeps world positions, so the cups stay in their swapped places.
            mRotateTarget.rotation = Quaternion.identity;
            Transform cup = null;
            for (int i = 0; i < mCupRoot.childCount; ++i)
            {
                cup = mCupRoot.GetChild(i);
                // Cups are renamed by their x position after every swap so "01", "02" and "03"
                // always mean left, middle and right, at -0.5, 0 and 0.5 give or take the turn's
                // rounding.
                if (Mathf.Abs(cup.position.x + 0.5f) < 0.01f)
                {
                    cup.name = "01";
                }
                if (Mathf.Abs(cup.position.x) < 0.01f)
                {
                    cup.name = "02";
                }
                if (Mathf.Abs(cup.position.x - 0.5f) < 0.01f)
                {
                    cup.name = "03";
                }
            }

            count--;
            RotateCups(count);
        });

        HOTween.To(mRotateTarget, 0.5f, param);
        Common.PlaySoundEffect("P004:008", 0.4f);
    }

    /// <summary>
    /// Picks a new random cup for the food and grows the food to full size in 0.5 s. With no
    /// callback, the food goes straight into that cup. With a callback, the food stands unparented
    /// on the ground (y 0) under the cup, and the callback runs once it has grown.
    /// </summary>
    protected void InitCupFood(TweenDelegate.TweenCallback callback = null)
    {
        // set food and cup
        string rightCupName = "0" + UnityEngine.Random.Range(1, 4);
        mRightCup = mCupRoot.FindChild(rightCupName).gameObject;
        mFoodParent = mRightCup.transform.FindChild("DragObject");

        if (callback == null)
        {
            mFood.transform.parent = mFoodParent;
            mFood.transform.localPosition = Vector3.zero;
        }
        else
        {
            mFood.transform.parent = null;
            Vector3 tempPos = mFoodParent.position;
            tempPos.y = 0.0f;
            mFood.transform.position = tempPos;
        }

        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.one);
        param.OnComplete(callback);
        HOTween.To(mFood.transform, 0.5f, param);
    }

    /// <summary>
    /// The NavMeshAgent is switched off while a procedure node animates the dog;
    /// OnProcedureAnimationFinish turns it back on. The node is first moved to the dog's spot, so
    /// the dog keeps its place when attached at local zero.
    /// </summary>
    protected void ChangeDogParent(Transform parent)
    {
        mDog.GetComponent<NavMeshAgent>().enabled = false;
        parent.position = mDog.transform.position;
        parent.rotation = Quaternion.identity;
        mDog.transform.parent = parent;
        mDog.transform.localPosition = Vector3.zero;
        mDog.transform.localRotation = Quaternion.Euler(0.0f, -180.0f, 0.0f);
        mDog.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Inserts a new Camera Node at the camera's current world pose between the camera controller
    /// and its old parent, then hangs the camera on the controller. The controller's animation
    /// therefore moves the camera relative to where it started. Nothing happens for a null
    /// controller.
    /// </summary>
    protected void ChangeCameraParent(Transform target)
    {
        if (target == null)
            return;
        mCameraOrignParent = Camera.main.transform.parent;
        GameObject cameraNode = new GameObject("Camera Node");
        cameraNode.transform.parent = target.parent;
        cameraNode.transform.position = Camera.main.transform.position;
        cameraNode.transform.rotation = Camera.main.transform.rotation;
        target.parent = cameraNode.transform;
        target.localPosition = Vector3.zero;
        target.localRotation = Quaternion.identity;
        Camera.main.transform.parent = target;
    }

    protected void HideProgressBar()
    {
        FadeInProgressBar(false);
    }

    /// <summary>
    /// Tweens the alpha of every UISprite under the bar to 1 when isTrue is true, or to 0 when
    /// false, over 0.45 s.
    /// </summary>
    protected void FadeInProgressBar(bool isTrue)
    {
       UISprite[] sprites = mProgressbar.GetComponentsInChildren<UISprite>();
       for (int i = 0; i < sprites.Length; ++i)
       {
           HOTween.To(sprites[i], 0.45f, "alpha", isTrue ? 1.0f : 0.0f);
       }
    }

    /// <summary>
    /// One-shot handler: it removes itself, turns the toy's collider on, and shows the tip after
    /// 0.25 s.
    /// </summary>
    protected void OnToyEnterComplete()
    {
        mToy.OnAnimationCompleted -= OnToyEnterComplete;
        mToy.GetComponent<Collider>().enabled = true;
        Invoke("ShowToyTip", 0.25f);
    }

    protected void ResetFingerCollider()
    {
        // Moves the bubble collider off-screen, so a touch affects it for only 0.65 s.
        mBubbleCollider.position = Vector3.left * 10000.0f;
    }
    
    //call change procedure animation;
    protected void PreprocessChoose(string sender)
    {
        // After the final step, tapping an item only speeds up collection of the remaining hearts
        // to one every 0.15 s.
        if (mCurSteps >= mNeedSteps)
        {
            CancelInvoke("AutoCilckHeart");
            InvokeRepeating("AutoCilckHeart", 0.0f, 0.15f);
            return;
        }

        // Idle switching pauses while the activity runs; AutoUpdateProgress re-adds
        // OnCompleteToIdle after the next reward fills the bar.
        mDog.OnAnimationCompleted -= OnCompleteToIdle;
        mCallbackAdded = false;

        // Leftover hearts are collected first. The item name is stored, OnForceCollectHeart waits
        // for the last heart's completion event, and hearts are taken every 0.15 s starting now.
        if (mHeartRoot.transform.childCount > 0)
        {
            mIsForceCollected = true;
            mForceCollectSender = sender;
            OnAutoCollectHeartComplete += OnForceCollectHeart;

            CancelInvoke("AutoCilckHeart");
            InvokeRepeating("AutoCilckHeart", 0.0f, 0.15f);
        }
        else
        {
            // No hearts left: hide the bar and start the activity at once.
            FadeInProgressBar(false);
            ProcessChoose(sender);
        }
    }

    /// <summary>
    /// Starts the activity named by the item: 01 toy, 02 cup game, and 03 to 05 walk the dog to the
    /// origin, after which Update plays procedure nodes 2, 3 and 4. Any other name only logs an
    /// error.
    /// </summary>
    protected void ProcessChoose(string sender)
    {
        switch (sender)
        {
            case "01":
                mIsTouchScreenEffect = false;
                mTouchScreenEffect.Stop(true);

                // Play_Wait01 starts at 1.05 s, together with the dog root's 0.15 s turn to 35
                // degrees; when the turn ends, Play_Wait02 loops.
                TweenParms param = new TweenParms();
                param.Delay(1.05f);
                param.Prop("localRotation", Quaternion.Euler(0.0f, 35.0f, 0.0f));
                param.OnComplete(() =>
                {
                    mDog.PlayAnimation("Play_Wait02", WrapMode.Loop, 0.1f, 0.9f);
                });
                HOTween.To(mDogRoot.transform, 0.15f, param);
                mDog.DelayPlayAnimation(1.05f, "Play_Wait01", WrapMode.Once);
                mToy.PlayAnimation("01_duck", WrapMode.Once,0.1f,0.9f);
                mToy.OnAnimationCompleted += OnToyEnterComplete;
                break;
            case "02":
                mIsTouchScreenEffect = false;
                mTouchScreenEffect.Stop(true);

                // Stores the dog's spot and walks it to (0, 0, 0.4); Update's mDogMovingToStartPos
                // branch brings in the cups on arrival. The turn to y 180 lasts as many seconds as
                // the distance in units.
                mDogStartPos = mDog.transform.position;
                mDog.mGetDestination = false;
                mDog.DestPos = Vector3.forward * 0.4f;
                mDog.EnableUpdate();
                mDog.StopUpdateRotation();
                mDogMovingToStartPos = true;
                HOTween.To(mDog.transform ,(mDog.transform.position - mDog.DestPos).magnitude , "rotation", Quaternion.Euler(0.0f, 180.0f, 0.0f));
                break;
            case "03":
                mWillPlayIndex = 2;
                mDog.mGetDestination = false;
                mDog.DestPos = Vector3.zero;
                mDog.EnableUpdate();
                mDogMovingToDes = true;
                break;
            case "04":
                // Case 04 also lets touches move the bubble collider in Update.
                mIsFinger = true;
                mWillPlayIndex = 3;
                mDog.mGetDestination = false;
                mDog.DestPos = Vector3.zero;
                mDog.EnableUpdate();
                mDogMovingToDes = true;
                break;
            case "05":
                mWillPlayIndex = 4;
                mDog.mGetDestination = false;
                mDog.DestPos = Vector3.zero;
                mDog.EnableUpdate();
                mDogMovingToDes = true;
                break;
            default:
                Debug.LogError("Name : " + sender);
                break;
        }
    }

    /// <summary>
    /// Activates the node chosen by mWillPlayIndex and hands the dog and camera to its controllers.
    /// It then resets the index to -1, so a repeated call does nothing.
    /// </summary>
    protected void PlaySpecifiedProcedureAnimation()
    {
        if (mWillPlayIndex == -1)
        {
            return;
        }

        mProcedureAnimationList[mWillPlayIndex].SetActive(true);
        ChangeDogParent(mProcedureAnimationList[mWillPlayIndex].transform.FindChild("dog controller"));
        ChangeCameraParent(mProcedureAnimationList[mWillPlayIndex].transform.FindChild("camera controller"));

        mIsTouchScreenEffect = true;
        mTouchScreenEffect.Play(true);

        mWillPlayIndex = -1;// reset
    }

    /// <summary>
    /// Adds 1/(3 * mNeedSteps) per collected heart; with mNeedSteps 4, each heart adds 1/12 and
    /// three hearts add a quarter. The tween is relative and lasts 0.75 s per heart. The counter is
    /// zeroed after the tween starts, and hearts collected meanwhile are added by the recursive
    /// call in OnComplete.
    /// </summary>
    protected void AutoUpdateProgress()
    {
        float target = 1.0f / mNeedSteps / 3.0f * mClickedHeartNum;
        TweenParms param = new TweenParms();
        param.Prop("value", target, true);
        param.OnComplete(() =>
        {
            Common.PlaySoundEffect("P004:027");
            WJUtils.InstantiatePrefab("Particles/Heart/Heart").AddComponent<AutoDestructParticleSystem>();
            if (mClickedHeartNum > 0)
            {
                AutoUpdateProgress();
            }
            else
            {
                mProgressBarIsUpdating = false;
                // Completion waits until the bar stops filling; mCompleteGameCalled prevents
                // CompleteGame from being scheduled twice.
                if (mCurSteps >= mNeedSteps && !mCompleteGameCalled)
                {
                    mCompleteGameCalled = true;
                    mDog.PlayAnimation("Enjoy", WrapMode.Once, 0.1f, 0.9f);
                    Common.PlaySoundEffect("P004:end");
                    Invoke("CompleteGame", 3.0f);
                }
            }


            if (!mCallbackAdded && !mIsForceCollected)
            {
                mDog.OnAnimationCompleted += OnCompleteToIdle;
                mCallbackAdded = true;
            }
        });
        HOTween.To(mProgressbar, 0.75f * mClickedHeartNum, param);
        mClickedHeartNum = 0;
    }

    /// <summary>
    /// Takes HeartRoot's first child each call. OnHeartRemove unparents it, so the next call finds
    /// the next heart, and the repeat is cancelled once none remain.
    /// </summary>
    protected void AutoCilckHeart()
    {
        if (mHeartRoot.transform.childCount > 0)
        {
            GameObject heart = mHeartRoot.transform.GetChild(0).gameObject;
            if (heart != null)
            {
                OnAutoTouchHeart(heart);
            }
        }
        else
        {
            CancelInvoke("AutoCilckHeart");
        }
    }

    protected void PlayCharacterVoice()
    {
        Common.PlaySoundEffect("P004:003");
    }

    /// <summary>
    /// Parameterless wrapper so RotateCups can be started through Invoke.
    /// </summary>
    protected void CallRotate()
    {
        RotateCups(mExchangeCount);
    }
    #region Update
    /// <summary>
    /// Runs the touch effect, the toy outline, the finger collider, and three dog-walk branches.
    /// Each walk branch calls MoveToDestination every frame until the dog sets mGetDestination,
    /// then acts once.
    /// </summary>
    protected void Update()
    {
        if (mIsTouchScreenEffect)
        {
            bool isTouched = false;
            Vector3 touchPos = Vector3.zero;
            if (Input.touchCount > 0)
            {
                isTouched = true;
                Touch touch = Input.touches[0];
                touchPos = touch.position;
                if (touch.phase == TouchPhase.Began)
                {
                    mTouchScreenEffect.Play(true);
                }
            }

            // set position
            if (isTouched)
            {
                // The effect follows the first touch in the UI camera's world space and stops
                // whenever no finger is down.
                touchPos = UICamera.mainCamera.ScreenToWorldPoint(touchPos);
                mTouchScreenEffect.transform.position = touchPos;
            }
            else
            {
                mTouchScreenEffect.Stop(true);
            }
        }

        if (mNeedUpdateOutLine)
        {
            // Example: outline scale x of 1 gives an _Outline width of 0.01.
            mToy.renderer.material.SetFloat("_Outline", mToyOutLine.transform.localScale.x * 0.01f);
        }

        if (mIsFinger)
        {
            bool isTouched = false;
            Vector3 touchPos = Vector3.left * 10000.0f;
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                touchPos = touch.position;
                isTouched = touch.phase == TouchPhase.Began;
            }
            if (isTouched)
            {
                // Only the Began frame of a touch moves the collider: the touch is projected 2
                // units in front of the main camera, shifted by (-0.15, -0.22) and flattened to z
                // 0.
                touchPos.z = 2.0f;
                Vector3 targetPos = Camera.main.ScreenToWorldPoint(touchPos);
                targetPos += new Vector3(-0.15f, -0.22f, 0.0f);
                targetPos.z = 0.0f;
                mBubbleCollider.position = targetPos;
                CancelInvoke("ResetFingerCollider");
                Invoke("ResetFingerCollider", 0.65f);
            }
        }
        

        if (mDogMovingToDes)
        {
            if (!mDog.mGetDestination)
            {
                mDog.MoveToDestination();
            }
            else
            {
                mDogMovingToDes = false;
                mDog.StopMove();
                PlaySpecifiedProcedureAnimation();
            }
        }

        if (mDogMovingToStartPos)
        {
            if (!mDog.mGetDestination)
            {
                mDog.MoveToDestination();
            }
            else
            {
                mDogMovingToStartPos = false;
                mDog.StopMove();
                mPlayAnimationName = "SitDown02";
                mPlayMode = WrapMode.Loop;
                mDog.PlayAnimation("SitDown01", WrapMode.Once, 0.1f, 0.9f);
                mDog.OnAnimationCompleted += OnDogAnimationComplete;
                
                // Cups move to (0, 0, -0.5) over 1.25 s. The right cup then lifts 0.8 and drops
                // back to show the food, which sits under mCupRoot meanwhile so it stays on the
                // table. The first shuffle starts 0.4 s later.
                ObjectEnterScene(mCupRoot.gameObject, 1.25f, Vector3.back * 0.5f, Vector3.zero, () =>
                {
                    InitCupFood();
                    mFood.transform.parent = mCupRoot;
                    TweenParms param = new TweenParms();
                    param.Delay(0.5f);
                    param.Prop("position", Vector3.up * 0.8f, true);
                    param.OnComplete(()=>{
                        param = new TweenParms();
                        param.Prop("position", Vector3.down * 0.8f, true);
                        param.OnComplete(() =>
                            {
                                mFood.transform.parent = mFoodParent;
                                mFood.transform.localPosition = Vector3.zero;
                                Common.PlaySoundEffect("P004:010");
                                Invoke("CallRotate", 0.4f);
                            }
                        );
                        HOTween.To(mRightCup.transform, 1.0f, param);
                    }
                    );

                        HOTween.To(mRightCup.transform, 1.0f, param);
                    Common.PlaySoundEffect("P004:009");
                    Common.PlaySoundEffect("P004:026", 1.12f);

                });
            }
        }

        if (mDogIsMoving)
        {
            if (!mDog.mGetDestination)
            {
                mDog.MoveToDestination();
            }
            else
            {
                mDog.StopMove();
                switch (mDogState)
                {
                    // State 0: the dog has reached the chosen cup, so open it.
                    case 0:
                        mDogState++;
                        mDogIsMoving = false;
                        OnDogOpenChooseCup();
                        break;
                    // State 1: reached the food after a right guess, so eat.
                    case 1:
                        mDogState++;
                        mDogIsMoving = false;
                        OnDogEatFood();
                        break;
                    // State 3: after eating or a wrong guess, walk back, to the origin once three
                    // guesses are done and otherwise to the spot before the guess.
                    case 3:
                        mDogState++;
                        mDog.DestPos = mGuessCount == 3 ? Vector3.zero : mDogStartPos;
                        mDog.EnableUpdate();
                        mDog.StopUpdateRotation();
                        HOTween.To(mDog.transform ,(mDog.transform.position - mDog.DestPos).magnitude , "rotation", Quaternion.Euler(0.0f, 180.0f, 0.0f));
                        mDog.mGetDestination = false;
                        break;
                    // State 4: back in place; sit down and settle the guess.
                    case 4:
                        mDogState = 0;
                        mDogIsMoving = false;
                        mPlayAnimationName = "SitDown02";
                        mPlayMode = WrapMode.Loop;
                        mDog.PlayAnimation("SitDown01", WrapMode.Once, 0.1f, 0.9f);
                        mDog.OnAnimationCompleted += OnDogAnimationComplete;
                        OnGuessComplete();
                        break;
                }
            }
        }
    }
    #endregion

    #region UI Controller
    protected bool OnItemTouchBegin(DragObject sender)
    {
        // Start point for OnItemMoving's scroll test; mIsScrolled is cleared for the new touch.
        mTouchPos = UICamera.currentTouch.pos;
        mIsScrolled = false;

        return false;
    }

    protected bool OnItemMoving(DragObject sender, Vector2 delta)
    {
        // WJUtils.Pixel2Ngui turns the pixel distance into NGUI units. Past 100 the touch counts
        // as a scroll and its release picks nothing; the difference is signed, so only upward
        // movement counts.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 100.0f)
        {
            mIsScrolled = true;
        }

        return false;
    }

    /// <summary>
    /// A dragged item flies back to the list before the activity starts, and a plain tap hides the
    /// list first. A scroll does nothing beyond the click sound.
    /// </summary>
    protected bool OnItemTouchEnd(DragObject sender)
    {
        Common.PlaySoundEffect("Common:021");
        if (sender.CanDragMove)
        {
            TouchItemGoback(sender);
            PreprocessChoose(sender.name);
            return true;
        }
        if (!mIsScrolled)
        {
            HideBottomContainer();
            PreprocessChoose(sender.name);
        }
        return false;
    }

    /// <summary>
    /// Pulses the cup, the DragObject's parent, to 1.1 and back in 0.15 s each, and stops the voice
    /// prompt.
    /// </summary>
    protected bool OnCupTouchBegin(DragObject sender)
    {
        if (!mCanOpenCup)
        {
            return false;
        }
        CancelInvoke("PlayCharacterVoice");
        HOTween.Kill(sender.transform);
        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.one * 1.1f);
        param.OnComplete(() =>
        {
            param = new TweenParms();
            param.Prop("localScale", Vector3.one);
            HOTween.To(sender.transform.parent, 0.15f, param);
        });
        HOTween.To(sender.transform.parent, 0.15f, param);
        return false;
    }

    protected bool OnCupClick(DragObject sender)
    {
        if (!mCanOpenCup)
        {
            return false;
        }

        // let ui can not be touched
        mCanOpenCup = false;

        //choose cup
        mChosenCup = sender.transform.parent.gameObject;

        OnDogMoveToChooseCup();
        return false;
    }
    
    // guess is right
    protected void OnGuessRight()
    {
        // Walk target is the food position plus the right cup's mFoodOffset; Update's state 1 then
        // starts eating.
        mDog.mGetDestination = false;
        mDog.DestPos = mFood.transform.position + mFoodOffset[int.Parse(mRightCup.name) - 1];
        mDog.EnableUpdate();
        mDogIsMoving = true;
    }

    // guess complete
    protected void OnGuessComplete()
    {
        // A right guess adds two swaps to the next shuffle. On the third guess the round ends: the
        // reward shows, mCurSteps rises, and the chosen cup returns to its slot. Then mCupRoot
        // goes back to where Initialize found it, and each cup's z and scale are reset.
        if (mGuessRight)
        {
            mExchangeCount += 2;
            if (mGuessCount == 3)// set back
            {
                OnShowProgressBar();
                mCanOpenCup = false;
                mCurSteps++;
                mChosenCup.transform.parent = null;
                TweenParms param = new TweenParms();
                param.Prop("rotation", mOpenCupOriginRotation);
                // Slot x is 0.5 * (n - 2): 01 goes to -0.5, 02 to 0 and 03 to 0.5, matching the
                // renaming in RotateCups.
                param.Prop("position", new Vector3(0.5f * (int.Parse(mChosenCup.name) - 2), 0.0f, mCupRoot.position.z));
                param.OnComplete(() =>
                {
                    mChosenCup.transform.parent = mCupRoot;
                    mGuessCount = 0;
                    mFood.transform.parent = mFoodParent;
                    param = new TweenParms();
                    param.Prop("position", mCupsOrginPos);
                    param.OnComplete(() =>
                    {
                        for (int i = 1; i < 4; ++i)
                        {
                            Transform child = mCupRoot.FindChild("0" + i);
                            Vector3 temp = child.localPosition;
                            temp.z = 0.0f;
                            child.localPosition = temp;
                            child.localScale = Vector3.one;
                        }
                    });
                    HOTween.To(mCupRoot, 1.0f, param);
                });
                HOTween.To(mChosenCup.transform, 0.85f, param);
                Common.PlaySoundEffect("P004:010");
            }
            else
            {
                // Not the last guess. target holds the two other cups and then the chosen one, so
                // target[2] is the chosen cup. The others lift 0.8 while the chosen one returns to
                // its slot at height 0.8. New food grows under a random cup, and all three lower
                // together before the next shuffle.
                List<Transform> target = new List<Transform>();
                Transform child = null;
                for (int i = 0, count = mCupRoot.childCount; i < count; ++i)
                {
                    child = mCupRoot.GetChild(i);
                    if (child.name != mChosenCup.name)
                    {
                        target.Add(child);
                    }
                }
                target.Add(mChosenCup.transform);
                TweenParms param = new TweenParms();
                param.Prop("position", Vector3.up * 0.8f, true);
                param.OnComplete(() =>
                {
                    InitCupFood(() =>
                    {
                        param = new TweenParms();
                        param.Prop("position", Vector3.down * 0.8f, true);
                        param.OnComplete(() =>
                        {
                            mFood.transform.parent = mFoodParent;
                            mFood.transform.localPosition = Vector3.zero;
                            RotateCups(mExchangeCount);
                        });
                        HOTween.To(target[0], 1.0f, param);
                        HOTween.To(target[1], 1.0f, "position", Vector3.down * 0.8f, true);
                        HOTween.To(target[2], 1.0f, "position", Vector3.down * 0.8f, true);
                        Common.PlaySoundEffect("P004:010");
                    });
                });
                HOTween.To(target[0], 1.0f, param);
                HOTween.To(target[1], 1.0f, "position", Vector3.up * 0.8f, true);
                mChosenCup.transform.parent = null;
                param = new TweenParms();
                param.Prop("rotation", mOpenCupOriginRotation);
                param.Prop("position", new Vector3(0.5f * (int.Parse(mChosenCup.name) - 2), 0.8f, mCupRoot.position.z));
                param.OnComplete(() =>
                {
                    mChosenCup.transform.parent = mCupRoot;
                });
                HOTween.To(mChosenCup.transform, 0.85f, param);
                Common.PlaySoundEffect("P004:009");
            }
            
            
        }
        else
        {

            // Wrong guess on the third try: the round ends as above, and the right cup lifted by
            // OnGuessWrong comes down too.
            if (mGuessCount == 3)// set back
            {
                OnShowProgressBar();
                mCanOpenCup = false;
                mCurSteps++;
                mChosenCup.transform.parent = null;
                TweenParms param = new TweenParms();
                param.Prop("rotation", mOpenCupOriginRotation);
                param.Prop("position", new Vector3(0.5f * (int.Parse(mChosenCup.name) - 2), 0.0f, mCupRoot.position.z));
                param.OnComplete(() =>
                {
                    mChosenCup.transform.parent = mCupRoot;
                    mGuessCount = 0;
                    mFood.transform.parent = mFoodParent;
                    param = new TweenParms();
                    param.Prop("position", mCupsOrginPos);
                    param.OnComplete(() =>
                    {
                        for (int i = 1; i < 4; ++i)
                        {
                            Transform child = mCupRoot.FindChild("0" + i);
                            Vector3 temp = child.localPosition;
                            temp.z = 0.0f;
                            child.localPosition = temp;
                            child.localScale = Vector3.one;
                        }
                    });
                    HOTween.To(mCupRoot, 1.0f, param);
                });
                HOTween.To(mChosenCup.transform, 0.85f, param);
                HOTween.To(mRightCup.transform, 1.0f, "position", Vector3.down * 0.8f, true);
                Common.PlaySoundEffect("P004:010");
            }
            else
            {
                // Wrong guess with tries left: the lifted right cup comes down, the food goes back
                // under it, and the shuffle runs again, while the chosen cup returns to its slot.
                TweenParms param = new TweenParms();
                param.Prop("position", Vector3.down * 0.8f, true);
                param.OnComplete(() =>
                {
                    mFood.transform.parent = mFoodParent;
                    RotateCups(mExchangeCount);
                });
                HOTween.To(mRightCup.transform, 1.0f, param);

                mChosenCup.transform.parent = null;
                param = new TweenParms();
                param.Prop("rotation", mOpenCupOriginRotation);
                param.Prop("position", new Vector3(0.5f * (int.Parse(mChosenCup.name) - 2), 0.0f, mCupRoot.position.z));
                param.OnComplete(() =>
                {
                    mChosenCup.transform.parent = mCupRoot;
                });
                HOTween.To(mChosenCup.transform, 0.85f, param);
                
                Common.PlaySoundEffect("P004:010");
            }
        }

        // Shared tail for every outcome: clear the guess result, resume the touch effect, and stop
        // the voice prompt.
        mGuessRight = false;
        mIsTouchScreenEffect = true;
        mTouchScreenEffect.Play(true);

        CancelInvoke("PlayCharacterVoice");
    }

    // guess is wrong
    protected void OnGuessWrong()
    {
        // Shows the food by lifting the right cup 0.8. It then moves mDogState from 1 to 3, so
        // Update walks the dog back without eating.
        TweenParms param = new TweenParms();
        param.Prop("position", Vector3.up * 0.8f, true);
        param.OnComplete(() =>
        {
            mDogState += 2;
            mDogIsMoving = true;
        });
        HOTween.To(mRightCup.transform, 1.0f, param);
    }
    #endregion

    protected bool OnToyTouchBegin(DragObject sender)
    {
        CancelInvoke("ShowToyTip");
        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.zero);
        param.OnComplete(() =>
        {
            mToyTip.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        });
        HOTween.To(mToyTip.transform, 0.15f, param);

        // Touches during a bark are not counted. The first two counted touches bark; the third
        // shrinks the outline, hands the dog to node 0, puts the toy under it, plays 01_toy, and
        // turns off the toy's collider.
        if (!mDog.IsPlaying("Bark"))
        {
            mBarkCount++;
            if (mBarkCount <= 2)
            {
                mDog.PlayAnimation("Bark", WrapMode.Once, 0.1f, 0.9f);
                Common.PlaySoundEffect("Common:006");
            }
            else
            {
                HOTween.Kill(mToyOutLine);
                param = new TweenParms();
                param.Prop("localScale", Vector3.zero);
                param.OnComplete(() =>
                {
                    Invoke("DelaySetOutLineFalse", 0.5f);
                });
                HOTween.To(mToyOutLine, 0.65f, param);

                mWillPlayIndex = 0;
                PlaySpecifiedProcedureAnimation();
                // Undoes the 35 degree turn made by ProcessChoose case 01.
                mDogRoot.transform.localRotation = Quaternion.identity;
                mToy.transform.parent = mProcedureAnimationList[0].transform;
                
                mToy.PlayAnimation("01_toy", WrapMode.Once, 0.0f, 0.9f);
                sender.GetComponent<Collider>().enabled = false;
                mBarkCount = 0;
            }
        }

        // The touch sound plays at most once per 0.5 s.
        if (Time.time - mToyLastTouchTime > 0.5f)
        {
            mToyLastTouchTime = Time.time;
            Common.PlaySoundEffect("P004:012");
        }

        return false;
    }

    protected bool OnToyTouchEnd(DragObject sender)
    {
        // Once the dog's current animation, such as a bark, completes, OnDogPlayWait switches it
        // back to a looping Play_Wait02.
        mDog.OnAnimationCompleted += OnDogPlayWait;
        return false;
    }

    /// <summary>
    /// One-shot handler: plays mPlayAnimationName with mPlayMode, set before SitDown01 is played,
    /// then removes itself.
    /// </summary>
    protected void OnDogAnimationComplete()
    {
        mDog.PlayAnimation(mPlayAnimationName, mPlayMode, 0.1f, 0.9f);
        mDog.OnAnimationCompleted -= OnDogAnimationComplete;
    }

    /// <summary>
    /// Eat plays while the food shrinks to nothing over 2 s after a 0.2 s delay;
    /// OnDogEeatFoodComplete then chains Lick.
    /// </summary>
    protected void OnDogEatFood()
    {
        Common.PlaySoundEffect("P004:011");
        mDog.PlayAnimation("Eat", WrapMode.Once, 0.1f, 0.9f);
        mDog.OnAnimationCompleted += OnDogEeatFoodComplete;
  
        HOTween.To(mFood.transform, 2.0f, "localScale", Vector3.zero,false, EaseType.Linear,0.2f);
    }
    /// <summary>
    /// Stores the dog's spot for the return walk and sends it to the clicked cup plus that cup's
    /// mCupOffset; Update's state 0 opens the cup.
    /// </summary>
    protected void OnDogMoveToChooseCup()
    {
        mDogStartPos = mDog.transform.position;
        mDogIsMoving = true;
        mDog.mGetDestination = false;
        mDog.EnableUpdate();

        mDog.DestPos = mChosenCup.transform.position + mCupOffset[int.Parse(mChosenCup.name) - 1];

    }

    protected void OnDogOpenChooseCup()
    {
        if (mGuessCount < 3)
        {
            // Right means the cup's first child has children, since the food is kept under a cup's
            // DragObject child.
            mGuessRight = mChosenCup.transform.GetChild(0).childCount > 0 ? true : false;
            Common.PlaySoundEffect("P004:009");
            // The food moves up to mCupRoot's parent so it stays put while the cup is animated
            // open.
            mFood.transform.parent = mCupRoot.parent;           
            mDog.PlayAnimation("Choose", WrapMode.Once, 0.1f, 0.9f);
            mOpenCupOriginRotation = mChosenCup.transform.rotation;
            mOpenCup.transform.parent.position = mChosenCup.transform.position;
            // The opener is placed on the cup, turned -90 for cup 03 and unturned otherwise, and
            // the cup plays 02_Cup under it; OnChooseCupOpened follows.
            mOpenCup.transform.parent.rotation = mChosenCup.name == "03" ? Quaternion.Euler(0.0f, -90.0f, 0.0f) : Quaternion.identity;
            mOpenCup.transform.localPosition = Vector3.zero;
            mOpenCup.transform.localRotation = Quaternion.identity;
            mChosenCup.transform.parent = mOpenCup.transform;
            mOpenCup.PlayAnimation("02_Cup", WrapMode.Once, 0.1f, 0.9f);
            mOpenCup.OnAnimationCompleted += OnChooseCupOpened;
        }
    }

    /// <summary>
    /// Chains Eat into Lick by swapping its own subscription for OnDogEeatFoodComplete2.
    /// </summary>
    protected void OnDogEeatFoodComplete()
    {
        Common.StopSoundEffect("P004:011");
        mDog.PlayAnimation("Lick", WrapMode.Once, 0.1f, 0.9f);
        mDog.OnAnimationCompleted -= OnDogEeatFoodComplete;
        mDog.OnAnimationCompleted += OnDogEeatFoodComplete2;
    }

    /// <summary>
    /// Moves the dog from state 2 to 3 and resumes walking, so Update takes it back.
    /// </summary>
    protected void OnDogEeatFoodComplete2()
    {
        mDogState++;
        mDogIsMoving = true;
        mDog.OnAnimationCompleted -= OnDogEeatFoodComplete2;
    }

    /// <summary>
    /// One-shot handler that starts the pending procedure node once the dog's current animation
    /// completes.
    /// </summary>
    protected void OnDogRedayForProcedureAnimation()
    {
        mDog.OnAnimationCompleted -= OnDogRedayForProcedureAnimation;
        PlaySpecifiedProcedureAnimation();
    }

    protected void OnDogPlayWait()
    {
        mDog.OnAnimationCompleted -= OnDogPlayWait;
        mDog.PlayAnimation("Play_Wait02", WrapMode.Loop, 0.1f, 0.9f);
    }

    /// <summary>
    /// Plays Play_Wait01 once; OnDogPlayWait then loops Play_Wait02.
    /// </summary>
    protected void OnDogPlayWaitCross()
    {
        mDog.OnAnimationCompleted += OnDogPlayWait;
        mDog.OnAnimationCompleted -= OnDogPlayWaitCross;
        mDog.PlayAnimation("Play_Wait01", WrapMode.Once, 0.1f, 0.9f);
    }

    /// <summary>
    /// Runs when AniEventReceiver reports a procedure animation done. The dog returns under DogRoot
    /// with navigation on, the toy goes back to (0, 5, -3), the camera is restored, and every node
    /// is turned off before the reward.
    /// </summary>
    protected void OnProcedureAnimationFinish()
    {
        mIsFinger = false;

        mDog.transform.parent = mDogRoot.transform;
        mDog.GetComponent<NavMeshAgent>().enabled = true;

        mToy.StopAnimation();
        mToy.transform.parent = mDogRoot.transform.parent;
        mToy.transform.position = new Vector3(0.0f, 5.0f, -3.0f);

        if (mCameraOrignParent != null)
        {
            // temp is the camera controller and temp2 the Camera Node made by ChangeCameraParent.
            // The controller goes back under the node's parent with a zero local pose before the
            // node is destroyed.
            Transform temp = Camera.main.transform.parent;
            Camera.main.transform.parent = mCameraOrignParent;
            GameObject temp2 = temp.parent.gameObject;
            temp.parent = temp.parent.parent;
            temp.localPosition = Vector3.zero;
            temp.localRotation = Quaternion.identity;
            Destroy(temp2);
            mCameraOrignParent = null;
        }

        
        for (int i = 0, count = mProcedureAnimationList.Count; i < count; ++i)
        {
            mProcedureAnimationList[i].SetActive(false);
        }

        // The reward loads before mCurSteps rises; LoadHeartRewards and ShowBottomContainer both
        // count on that order.
        OnShowProgressBar();

        mCurSteps++;
        mDog.PlayAnimation("Shake01", WrapMode.Once, 0.1f, 0.9f);
    }

    /// <summary>
    /// Removes the shared-event handlers so these events stop calling into the destroyed scene.
    /// </summary>
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
        AniEventReceiver.OnFinish -= OnProcedureAnimationFinish;
        AniEventReceiver.OnEffectStop -= OnBubbleEffectStop;
    }

    //// Heart control callback
    protected void OnCompleteToIdle()
    {
        // Each completed animation starts another random one while this handler stays subscribed.
        int rand = UnityEngine.Random.Range(0, 3);
        mDog.PlayAnimation(randomAnimationNames[rand], WrapMode.Once , 0.1f, 0.9f);
    }
    /// <summary>
    /// Handles a player tap on a heart. If it is the last heart under HeartRoot it gets a MonoTag,
    /// so finishing it raises OnAutoCollectHeartComplete. The dog shakes only when not animating,
    /// and the bar starts filling unless a fill is already running.
    /// </summary>
    protected bool OnTouchHeartBegin(DragObject sender)
    {
        Common.PlaySoundEffect("P004:030");
        sender.RemoveEventFocus();
        sender.GetComponent<Collider>().enabled = false;
        ParticleControl.Generate(sender.gameObject, Vector3.zero, "Heart_tap");
        if (GameObject.Find("HeartRoot").transform.childCount == 1)
        {
            sender.gameObject.AddComponent<MonoTag>();
        }
        OnHeartRemove(sender.gameObject);
        if (!mDog.animation.isPlaying)
        {
            mDog.PlayAnimation("Shake01", WrapMode.Once, 0.1f, 0.9f);
        }
        mClickedHeartNum++;
        if (!mProgressBarIsUpdating)
        {
            mProgressBarIsUpdating = true;
            AutoUpdateProgress();
        }
        
        return true;
    }

    /// <summary>
    /// Works like a tap on a heart, without the sound, the event-focus release and the dog's shake.
    /// </summary>
    protected void OnAutoTouchHeart(GameObject sender)
    {
        sender.GetComponent<Collider>().enabled = false;
        ParticleControl.Generate(sender.gameObject, Vector3.zero, "Heart_tap");
        if (GameObject.Find("HeartRoot").transform.childCount == 1)
        {
            sender.gameObject.AddComponent<MonoTag>();
        }

        OnHeartRemove(sender);
        mClickedHeartNum++;

        if (!mProgressBarIsUpdating)
        {
            mProgressBarIsUpdating = true;
            AutoUpdateProgress();
        }
    }

    /// <summary>
    /// Strips the heart's touch, trigger and physics parts and unparents it, which lowers
    /// HeartRoot's child count at once. It then flies in 0.35 s to the point 2.75 units in front of
    /// the main camera that lines up on screen with the progress bar, and shrinks away in 0.25 s.
    /// </summary>
    protected void OnHeartRemove(GameObject go)
    {
        Destroy(go.GetComponent<DragObject>());
        Destroy(go.GetComponent<DelayTrigger>());
        Destroy(go.rigidbody);
        Destroy(go.collider);
        go.transform.parent = null;
        Vector3 target = UICamera.mainCamera.WorldToScreenPoint(mProgressbar.transform.position);
        target.z = 2.75f;
        target = Camera.main.ScreenToWorldPoint(target);
        TweenParms param = new TweenParms();
        param.Prop("position", target);
        param.Prop("localRotation", Vector3.zero);
        param.Prop("localScale", Vector3.one * 0.65f);
        param.Ease(EaseType.Linear);
        param.OnComplete(()=>{
            param = new TweenParms();
            param.Prop("localScale", Vector3.zero);
            param.Ease(EaseType.EaseInOutBack);
            param.OnComplete(()=>{
                if (go.GetComponent<MonoTag>() != null && OnAutoCollectHeartComplete != null)
                {
                    OnAutoCollectHeartComplete();
                }
                Destroy(go);
            });
            HOTween.To(go.transform, 0.25f, param);
            Common.PlaySoundEffect("Common:031");
        });
        HOTween.To(go.transform, 0.35f, param);
    }

    /// <summary>
    /// Runs when the tagged last heart finishes: removes itself, hides the bar after 1 s, and
    /// starts the stored activity.
    /// </summary>
    protected void OnForceCollectHeart()
    {
        OnAutoCollectHeartComplete -= OnForceCollectHeart;
        Invoke("HideProgressBar", 1.0f);
        ProcessChoose(mForceCollectSender);
        mForceCollectSender = "None";
    }

    /// <summary>
    /// Called before mCurSteps is raised, which LoadHeartRewards and ShowBottomContainer depend on.
    /// </summary>
    protected void OnShowProgressBar()
    {
        FadeInProgressBar(true);
        LoadHeartRewards();
        ShowBottomContainer();
    } 

    /// <summary>
    /// The guess is counted before branching, so on the third try OnGuessComplete and the walk back
    /// both see mGuessCount 3.
    /// </summary>
    protected void OnChooseCupOpened()
    {
        mOpenCup.OnAnimationCompleted -= OnChooseCupOpened;
        if (mGuessRight)
        {
            Common.PlaySoundEffect("P004:004");
        }
        else
        {
            Common.PlaySoundEffect("P004:005");
        }
        mGuessCount++;
        if (mGuessRight)
        {
            OnGuessRight();
        }
        else
        {
            OnGuessWrong();
        }
    }

    /// <summary>
    /// Removes the P004BubbleEffect component found under the object AniEventReceiver reports.
    /// </summary>
    protected void OnBubbleEffectStop(GameObject go)
    {
        Destroy(go.GetComponentInChildren<P004BubbleEffect>());
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P004;
    }
}
