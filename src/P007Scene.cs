/*
 * Runs a throw-and-fetch mini-game scene. Awake looks up scene objects, spawns the princess and
 * dog models and the item box, and wires the touch handlers. Picking an item from the box puts a
 * copy in the princess's hand. Confirming hides the box, moves the camera, turns both characters,
 * attaches a P007ThrowObj to the held item, enables the drag overlays and spawns a batch of stars.
 * Dragging aims a target on the EmitArea, releasing launches the item, and each star it passes
 * through raises a progress slider. ShowScreenWhite then either resets for another throw or, once
 * 20 stars are collected, plays the ending and invokes CompleteGame.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// State lives in fields set once by Initilize and then changed by tween callbacks, Invoke timers
/// and touch handlers, so most methods assume Initilize has run and that TmpFrisbee holds the
/// current item.
/// </summary>
public class P007Scene : PMiniGame
{
    #region Delegate
    /// <summary>
    /// Parameterless, so subscribers get no data and must read the scene's public members.
    /// </summary>
    public delegate void Event();
    #endregion
    #region Event
    /// <summary>
    /// Raised from OnFrisbeeSelected each time an item in the box is picked, before the held copy
    /// is swapped.
    /// </summary>
    public event Event OnEventTouchBegin;           //点击开始
    /// <summary>
    /// Raised when round setup finishes, from the last rotation callback in MoveCameraToThrowPos or
    /// from the reset branch of ShowScreenWhite.
    /// </summary>
    public event Event OnEventPrepared;             //准备中
    /// <summary>
    /// Raised on an accepted release in OnTouchAreaEnd, 0.5 s before the actual launch.
    /// </summary>
    public event Event OnEventEmitFrisbee;          //扔出月饼
    /// <summary>
    /// Raised in both setup paths: MoveCameraToThrowPos raises it before OnEventPrepared, while
    /// ShowScreenWhite raises it after.
    /// </summary>
    public event Event OnEventDogRotate;            //狗转动
    /// <summary>
    /// Raised from WaitFrisbeeArrive, 0.18 s after the hit.
    /// </summary>
    public event Event OnEventFrisbeeArrived;       //月饼到达
    /// <summary>
    /// Raised at once in OnFrisbeeTriggerEnter, so it always precedes OnEventFrisbeeArrived for the
    /// same throw.
    /// </summary>
    public event Event OnEventFrisbeeHitDog;        //月饼碰到狗
    #endregion
    #region Property
    //  房屋部件
    public GameObject Art;
    /// <summary>
    /// UIRoot, like Art above, is not assigned in this class and must be set before Awake, because
    /// the Init methods search its children by name.
    /// </summary>
    public GameObject UIRoot;
    //公主
    public P007PrincessAI mPrincess { get; set; }
    //狗
    protected P007DogAI mDog;
    //月饼的位置
    public GameObject FrisbeePos { get; set; }
    //公主的位置
    protected GameObject PrincessPos;
    //狗的位置
    protected GameObject DogPos;
    //狗的嘴巴的位置
    public GameObject DogMouthPos { get; set; }
    //当前月饼
    public GameObject TmpFrisbee { get; set; }
    //地面目标位置
    public GameObject GroundPos { get; set; }
    //进度条上的狗图标
    public GameObject DogIcon { get; set; }
    //摄像机投掷位置
    protected GameObject CamThrowPos;
    //开始按钮
    protected GameObject OKBtn;
    /// <summary>
    /// Used only by ShowTipBeginBtn and HideTipBeginBtn.
    /// </summary>
    protected GameObject TipBegin;

    //所有星星可能的位置
    protected List<GameObject> StarPos;
    /// <summary>
    /// StarPos holds the 16 shuffled slots P01 to P016, and StableStarPos holds the four fixed
    /// slots P017 to P020 used in the first round.
    /// </summary>
    protected List<GameObject> StableStarPos;

    //进度条
    protected UISlider mProgressSlider;
    /// <summary>
    /// Slid into view by ShowProgressBarPanel once a round starts.
    /// </summary>
    protected GameObject ProgressPanel;

    /// <summary>
    /// Target value that AddValue moves the slider toward; it grows 0.05 per collected star, so 20
    /// stars bring it to 1.
    /// </summary>
    protected float mFoodValue;

    /// <summary>
    /// Added to the held item by InitThrow and destroyed by WaitFrisbeeArrive, so between a hit and
    /// the next setup it tests as null.
    /// </summary>
    protected P007ThrowObj mTrow;

    //向量线
    protected GameObject Arrow;

    //发射器的位置
    protected GameObject StartPos;
    protected GameObject EndPos;

    //全屏最前端不同的透明触碰区域
    protected DragObject mDragFullScreen01;
    /// <summary>
    /// Three overlays around the emit area; TouchEmitLine projects a hit on overlay 01 downward, on
    /// 02 rightward and on 03 upward onto EmitArea.
    /// </summary>
    protected DragObject mDragFullScreen02;
    protected DragObject mDragFullScreen03;

    //发射区域触摸控制
    protected DragObject mDragEmitArea;
    //月饼拖尾特效
    protected GameObject CurrTrail;
    //月饼特效
    protected ParticleSystem mEffect01;
    /// <summary>
    /// Up to three particle systems of the current item's trail, bound per item type in
    /// GameReadyGo; types that bind fewer leave the other slots untouched, so each slot is
    /// null-checked before Play or Stop.
    /// </summary>
    protected ParticleSystem mEffect02;
    protected ParticleSystem mEffect03;
    //拖尾对象
    protected GameObject mTrail;
    /// <summary>
    /// A single particle system shared by all stars and moved to each collected star.
    /// </summary>
    public ParticleSystem mStarBrake { get; set; }
    //白屏起始位置
    protected GameObject CamStartPos;
    /// <summary>
    /// Full-screen white sprite whose alpha is tweened to hide the camera jump between throws.
    /// </summary>
    protected UISprite mScrenWhite;
    //是否可以发射月饼
    public bool bCanEmit;
    //月饼控制脚本
    protected P007GameBox mP007GameBox;
    //所有月饼的点击次数
    public int mThowCount;
    /// <summary>
    /// mThowCount above counts collected stars (20 ends the game in ShowScreenWhite), while
    /// mEmitCount counts launches and selects the star batch in InitStars.
    /// </summary>
    public int mEmitCount;

    /// <summary>
    /// Filled by InitPos with a shuffle of 0 to 15 and read four entries at a time by InitStars.
    /// </summary>
    public List<int> mStarID = new List<int>();
    /// <summary>
    /// Rebuilt on every CalcStarCountInScene call.
    /// </summary>
    public List<GameObject> CurrStars = new List<GameObject>();

    #endregion
    #region Field
    private GameObject StarRoot;
    //新月饼是否已经出现了
    protected bool bShowOkBtn;
    //月饼行进的位置时间
    public float mThrowTime;
    /// <summary>
    /// mThrowTime above holds the value returned by Launch; mCurrStarCount is reset to 0 in both
    /// round-setup paths.
    /// </summary>
    public int mCurrStarCount;
    /// <summary>
    /// Last aiming point, set while dragging and on release, and passed to Launch in
    /// WaitForThrowFrisbee.
    /// </summary>
    private Vector3 mPos = Vector3.zero;
    #endregion

    #region Method
    /// <summary>
    /// TmpFrisbee is cleared before setup, so the first ShowFrisbee finds nothing to destroy.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        TmpFrisbee = null;
        Initilize();
    }


    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    protected void Initilize()
    {
        // All lookups and subscriptions happen here exactly once from SuperAwake; afterwards the
        // three full-screen overlays and the white sprite are inactive, while EmitArea stays
        // active.
        InitDog();
        InitPrincess();
        InitDesk();
        InitPos();
        InitBtn();
        InitEmitArea();
        InitProgressBarPanel();
        InitEffect();
        InitScreenDrag();
        InitScreenWhite();
    }
    /// <summary>
    /// 初始化用于做渐变动画的白色贴图
    /// </summary>
    protected void InitScreenWhite()
    {
        mScrenWhite =
            WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ScreenWhite").GetComponent<
                UISprite>();
        // Starts hidden; ShowScreenWhite activates it before fading it in.
        mScrenWhite.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化星星破碎特效
    /// </summary>
    protected void InitEffect()
    {
        mStarBrake = WJUtils.FindGameObjectByNameInAllChildren(Art, "StarBrake").GetComponent<ParticleSystem>();
    }
    /// <summary>
    /// 初始化发射区
    /// </summary>
    protected void InitEmitArea()
    {
        StartPos = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "StartPos");
        EndPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "EndPos");
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    protected void InitBtn()
    {
        OKBtn = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "GameIcon");
        // The OK button reacts on touch begin, not on release, and goes straight to GameReadyGo.
        OKBtn.GetComponent<DragObject>().OnTouchBegin += OnClickOKBtn;
        TipBegin = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "TipBegin");
    }

    /// <summary>
    ///   初始化所有物体的位置
    /// </summary>
    protected void InitPos()
    {
        CamThrowPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamThrowPos");
        GroundPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "GroundPos");
        CamStartPos=WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStartPos");

        StarPos = new List<GameObject>();
        StableStarPos = new List<GameObject>();
        StarRoot = WJUtils.FindGameObjectByNameInAllChildren(Art, "StarPos");

        // Names are built as "P0" + i, so i = 1 gives "P01" and i = 16 gives "P016". Each slot is
        // nudged by Random.Range(-20, 20) / 50f per axis. The integer overload returns -20 to 19,
        // so offsets run from -0.4 to 0.38 in x and y and are re-rolled on every load.
        for (int i = 1; i <= 16; i++)
        {
            StarPos.Add(WJUtils.FindGameObjectByNameInAllChildren(StarRoot, "P0" +i));
            StarPos[i-1].transform.localPosition += new Vector3(Random.Range(-20, 20) / 50f, Random.Range(-20, 20) / 50f,0);
        }
        // The fixed slots get the same jitter and fill StableStarPos[0] to [3] from i - 17.
        for (int i = 17; i <= 20; i++)
        {
            StableStarPos.Add(WJUtils.FindGameObjectByNameInAllChildren(StarRoot, "P0" + i));
            StableStarPos[i - 17].transform.localPosition += new Vector3(Random.Range(-20, 20) / 50f, Random.Range(-20, 20) / 50f, 0);
        }
        //随机十六个点
        int[] arr = ArrayRandomNoRepeatElement(16, 16);
        // Drawing 16 of 16 yields a full permutation of 0 to 15. InitPos runs once, so mStarID
        // ends with exactly 16 entries.
        for (int i = 0; i < arr.Length; i++)
        {
            mStarID.Add(arr[i]);
        }

    }

    /// <summary>
    /// Counts fixed slots that hold exactly one child and collects that child by its clone name;
    /// the four shuffled slots are not counted.
    /// </summary>
    protected int CalcStarCountInScene()
    {
        CurrStars.Clear();

        foreach (GameObject pos in StableStarPos)
        {
            if (pos.transform.childCount == 1)
            {
                CurrStars.Add(pos.transform.FindChild("PR_Star(Clone)").gameObject);
            }
        }
        return CurrStars.Count;
    }

    /// <summary>
    /// Spawns one batch per round, chosen by mEmitCount, and waits 0.4 s after each star so they
    /// appear one by one; occupied slots are skipped with no wait. Round 1 (mEmitCount 0) fills the
    /// four fixed slots.
    /// </summary>
    protected System.Collections.IEnumerator InitStars()
    {
        if (mEmitCount == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                if (StableStarPos[i].transform.childCount == 0)
                {
                    GameObject star = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_star", StableStarPos[i],
                        true);
                    InitAStar(star);
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }
        // mEmitCount 1 reads mStarID[4] to [7], and 2 reads mStarID[8] to [11]; entries 0 to 3 are
        // only filled later by the branch that covers every slot.
        if (mEmitCount < 3 && mEmitCount > 0)
        {
            for (int i = 0 + mEmitCount * 4; i < 4 + mEmitCount * 4; i++)
            {
                if (StarPos[mStarID[i]].transform.childCount == 0)
                {
                    GameObject star = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_star", StarPos[mStarID[i]],
                        true);
                    InitAStar(star);
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }
        // From the fourth round on, every empty shuffled slot is filled. 4 fixed plus 16 shuffled
        // slots give the 20 stars that ShowScreenWhite waits for.
        if (mEmitCount >= 3)
        {
            foreach (GameObject pos in StarPos)
            {

                if (pos.transform.childCount == 0)
                {
                    GameObject star = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_star", pos, true);
                    InitAStar(star);
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }
    }

    /// <summary>
    /// The kinematic Rigidbody lets trigger callbacks fire without physics moving the star. The
    /// Entity plays the spawn animation once, and its completion starts the idle motion.
    /// </summary>
    protected void InitAStar(GameObject star)
    {
        star.AddComponent<Rigidbody>().isKinematic = true;
        star.AddComponent<TriggerEvent>().OnEventTriggerEnterOther += OnStarTriggerEnter;
        star.AddComponent<Entity>();
        star.GetComponent<Entity>().PlayAnimation("PR_Star", WrapMode.Once, 0.3f, 0.60f);
        star.GetComponent<Entity>().OnAnimationCompletedWithName += OnAniStarCompleted;
    }

    /// <summary>
    /// Offsets are relative to the star's current state, so a star at scale 1 pulses between 0.9
    /// and 1.2, spins a full turn about y every 3 s, and bobs 0.08 up and back over 2 s. The
    /// completion handler is removed here, so this runs once per star.
    /// </summary>
    protected void OnAniStarCompleted(string name, Entity star, int time)
    {
        star.gameObject.AddComponent<TweenScale>().from = star.gameObject.transform.localScale + new Vector3(-0.1f, -0.1f, -0.1f);
        star.gameObject.GetComponent<TweenScale>().to = star.gameObject.transform.localScale + new Vector3(0.2f, 0.2f, 0.2f);
        star.gameObject.GetComponent<TweenScale>().style = UITweener.Style.PingPong;
        star.GetComponent<Entity>().OnAnimationCompletedWithName -= OnAniStarCompleted;
        star.gameObject.AddComponent<TweenRotation>().from = new Vector3(0, 0, 0);
        star.gameObject.GetComponent<TweenRotation>().to = new Vector3(0, 360, 0);
        star.gameObject.GetComponent<TweenRotation>().style = UITweener.Style.Loop;
        star.GetComponent<TweenRotation>().duration = 3;
        star.gameObject.AddComponent<TweenPosition>().from = star.transform.localPosition;
        star.gameObject.GetComponent<TweenPosition>().to = star.transform.localPosition + new Vector3(0,0.08f,0);
        star.gameObject.GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
        star.gameObject.GetComponent<TweenPosition>().duration = 2;
    }

    /// <summary>
    /// 初始化狗
    /// </summary>
    protected void InitDog()
    {
        // Replace spawns the dog model chosen in GameManager at DogPos; the shadow prefab is
        // parented to it so the two move together.
        DogPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "DogPos");
        mDog = P007DogAI.Replace(Singleton<GameManager>.Instance.SelectedDogKey, DogPos, true);
        WJUtils.InstantiatePrefab("Entities/Items/Prefab/Shadow_Dog", mDog.gameObject, true);
        mDog.P007Scene_ = this;

        // Empty anchor parented to the "Bip01 Head" bone, with a fixed local offset and tilt, so
        // it follows the head during animation.
        DogMouthPos = new GameObject();
        DogMouthPos.name = "DogMouthPos";
        DogMouthPos.transform.parent = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, "Bip01 Head").transform;
        DogMouthPos.transform.localPosition = new Vector3(-0.099f, 0.223f);
        DogMouthPos.transform.localEulerAngles = new Vector3(0, 0, 116);
        DogMouthPos.transform.localScale = Vector3.one;
        // The handler subscribed here has an empty body.
        mDog.OnEventCompleted += OnEventCompleted;
    }
    /// <summary>
    /// 初始化公主
    /// </summary>
    protected void InitPrincess()
    {
        //公主位置
        PrincessPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "PrincessPos");
        // Same pattern as the dog; the P007Scene_ back-reference gives the character script access
        // to this scene.
        mPrincess = P007PrincessAI.Replace(PrincessPos, true);
        mPrincess.P007Scene_ = this;
        //月饼位置
        FrisbeePos = new GameObject();
        FrisbeePos.name = "FrisbeePos";
        // Anchor on the right-hand bone. ShowFrisbee spawns the held item at its origin, and
        // ShowScreenWhite snaps the item back here between throws.
        FrisbeePos.transform.parent = WJUtils.FindGameObjectByNameInAllChildren(mPrincess.gameObject, "Bip001 R Hand").transform;
        FrisbeePos.transform.localPosition = new Vector3(-0.06f, -0.043f, 0);
        FrisbeePos.transform.localEulerAngles = new Vector3(0, 0, 180);
        FrisbeePos.transform.localScale = Vector3.one;
    }

    /// <summary>
    ///初始化月饼盒
    /// </summary>
    protected void InitDesk()
    {
        //生成月饼盒
        mP007GameBox = P007GameBox.Generate();
        // Selecting an item swaps the held copy; the box's completion starts the round the same
        // way the OK button does.
        mP007GameBox.OnItemSelected += OnFrisbeeSelected;
        mP007GameBox.OnItemCompleted += OnFrisbeeCompleted;
    }
    /// <summary>
    /// 初始化进度面板
    /// </summary>
    protected void InitProgressBarPanel()
    {
        ProgressPanel = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "ProgressBarPanel");
        mProgressSlider = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "Slider").GetComponent<UISlider>();
        // Starts at 0; AddValue moves it toward mFoodValue in 0.002 steps.
        mProgressSlider.value = 0;
        DogIcon = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "DogThumb");
    }
    /// <summary>
    /// 初始化全屏拖拽区域和发射区域
    /// </summary>
    protected void InitScreenDrag()
    {
        // The three overlays start inactive and are enabled only while aiming, in
        // MoveCameraToThrowPos and in the reset branch of ShowScreenWhite.
        mDragFullScreen01 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"),
            "FullScreenDrag01").GetComponent<DragObject>();
        mDragFullScreen01.gameObject.SetActive(false);
        mDragFullScreen01.OnMoving += OnTouchAreaMoving;
        mDragFullScreen01.OnTouchBegin += OnTouchAreaBegin;
        mDragFullScreen01.OnTouchEnd += OnTouchAreaEnd;

        mDragFullScreen02 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"),
            "FullScreenDrag02").GetComponent<DragObject>();
        mDragFullScreen02.gameObject.SetActive(false);
        mDragFullScreen02.OnMoving += OnTouchAreaMoving;
        mDragFullScreen02.OnTouchBegin += OnTouchAreaBegin;
        mDragFullScreen02.OnTouchEnd += OnTouchAreaEnd;

        mDragFullScreen03 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"),
            "FullScreenDrag03").GetComponent<DragObject>();
        mDragFullScreen03.gameObject.SetActive(false);
        mDragFullScreen03.OnMoving += OnTouchAreaMoving;
        mDragFullScreen03.OnTouchBegin += OnTouchAreaBegin;
        mDragFullScreen03.OnTouchEnd += OnTouchAreaEnd;

        // EmitArea is not deactivated here, unlike the overlays; all four share the same three
        // handlers.
        mDragEmitArea = WJUtils.FindGameObjectByNameInAllChildren(Art, "EmitArea").GetComponent<DragObject>();
        mDragEmitArea.OnMoving += OnTouchAreaMoving;
        mDragEmitArea.OnTouchBegin += OnTouchAreaBegin;
        mDragEmitArea.OnTouchEnd += OnTouchAreaEnd;
    }
    /// <summary>
    /// 点击第一次发射
    /// </summary>
    /// <param name="sender"></param>
    protected void OnFrisbeeSelected(DragObject sender)
    {
        // The event fires before the held item changes, so subscribers still see the previous
        // TmpFrisbee.
        if (OnEventTouchBegin != null)
        {
            OnEventTouchBegin();
        }

        OnSelectedFrisbee(sender);
        Common.PlaySoundEffect("Common:021");
    }
    /// <summary>
    /// 月饼跑进模型后
    /// </summary>
    /// <param name="sender"></param>
    protected void OnFrisbeeCompleted(DragObject sender)
    {
        // Shares GameReadyGo with the OK button, so either path starts the round.
        GameReadyGo();
    }
    /// <summary>
    /// 显示已经置换好的月饼
    /// </summary>
    /// <param name="sender"></param>
    protected void ShowFrisbee(DragObject sender)
    {
        // The OK button is shown only on the first selection; later selections only swap the held
        // item.
        if (!bShowOkBtn)
        {
            ShowOKBtn();
            bShowOkBtn = true;
        }
        // The previous copy is destroyed, so the hand holds one item at a time.
        if (TmpFrisbee != null)
        {
            Destroy(TmpFrisbee);
        }
        // The prefab path appends the tag, for example Tag 3 gives "PR_Frisbee_03". The object is
        // renamed to the tag digits, which GameReadyGo parses and uses to pick the particle
        // prefab. A name from "1" to "4" also passes the collider name test in OnStarTriggerEnter.
        TmpFrisbee = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_Frisbee_0" + sender.Tag, FrisbeePos, false);
        TmpFrisbee.transform.localEulerAngles = Vector3.zero;
        TmpFrisbee.transform.localPosition = Vector3.zero;
        TmpFrisbee.name = sender.Tag.ToString();
    }
    /// <summary>
    /// 隐藏月饼盒的复制月饼界面的当前月饼
    /// </summary>
    public void HideCurFrisbeeUI()
    {
        // Hiding the box starts the camera move, whose callbacks finish the round setup.
        mP007GameBox.Hide();
        MoveCameraToThrowPos();
    }
    /// <summary>
    /// 点击游戏开始按钮
    /// </summary>
    /// <param name="sender"></param>
    protected bool OnClickOKBtn(DragObject sender)
    {
        // Returns false, as the other DragObject handlers here do.
        GameReadyGo();
        return false;
    }
    /// <summary>
    /// 准备战斗
    /// </summary>
    protected void GameReadyGo()
    {
        // Requires TmpFrisbee to exist and its name to parse as an int. Values 1 to 4 bind
        // effects; any other value binds none, and the launch then plays no particles.
        HideOKBtn();
        HideCurFrisbeeUI();
        // The trail prefab is parented to the held item so it travels with it during the flight.
        CurrTrail = WJUtils.InstantiatePrefab("Particles/Frisbee/Frisbee_0" + TmpFrisbee.name, TmpFrisbee, true);
        // Each branch binds the particle systems of that item type and stops them.
        // WaitForThrowFrisbee starts them at launch, and WaitFrisbeeArrive stops them again.
        switch (int.Parse(TmpFrisbee.name))
        {
            case 1:
                mEffect01 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_01_A_02").GetComponent<ParticleSystem>();
                mEffect02 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_01_B").GetComponent<ParticleSystem>();
                mEffect03 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_01_C").GetComponent<ParticleSystem>();
                mEffect01.Stop();
                mEffect02.Stop();
                mEffect03.Stop();
                break;
            case 2:
                mEffect01 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_02_A_02").GetComponent<ParticleSystem>();
                mEffect02 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_02_B").GetComponent<ParticleSystem>();
                mEffect03 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_02_C").GetComponent<ParticleSystem>();
                mEffect01.Stop();
                mEffect02.Stop();
                mEffect03.Stop();
                break;
            // Types 3 and 4 also carry a child named "GameObject" that is hidden now and shown
            // only during flight.
            case 3:
                mEffect01 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_03_A").GetComponent<ParticleSystem>();
                mTrail = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "GameObject");
                mTrail.SetActive(false);
                mEffect01.Stop();
                break;
            case 4:
                mEffect01 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_04_A_02").GetComponent<ParticleSystem>();
                mEffect02 = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "Frisbee_04_B").GetComponent<ParticleSystem>();
                mTrail = WJUtils.FindGameObjectByNameInAllChildren(CurrTrail, "GameObject");
                mTrail.SetActive(false);
                mEffect01.Stop();
                mEffect02.Stop();
                break;
        }

        ShowProgressBarPanel();
        Common.PlaySoundEffect("P007:003");
    }
    /// <summary>
    /// 显示OK按钮
    /// </summary>
    protected void ShowOKBtn()
    {
        OKBtn.SetActive(true);
        // The button grows from 0.01 to full scale over 0.25 s; the back ease overshoots slightly
        // before settling.
        OKBtn.transform.localScale = Vector3.one * 0.01f;
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one);
        parms.Ease(EaseType.EaseInOutBack);
        HOTween.To(OKBtn.transform, 0.25f, parms);
    }

    /// <summary>
    ///  显示进度面板
    /// </summary>
    protected void ShowProgressBarPanel()
    {
        TweenParms parms = new TweenParms();
        // Absolute local target, so calling this again leaves the panel where it is.
        parms.Prop("localPosition", new Vector3(0, -40, 0));
        parms.Ease(EaseType.EaseInOutBack);
        HOTween.To(ProgressPanel.transform, 0.5f, parms);
    }
    /// <summary>
    /// 隐藏OK按钮
    /// </summary>
    protected void HideOKBtn()
    {
        TweenParms parms = new TweenParms();

        parms.Prop("localScale", Vector3.one * 0.10f);
        parms.Ease(EaseType.EaseInOutBack);
        // Deactivation waits for the shrink tween to finish, so the button is visibly scaled down
        // first.
        parms.OnComplete(delegate { OKBtn.SetActive(false); });
        HOTween.To(OKBtn.transform, 0.25f, parms);
    }
    /// <summary>
    /// 点击月饼
    /// </summary>
    /// <param name="sender"></param>
    protected void OnSelectedFrisbee(DragObject sender)
    {
        // Plays the pick-up motion once, then OnAniSelectedFrisbeeCompleted switches to the
        // looping hold pose and removes itself.
        mPrincess.PlayAnimation("Frisbee_02", WrapMode.Once, 0.3f, 0.60f);
        mPrincess.OnAnimationCompleted += OnAniSelectedFrisbeeCompleted;
        ShowFrisbee(sender);

    }
    /// <summary>
    /// 选择月饼动画播放完成
    /// </summary>
    protected void OnAniSelectedFrisbeeCompleted()
    {
        mPrincess.PlayAnimation("Frisbee_01", WrapMode.Loop, 0.3f, 0.90f);
        mPrincess.OnAnimationCompleted -= OnAniSelectedFrisbeeCompleted;
    }

    #region 线转向动画/发射月饼/方向线需先执行

    /// <summary>
    /// 从当前朝向转向到目标朝向
    /// </summary>
    /// <param name="obj">要旋转的物体</param>
    /// <param name="angle">目标朝向</param>
    /// <param name="call">动画播放结束后的回调</param>
    protected void RotateObject(GameObject obj, float angle, TweenDelegate.TweenCallback call)
    {
        // The target is an absolute world yaw, not an offset, so rotating an object already at
        // angle degrees only holds it there for 0.5 s before the callback.
        TweenParms parms = new TweenParms();
        parms.Prop("rotation", new Vector3(0, angle, 0));
        parms.Ease(EaseType.Linear);
        parms.OnComplete(call);
        HOTween.To(obj.transform, 0.5f, parms);
    }
    //初始化投掷创建位置
    protected void InitThrow()
    {
        // A new throw component is added every round because WaitFrisbeeArrive destroys the old
        // one. InitThrow must run before the overlays are enabled, since the touch handlers call
        // into mTrow.
        mTrow = TmpFrisbee.AddComponent<P007ThrowObj>();
        mTrow.TargetPos = GroundPos.transform.position;
        mTrow.InitTarget();
    }

    /// <summary>
    /// 允许拽动场景在EmitArea内拽动
    /// </summary>
    /// <param name="sender"></param>
    protected bool OnTouchAreaBegin(DragObject sender)
    {
        // A touch start aims the same way a drag does.
        TouchEmitLine();
        return false;
    }
    /// <summary>
    /// 拽动屏幕结束
    /// </summary>
    /// <param name="sender"></param>
    protected bool OnTouchAreaEnd(DragObject sender)
    {
        RaycastHit info;
        Vector3 temp = Vector3.zero;

        // Casts from the release point of the current touch into the scene.
        var ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);

        if (Physics.Raycast(ray, out info))
        {
            temp = info.point;
            // On a hit, mPos takes the raw hit point of the release, replacing the projected point
            // set while dragging.
            mPos = temp;
        }
        // If nothing is hit, the collider is null and the release is ignored; the overlays stay
        // active so the player can aim again.
        if (info.collider)
        {
            // A release on overlay 02 or left of x = 0.5 cancels the throw and hides the marker;
            // the overlays stay active.
            if (info.collider.name == "FullScreenDrag02" || temp.x < 0.5f)
            {
                mTrow.HideTarget();
                return false;
            }
            // All input areas are disabled until the next round setup re-enables them, which
            // blocks a second release during flight.
            mDragFullScreen01.gameObject.SetActive(false);
            mDragFullScreen02.gameObject.SetActive(false);
            mDragFullScreen03.gameObject.SetActive(false);
            mDragEmitArea.gameObject.SetActive(false);

            //发射能力可用时
            if (mTrow)
            {
                // mEmitCount is incremented here, before the next InitStars reads it for the
                // following round.
                mTrow.HideTarget();
                mEmitCount++;
                //发射月饼时
                if (OnEventEmitFrisbee != null)
                {
                    OnEventEmitFrisbee();
                }
                // Leaves 0.5 s between OnEventEmitFrisbee and the actual launch.
                Invoke("WaitForThrowFrisbee", 0.5f);
            }
        }
        return false;
    }

    protected void WaitForThrowFrisbee()
    {
        Common.PlaySoundEffect("P007:007");
        Common.PlaySoundEffect("Common:024");
        // Reparenting takes the item out of the princess's hand, so the animated bone no longer
        // moves it during flight.
        mTrow.transform.parent = Art.transform.parent;
        mThrowTime = mTrow.Launch(null, mTrow.TargetPos, mPos,
            mTrow.VerticalVelocity, 3);
        if (mEffect01) mEffect01.Play();
        if (mEffect02) mEffect02.Play();
        if (mEffect03) mEffect03.Play();
        if (mTrail) mTrail.SetActive(true);

        // The collider, Rigidbody and trigger handler are added only on the first throw; the check
        // keeps repeat throws from stacking handlers.
        if (TmpFrisbee.GetComponent<MeshCollider>() == null)
        {
            TmpFrisbee.AddComponent<MeshCollider>();
            TmpFrisbee.GetComponent<MeshCollider>().convex = true;
            TmpFrisbee.AddComponent<Rigidbody>().isKinematic = true;
            TmpFrisbee.AddComponent<TriggerEvent>().OnEventTriggerEnterOther += OnFrisbeeTriggerEnter;
        }
        // Set on every throw because OnFrisbeeTriggerEnter switches it off after a hit.
        TmpFrisbee.GetComponent<MeshCollider>().isTrigger = true;

        // After 0.38 s the camera follows the item every 0.01 s until a hit or arrival cancels it.
        InvokeRepeating("MoveCameraToDogTargetPos", 0.38f, 0.01f);
    }
    /// <summary>
    /// 当月饼碰到狗的时候
    /// </summary>
    /// <param name="col"></param>
    protected void OnFrisbeeTriggerEnter(GameObject other, Collider col)
    {
        // A collider name starting with "100" counts as a hit on the dog: the dog jumps and
        // arrival follows 0.18 s later.
        if (col.name.StartsWith("100"))
        {
            if (OnEventFrisbeeHitDog != null)
                OnEventFrisbeeHitDog();
            mDog.PlayAnimation("Jump", WrapMode.Once, 0.3f, 0.60f);
            Invoke("WaitFrisbeeArrive", 0.18f);
            // The running camera tween and the repeating follow are both stopped, so the camera
            // halts where the hit happened.
            HOTween.Kill(Camera.main.transform);
            CancelInvoke("MoveCameraToDogTargetPos");
            // Switches the collider named by other back to a solid collider after the hit.
            other.collider.isTrigger = false;
        }
    }
    /// <summary>
    /// 等待月饼到场
    /// </summary>
    protected void WaitFrisbeeArrive()
    {
        // Unity defers Destroy to the end of the frame, so the RemoveTarget call below still
        // reaches the component.
        Destroy(mTrow);
        if (OnEventFrisbeeArrived != null)
        {
            OnEventFrisbeeArrived();
        }
        mTrow.RemoveTarget();
        if (mEffect01) mEffect01.Stop();
        if (mEffect02) mEffect02.Stop();
        if (mEffect03) mEffect03.Stop();
        if (mTrail) mTrail.SetActive(false);
        // Cancelled here as well, which covers the case where the follow was restarted after the
        // hit.
        CancelInvoke("MoveCameraToDogTargetPos");
        Common.StopSoundEffect("P007:007");
    }

    //狗欢庆结束
    protected void OnDogAniEnjoyCompleted()
    {
        // The dog settles into idle, and the scene invokes CompleteGame 0.5 s later.
        mDog.PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.60f);
        Invoke("CompleteGame", 0.5f);
        mDog.OnAnimationCompleted -= OnDogAniEnjoyCompleted;
    }
    /// <summary>
    /// 点击EmitArea区域的拖拽时
    /// 就开始发射月饼
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="delta"></param>
    protected bool OnTouchAreaMoving(DragObject sender, Vector2 delta)
    {
        TouchEmitLine();
        return false;
    }
    /// <summary>
    /// 判定区域后在对应区域内发射月饼
    /// </summary>
    protected void TouchEmitLine()
    {
        //最后运动的目标位置
        RaycastHit info;
        Vector3 temp = Vector3.zero;

        // Runs on both touch begin and drag, so the marker tracks the finger.
        var ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);

        if (Physics.Raycast(ray, out info))
        {
            temp = info.point;
        }
        // A miss leaves temp at zero, whose x of 0 is below 0.5, so the marker is also hidden when
        // nothing is hit.
        if (temp.x < 0.5f)//限定不发射时隐藏
        {
            mTrow.HideTarget();
        }
        if (info.collider == null) return;
        // A direct hit on EmitArea uses the hit point as the target.
        if (info.collider.name == "EmitArea")
        {
            mPos = temp;
            if (mTrow)
            {
                mTrow.ShowTarget();
                mTrow.OnShowTargetSelected(mPos, mTrow.MaxNum);
            }
        }
        // On overlay 01, a ray is cast downward from the hit to find EmitArea below, which clamps
        // the aim to the area's edge.
        if (info.collider.name == "FullScreenDrag01")
        {
            RaycastHit i;
            Vector3 dir = Vector3.down;
            if (Physics.Raycast(temp, dir, out i))
            {
                if (i.collider.name == "EmitArea")
                {
                    Debug.DrawLine(temp, i.point, Color.grey, 1);
                    mPos = i.point;
                    mTrow.ShowTarget();
                    mTrow.OnShowTargetSelected(mPos, mTrow.MaxNum);
                }
            }
        }
        // On overlay 02, the point is projected rightward but the marker stays hidden; a release
        // here is cancelled in OnTouchAreaEnd.
        if (info.collider.name == "FullScreenDrag02")
        {
            RaycastHit i;
            Vector3 dir = Vector3.right;
            if (Physics.Raycast(temp, dir, out i))
            {
                if (i.collider.name == "EmitArea")
                {
                    Debug.DrawLine(temp, i.point, Color.grey, 1);
                    mPos = i.point;
                    mTrow.OnShowTargetSelected(mPos, mTrow.MaxNum);
                    mTrow.HideTarget();
                }
            }
        }
        // On overlay 03, the ray is cast upward, mirroring overlay 01.
        if (info.collider.name == "FullScreenDrag03")
        {
            RaycastHit i;
            Vector3 dir = Vector3.up;
            if (Physics.Raycast(temp, dir, out i))
            {
                if (i.collider.name == "EmitArea")
                {
                    Debug.DrawLine(temp, i.point, Color.grey, 1);
                    mPos = i.point;
                    mTrow.ShowTarget();
                    mTrow.OnShowTargetSelected(mPos, mTrow.MaxNum);
                }
            }
        }
    }

    /// <summary>
    /// 狗的完成事件
    /// </summary>
    protected void OnEventCompleted()
    {
    }



    /// <summary>
    /// 吃星星
    /// </summary>
    /// <param name="col"></param>
    protected void OnStarTriggerEnter(GameObject other, Collider col)
    {
        // Only colliders whose names begin with 1 to 4 collect a star, which matches the tag
        // digits given to the held item in ShowFrisbee.
        if (col.name.StartsWith("1") || col.name.StartsWith("2") || col.name.StartsWith("3") || col.name.StartsWith("4"))
        {
            // The shared burst effect is moved to this star before playing.
            mStarBrake.transform.position = other.transform.position;
            mStarBrake.Play();
            mThowCount++;
            AddFoodProgress();
            // The star is destroyed, so its slot becomes empty and can be refilled by a later
            // InitStars.
            Destroy(other);
            
            Common.PlaySoundEffect("P007:006");
        }
    }

    /// <summary>
    /// 摄像机镜头移动到投掷位置
    /// </summary>
    public void MoveCameraToThrowPos()
    {
        // The camera moves to CamThrowPos over 1 s. The princess then turns to yaw 90, then the
        // dog turns, and only then is the round set up.
        TweenParms parms = new TweenParms();
        parms.Prop("position", CamThrowPos.transform.position);
        parms.Prop("rotation", CamThrowPos.transform.rotation);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(() =>
        {
            mPrincess.PlayAnimation("Walk_01", WrapMode.Loop, 0.3f, 0.9f);
            RotateObject(mPrincess.gameObject, 90, () =>
            {
                mDog.PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
                RotateObject(mDog.gameObject, 90, () =>
                {
                    if (OnEventDogRotate != null)
                    {
                        OnEventDogRotate();
                    }
                    // mTrow must exist before the overlays go live, because their handlers call
                    // it.
                    InitThrow();
                    mDragFullScreen01.gameObject.SetActive(true);
                    mDragFullScreen02.gameObject.SetActive(true);
                    mDragFullScreen03.gameObject.SetActive(true);
                    mDragEmitArea.gameObject.SetActive(true);
                    // Stars are spawned as a coroutine, so input is already enabled while they
                    // appear.
                    StartCoroutine(InitStars());
                    mCurrStarCount = 0;
                    if (OnEventPrepared != null)
                    {
                        OnEventPrepared();
                    }

                });
            });
        });
        HOTween.To(Camera.main.transform, 1f, parms);
    }

    /// <summary>
    /// 摄像机投掷后移动到发射目标
    /// </summary>
    protected void MoveCameraToDogTargetPos()
    {
        // Each tick kills the previous tween and starts a 0.35 s tween toward the item's x plus
        // 2.5, keeping the camera's y and z; restarting every 0.01 s keeps the target current.
        HOTween.Kill(Camera.main.transform);
        TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(TmpFrisbee.transform.position.x + 2.5f, Camera.main.transform.position.y, Camera.main.transform.position.z));
        parms.Ease(EaseType.Linear);
        HOTween.To(Camera.main.transform, 0.35f, parms);
    }
    /// <summary>
    /// 播放白屏 用来遮挡视线
    /// </summary>
    public void ShowScreenWhite()
    {
        // Fades the white sprite in over 0.8 s; the branch below runs only once the screen is
        // fully white.
        mScrenWhite.gameObject.SetActive(true);
        TweenParms parms = new TweenParms();
        parms.Prop("alpha", 1);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(() =>
        {
            // 20 is the total of 4 fixed plus 16 shuffled star slots.
            if (mThowCount >= 20)
            {
                // The camera jumps back to the start view while the screen is white, then the dog
                // barks once the white fades out.
                Camera.main.transform.position = CamStartPos.transform.position;
                CancelInvoke("MoveCameraToThrowPos");
                HideScreenWhite(() =>
                {
                    mDog.PlayAnimation("Bark_01", WrapMode.Once, 0.3f, 0.6f);
                    mDog.OnAnimationCompleted += OnAniBarkCompleted;
                    Common.PlaySoundEffect("Common:024");
                });
            }
            else
            {
                HideScreenWhite(() =>
                {
                });

                // The reset branch puts the item back in the hand and jumps the camera to the
                // throw view immediately, instead of repeating the tweened turn sequence.
                TmpFrisbee.transform.parent = FrisbeePos.transform;
                TmpFrisbee.transform.localPosition = Vector3.zero;
                TmpFrisbee.transform.localEulerAngles = Vector3.zero;
                Camera.main.transform.position = CamThrowPos.transform.position;

                //准备投掷
                if (OnEventPrepared != null)
                {
                    OnEventPrepared();
                }
                //狗转动
                if (OnEventDogRotate != null)
                {
                    OnEventDogRotate();
                }
                InitThrow();
                mDragFullScreen01.gameObject.SetActive(true);
                mDragFullScreen02.gameObject.SetActive(true);
                mDragFullScreen03.gameObject.SetActive(true);
                mDragEmitArea.gameObject.SetActive(true);
                StartCoroutine(InitStars());
                mCurrStarCount = 0;
            }
        });
        HOTween.To(mScrenWhite, 0.8f, parms);
    }
    /// <summary>
    /// 狗叫了
    /// </summary>
    protected void OnAniBarkCompleted()
    {
        // Chains bark into Enjoy, with the princess cheering; Enjoy completion leads on to
        // CompleteGame.
        mDog.OnAnimationCompleted -= OnAniBarkCompleted;
        Common.PlaySoundEffect("P007:end");
        mDog.PlayAnimation("Enjoy", WrapMode.Once, 0.3f, 0.6f);
        mPrincess.PlayAnimation("Cheer", WrapMode.Loop, 0.3f, 0.6f);
        mDog.OnAnimationCompleted += OnDogAniEnjoyCompleted;
    }
    /// <summary>
    /// 隐藏白屏
    /// </summary>
    /// <param name="call"></param>
    public void HideScreenWhite(TweenDelegate.TweenCallback call)
    {
        // call is invoked directly after the fade, so callers must pass a delegate, even an empty
        // one.
        TweenParms parms = new TweenParms();
        parms.Prop("alpha", 0);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(() =>
        {
            mScrenWhite.gameObject.SetActive(false);
            call();
        });
        HOTween.To(mScrenWhite, 0.8f, parms);
    }
    //显示提示开始按钮
    protected void ShowTipBeginBtn()
    {
        // Pops the hint in from 0.01 scale, then adds a wobble between -15 and 15 degrees on z.
        if (TipBegin)
            TipBegin.SetActive(true);
        TipBegin.transform.localScale = Vector3.one * 0.01f;
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one);
        parms.Ease(EaseType.EaseInOutBack);
        parms.OnComplete(() =>
        {
            TweenRotation rotation = TipBegin.AddComponent<TweenRotation>();
            rotation.style = UITweener.Style.PingPong;
            rotation.from = new Vector3(0, 0, -15);
            rotation.to = new Vector3(0, 0, 15);
        });
        HOTween.To(TipBegin.transform, 0.25f, parms);
    }
    //隐藏提示开始按钮
    protected void HideTipBeginBtn()
    {
        if (TipBegin)
        {
            // Running tweens on the hint are killed first, so a pop-in still in progress cannot
            // override the shrink.
            HOTween.Kill(TipBegin.transform);
        }
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one * 0.10f);
        parms.Ease(EaseType.EaseInOutBack);
        parms.OnComplete(() =>
        {
            TipBegin.SetActive(false);
        });
        HOTween.To(TipBegin.transform, 0.25f, parms);
    }

    /// <summary>
    /// 增加值
    /// </summary>
    public void AddFoodProgress()
    {
        // Each star adds 0.05 to the target and starts a repeating AddValue every 0.01 s. At 0.002
        // per tick, one star takes 25 ticks. A second star collected before the slider catches up
        // starts another repeating call; both then add per tick until CancelInvoke stops all of
        // them.
        InvokeRepeating("AddValue", 0, 0.01f);
        mFoodValue += 0.05f;
    }

    protected void AddValue()
    {
        // Stops once the slider reaches the target or 1, whichever comes first.
        if (mProgressSlider.value >= mFoodValue || mProgressSlider.value >= 1)
        {
            CancelInvoke("AddValue");
            return;
        }
        mProgressSlider.value += 0.002f;
    }


    /// <summary>
    /// 不重复随机元素函数
    /// </summary>
    /// <param name="arrayCount">数组元素</param>
    /// <param name="catchCount">随机个数</param>
    /// <returns>数字排序型数组</returns>
    public int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
    {
        //不重复随机
        if (catchCount > arrayCount)
        {
            // Asking for more values than exist returns null rather than an array.
            return null;
        }
        //随机结果
        int[] result = new int[catchCount];

        //数组排序
        int[] array = new int[arrayCount];
        // Starts from the identity sequence 0 to arrayCount - 1.
        for (int i = 0; i < arrayCount; i++)
        {
            array[i] = i;
        }
        //随机范围
        int index = 0;
        int tempnum = arrayCount;
        //交换的数据
        int temp = 0;

        // Partial Fisher-Yates: pick from the first tempnum entries, move the last live entry into
        // the picked slot, then shrink the range. For example, with arrayCount 4 and catchCount 2:
        // [0,1,2,3], index 1 gives 1 and leaves [0,3,2,1]; then index 1 of the first three gives
        // 3.
        for (int i = 0; i < catchCount; i++)
        {
            index = Random.Range(0, tempnum);//获取随机数
            result[i] = array[index];//按照获取到的随机数组。索引放置结果
            if (index != tempnum - 1)
            {
                temp = array[index];
                array[index] = array[tempnum - 1];
                array[tempnum - 1] = temp;
            }
            tempnum--;
        }

        return result;
    }

    #endregion

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P007;
    }
    #endregion
}
