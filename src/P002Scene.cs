/*
 * Runs a dog-washing mini game in four stages, each driven by one dragged tool. The comb knocks
 * off branches attached to the dog. The brush builds up foam bubbles. The shower is dragged until
 * the bubble count drops to a tenth of its maximum, while touches draw onto a fogged board. The
 * dryer fades stains on the dog's head and body. SuperAwake builds the scene and attaches
 * branches, blots and stains to dog nodes, and InitGame then builds the stain tweens and brings in
 * the comb. Each stage's completion slides its tool away and tweens the next one in, enabling its
 * collider only when that tween ends, so the tools become usable one after another.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// P002
/// </summary>
public class P002Scene : PMiniGame
{
	//外部可调参数
	[HideInInspector]
	public bool mCanPlayEffect;						//能否播放手指滚动小狗的音效和泡泡掉落的音效
    /// <summary>
    /// Bounds for the random final scale of each spawned bubble; GenerateBubble uses
    /// Random.Range(MinBubbleSize, MaxBubbleSize), so with these defaults a bubble ends up between
    /// 0.5 and 0.8 of its prefab size.
    /// </summary>
    public float MaxBubbleSize = 0.8f;
    public float MinBubbleSize = 0.5f;
    public Vector3 DogRotation = Vector3.zero;
    /// <summary>
    /// Head, body and tail zones are rectangles in NGUI units, measured from the dog's screen
    /// position to the dryer tip. OnBathDryerKeeping tests head, then body, then tail, so where
    /// they overlap the earlier zone wins. For example, (60, 95) lies in both the body and the tail
    /// rectangles and is treated as body.
    /// </summary>
    public Vector2 mDogHeadMin = new Vector2(-140f, 100f);
    public Vector2 mDogHeadMax = new Vector2(35f, 240f);
    public Vector2 mDogBodyMin = new Vector2(-70f, 40f);
    public Vector2 mDogBodyMax = new Vector2(70f, 100f);
    public Vector2 mDogTailMin = new Vector2(50f, 90f);
    public Vector2 mDogTailMax = new Vector2(130f, 150f);
    public Vector3 mJetRoseMinPos = new Vector3(-0.5f, 0.0f, -0.1f);
    public Vector3 mJetRoseMaxPos = new Vector3(0.4f, 0.0f, -0.1f);
    /// <summary>
    /// Bubble target for the brush stage. It also sets the shower stage's end: that stage completes
    /// when mBubbleCount is at most a tenth of this, i.e. 5 or fewer with the default of 50.
    /// </summary>
    public int mBubbleMaxNum = 50;

	//逻辑中所需物品
	protected Transform mBubbleRoot;				//含有所有产生的泡泡
	protected GameObject mDogRoot;					//含有狗
	protected P002Dog mDog;							//狗
	protected GameObject mBathBrush;				//浴刷
	protected GameObject mBathDryer;				//吹风机
	protected DragObject mBathDryerKeeping;			//当前守护的吹风机拖动脚本
	protected GameObject mBathComb;					//梳子
	protected GameObject mJetRose;					//花洒
	protected ParticleSystem mBlowerParticle;		//吹风粒子
	/// <summary>
	/// Branches still to be removed in the comb stage; each branch hit twice decrements it, and the
	/// stage ends when it reaches 0.
	/// </summary>
	protected int mBranchCount = 4;					//需要删掉的树枝数
	/// <summary>
	/// Raised by GenerateBubble for each spawned bubble and lowered by each bubble's P002Bubble
	/// collision event.
	/// </summary>
	protected int mBubbleCount;						//屏幕上的泡泡数
	/// <summary>
	/// Built in Initialize from planePoint's z; OnJetRoseMoving projects touches onto it to place
	/// the shower.
	/// </summary>
	protected Plane mPlane;							//水平面
	protected LBDrawingboard mDrawingboard;			//感应盒子
	protected ParticleSystem mJetRoseParticle;		//花洒中的水柱发出粒子效果
	protected ParticleSystem mWaterParticle;		//落下的水珠
	protected Vector3 mPlanePoint = Vector3.zero;	//水平面中的参考点
	protected Vector3 mJetRoseOriginPos = Vector3.zero;
	protected bool mIsDrawingBoardEnable;			//拉格朗日分块是否能用（评分）
	/// <summary>
	/// True while the dryer is held; Update then skips the drawing board so dryer drags do not
	/// paint.
	/// </summary>
	protected bool mHitJetRose;						//花洒是否正在洗狗时隐藏
	protected GameObject mCurrentItem;				//当前可用的对象
	protected ParticleSystem mFlyBubble;			//清洗毛发时满天飞舞的泡泡
	protected ParticleSystem mBathBubble;			//用手滚动小狗产生的泡泡
	protected Transform mFingerCollider;			//手指的碰撞小球
	public bool mIsFinger;							//是否用手滚动狗狗

    //用于奖励逻辑
	protected bool mBlotTweenerStarted;				//是否因为洗狗动画开始了
    protected List<Tweener> mHeadTweeners = new List<Tweener>();            //狗头部渐变的动画池
    protected List<Tweener> mBodyTweeners = new List<Tweener>();            //狗身体渐变的动画池
    protected List<Transform> mHeadTrans = new List<Transform>();               //只包含在头部的污点Transform
    protected List<Transform> mBodyTrans = new List<Transform>();               //只包含在身体的污点Transform
    /// <summary>
    /// Index into mHeadTweeners or mBodyTweeners of the stain tween currently allowed to play, or
    /// -1 when none is active in that zone.
    /// </summary>
    protected int mHeadTweenerIndex = -1;                   //可以使用的渐变动画对第一级索引
    protected int mBodyTweenerIndex = -1;                   //可以使用的渐变动画对第二级索引
    /// <summary>
    /// Set by a stain tween's completion callback to the index it was playing. The finished tween
    /// is removed from its list only when the next tween is picked for that zone, so indexes stay
    /// valid while the callback runs.
    /// </summary>
    protected int mHeadDeleteIndex = -1;                    //准备被删除的渐变动画对索引
    protected int mBodyDeleteIndex = -1;                    //准备被删除的渐变动画对索引
    protected List<GameObject> mBlotList = new List<GameObject>();  //场景上的污点list
    protected List<GameObject> mStainsList = new List<GameObject>();//场景上的黄斑list
    protected List<Transform> mWaterDropList = new List<Transform>();//用于生成四个水滴的transform
    protected List<Transform> mShakeList = new List<Transform>();               //用于生成两个抖动效果的transform
    protected float mDryingTime;                            //吹风机吹的总时间
    /// <summary>
    /// Each stain tween that finishes adds one; the dryer stage ends once this reaches 5.
    /// </summary>
    protected int mCleanedStains;                   //三个斑点被清理后增加的数
    protected int mShakeCount;                      //抖动次数
    protected Tweener mFogTweener;                      //场景迷雾的动画

    //辅助变量
    [HideInInspector]
    public Vector3 mLastFingerColliderPos = Vector3.zero;
    /// <summary>
    /// Subtracted from the dog's world position before projecting it to the screen, so the comb and
    /// brush angles are measured from this point rather than from the dog's pivot.
    /// </summary>
    protected Vector3 mOffset = new Vector3(0.085f, -0.3f, 0f);
    /// <summary>
    /// Timestamp shared by GenerateBubble, which uses it as a 0.05 s throttle, and PlayShakeEffect,
    /// which uses it as a 1.75 s gap.
    /// </summary>
    protected float mLastTime = -1f;                        //上一次生成泡泡前
	/// <summary>
	/// Reset to false at every stage change so the first touch of the next tool schedules the
	/// character voice once more; the dryer and shower also use it to detect their first touch.
	/// </summary>
	protected bool mVoicePlayed;					//随机声音是否播放
	/// <summary>
	/// Guards the completion checks of the shower and dryer stages so their step sequences run
	/// once; each tool's touch-begin clears it again.
	/// </summary>
	protected bool mStepAutoChecked;				//步骤是否自动完成
	protected bool mCanShowFogEffect = true;		//洗澡迷雾是否已经发生
	protected bool mCanShowStains = true;			//黄斑是否可以显示
	protected bool mCanPlayCleanAudio;				//用拉格朗片清洗的音效
    protected GameObject mSpecialGameObject;
    #region 父类重载

    /// <summary>
    /// 场景被加载是调用
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();

		// Initialize must run first: InitBranchBlotAndStains reads mDogRoot and mDog, which it
		// sets.
		Initialize();
		InitBranchBlotAndStains();
    }

    /// <summary>
    /// 场景被显示时调用
    /// </summary>
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// 在加载核心游戏
    /// </summary>
    protected override void InitGame()
    {
        base.InitGame();

		// InitTweeners reads mStainsList, which InitBranchBlotAndStains fills, so it depends on
		// that having run first; Begin then starts the comb's entry animation.
		InitTweeners();
		Begin();
    }
	#endregion 父类重载

	#region 游戏开始

	/// <summary>
	/// 初始化项目,依据加载顺序此时美术模式均未开始，主界面的项目也未生成
	/// </summary>
	protected void Initialize()
	{
		//美术
		GameObject art = GameObject.Find("Art");
		
		//初始化泡泡层的泡泡粒子
		mBathBubble = WJUtils.FindGameObjectByNameInAllChildren(art, "BubbleSmall_04").GetComponent<ParticleSystem>();

		//感应盒子
		mDrawingboard = WJUtils.FindGameObjectByNameInAllChildren(art, "CleanEffect").GetComponent<LBDrawingboard>();
		// The board starts fully transparent; mFogTweener later raises its alpha to 0.5 as fog,
		// and FadeOutFog returns it to 0.
		mDrawingboard.renderer.material.color = new Color(0.96f, 0.96f, 0.96f, 0f);
		mDrawingboard.SetPaintBrushShader("LBShader/Draw Texture1");
		mDrawingboard.gameObject.SetActive(false);

		//泡泡
		mBubbleRoot = WJUtils.FindGameObjectByNameInAllChildren(art, "BubbleRoot").transform;

		//狗
		mDogRoot = WJUtils.FindGameObjectByNameInAllChildren(art, "DogRoot");
        mDog = mDogRoot.GetComponentInChildren<P002Dog>();
        // Replace provides the dog instance that every later call uses. Its rotation comes from
        // DogRotation, and its collision event drives the blot fade in OnDogHitByWater.
        mDog = P002Dog.Replace(GameManager.Instance.SelectedDogKey, mDogRoot.transform.FindChild("1001").gameObject, true);
        mDog.transform.rotation = Quaternion.Euler(DogRotation);
        mDog.OnCollision += new P002Dog.EventOnCollision(OnDogHitByWater);
        mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);

        //5个水滴喷出节点
        for (int i = 0; i < 5; i++)
        {
            // Each found node is renamed so the next search by the same name returns a different
            // one. Five passes collect five water-drop nodes, which OnJetRoseCheckComplete indexes
            // 0 to 4.
            Transform drop = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, "waterDrop").transform;
			drop.name = "dropNode";
            mWaterDropList.Add(drop);
        }

        //2个抖动节点
        for (int i = 0; i < 2; i++)
        {
            Transform shake = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, "shake").transform;
			shake.name = "shakeNode";
            mShakeList.Add(shake);
        }

		//花洒
		mJetRose = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_JetRose");
		mJetRose.renderer.material.color = new Color32(220, 220, 220, 255);
		// Saved so OnJetRoseCheckComplete can tween the shower back to where it started.
		mJetRoseOriginPos = mJetRose.transform.position;
		DragObject dragJetRose = mJetRose.AddComponent<DragObject>();
		// Each tool's collider stays off until its stage begins and the entry tween completes.
		dragJetRose.GetComponent<Collider>().enabled = false;
		dragJetRose.IsSmoothMove = true;
		dragJetRose.NoTouchEffect = true;
		dragJetRose.OnTouchBegin += new DragObject.EventTouchBegin(OnJetRoseTouchBegin);
		dragJetRose.OnMoving += new DragObject.EventMoving(OnJetRoseMoving);
		dragJetRose.OnTouchEnd += new DragObject.EventTouchEnd(OnJetRoseTouchEnd);

		mJetRoseParticle = WJUtils.FindGameObjectByNameInAllChildren(mJetRose, "Shower_01").GetComponent<ParticleSystem>();
		mWaterParticle = WJUtils.InstantiatePrefab("Particles/Shower/Shower_01", mJetRose, true).GetComponent<ParticleSystem>();
		mWaterParticle.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		mWaterParticle.Stop();
		mJetRoseParticle.Stop();

		mPlanePoint = WJUtils.FindGameObjectByNameInAllChildren(art, "planePoint").transform.position;
		// Unity's Plane(normal, d) holds the points where dot(normal, p) + d = 0, so this plane
		// lies at z = -|planePoint.z|. For example, a planePoint z of -2 gives d = 2 and a plane
		// at z = -2.
		mPlane = new Plane(Vector3.forward, Mathf.Abs(mPlanePoint.z));//射线方向与碰撞面的法向量方向相反才会返回正的距离，所以最好都是负数
		
		//UI
		GameObject ui = GameObject.Find("UI Root");
		//满天飞舞的泡泡
		mFlyBubble = WJUtils.FindGameObjectByNameInAllChildren(ui, "BubbleSmall_02").GetComponent<ParticleSystem>();
		// The flying bubbles stay stopped until GenerateBubble first spawns a bubble.
		mFlyBubble.Stop();

		//手指碰撞腿
		mFingerCollider = WJUtils.FindGameObjectByNameInAllChildren(ui, "fingerCollider").transform;
		
		//梳子
		mBathComb = WJUtils.FindGameObjectByNameInAllChildren(ui, "BathComb");
		DragObject dragBathComb = mBathComb.AddComponent<DragObject>();
		dragBathComb.GetComponent<Collider>().enabled = false;
		dragBathComb.TouchEffectPositionBy = Vector3.zero;
		dragBathComb.TouchEffectRotationBy = new Vector3(10f, -20f, 5f);
		dragBathComb.TouchEffectScaleBy = Vector3.zero;
		dragBathComb.IsSmoothMove = true;
		dragBathComb.OnMoveBegin += new DragObject.EventMoveBegin(OnBathCombMoveBegin);
		dragBathComb.OnMoving += new DragObject.EventMoving(OnBathCombMoving);
		dragBathComb.OnTouchEnd += new DragObject.EventTouchEnd(OnBathCombTouchEnd);
		dragBathComb.OnGoBack += new DragObject.EventGoBack(OnBathCombGoback);

		//浴刷
		mBathBrush = WJUtils.FindGameObjectByNameInAllChildren(ui, "BathBrush");
		DragObject dragBathBrush = mBathBrush.AddComponent<DragObject>();
		dragBathBrush.GetComponent<Collider>().enabled = false;
		dragBathBrush.TouchEffectPositionBy = Vector3.forward * 100f;
		dragBathBrush.TouchEffectRotationBy = Vector3.zero;
		dragBathBrush.TouchEffectScaleBy = Vector3.zero;
		dragBathBrush.IsSmoothMove = true;
		dragBathBrush.OnMoveBegin += new DragObject.EventMoveBegin(OnBathBrushMoveBegin);
		dragBathBrush.OnMoving += new DragObject.EventMoving(OnBathBrushMoving);
		dragBathBrush.OnMoveEnd += new DragObject.EventMoveEnd(OnBathBrushMoveEnd);
		dragBathBrush.OnTouchEnd += new DragObject.EventTouchEnd(OnBathBrushTouchEnd);
		dragBathBrush.OnGoBack += new DragObject.EventGoBack(OnBathBrushGoback);

		//吹风机
		mBathDryer = WJUtils.FindGameObjectByNameInAllChildren(ui, "BathDryer");
		mBlowerParticle = WJUtils.FindGameObjectByNameInAllChildren(mBathDryer, "Blower").GetComponent<ParticleSystem>();
		mBlowerParticle.Stop();
		DragObject dragBathDryer = mBathDryer.AddComponent<DragObject>();
		dragBathDryer.GetComponent<Collider>().enabled = false;
		dragBathDryer.IsSmoothMove = true;
		dragBathDryer.NoTouchEffect = true;
		dragBathDryer.OnTouchBegin += new DragObject.EventTouchBegin(OnBathDryerTouchBegin);
		dragBathDryer.OnMoving += new DragObject.EventMoving(OnBathDryerMoving);
		dragBathDryer.OnTouchEnd += new DragObject.EventTouchEnd(OnBathDryerTouchEnd);
		dragBathDryer.OnGoBack += new DragObject.EventGoBack(OnBathDryerGoback);
	}

    /// <summary>
    /// 初始化动画对
    /// </summary>
    protected void InitTweeners()
    {
        mFogTweener = HOTween.To(mDrawingboard.renderer.material, 5f, "color", new Color(0.96f, 0.96f, 0.96f, 0.5f));
        HOTween.Pause(mFogTweener);

        // Caps the finger-rolled bubble particle system at zero particles.
        mBathBubble.maxParticles = 0;

        Tweener tweener = null;
        TweenParms param = null;
        // Builds one paused tween per stain that fades it to alpha 0.3 over 1.5 s.
        // OnBathDryerKeeping plays and pauses these, so drying time accumulates per stain.
        for (int i = 0, j = mStainsList.Count; i < j; i++)
        {
            if (mStainsList[i].name == "PR_Stains_03")
            {
                // The stain named PR_Stains_03 is kept so OnBathDryerKeeping can test whether its
                // material is still tweening.
                mSpecialGameObject = mStainsList[i];
            }

            // mat is declared inside the loop body, so each completion delegate captures its own
            // stain's material.
            Material mat = mStainsList[i].renderer.material;
            param = new TweenParms();
            param.Prop("color", new Color(1f, 1f, 1f, 0.3f));
            param.OnComplete(delegate()
            {
                // On completion the count rises, the stain fades the rest of the way to
                // transparent, and whichever zone index is active is moved to its delete index,
                // freeing that zone to pick another stain.
                mCleanedStains++;
                HOTween.To(mat, 0.5f, "color", new Color(1f, 1f, 1f, 0f));
                if (mHeadTweenerIndex != -1)
                {
                    mHeadDeleteIndex = mHeadTweenerIndex;
                    mHeadTweenerIndex = -1;
                }
                if (mBodyTweenerIndex != -1)
                {
                    mBodyDeleteIndex = mBodyTweenerIndex;
                    mBodyTweenerIndex = -1;
                }
            });
            tweener = HOTween.To(mat, 1.5f, param);
            HOTween.Pause(tweener);
            // Stains at list positions 0, 1 and 3 go to the head pool and the rest to the body
            // pool, so this depends on the child order of the PR_Stains prefab.
            if (i == 0 || i == 1 || i == 3)     //part of head
            {
                mHeadTweeners.Add(tweener);
                mHeadTrans.Add(mStainsList[i].transform);
            }
            else
            {
                mBodyTweeners.Add(tweener);
                mBodyTrans.Add(mStainsList[i].transform);
            }
        }
    }

    /// <summary>
    /// 初始化树枝，污点，杂质。这个方法在NGUI的项目全部生成完毕后调用
    /// </summary>
    protected void InitBranchBlotAndStains()
    {
        Transform branchRoot = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_Branch", mDogRoot, true).transform;
        GameObject count = null;
        Transform trans = null;
        // Reparenting child 0 removes it from branchRoot, so childCount falls by one each pass and
        // the loop ends once every child is attached. Each child goes to the dog node with its own
        // name and takes that node's position, rotation and scale.
        while (branchRoot.childCount > 0)
        {
            count = branchRoot.GetChild(0).gameObject;
            count.AddComponent<BoxCollider>();
            trans = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, count.name).transform;
            count.transform.parent = trans;
            count.transform.localPosition = Vector3.zero;
            count.transform.localRotation = Quaternion.identity;
            count.transform.localScale = Vector3.one;
        }
        // The emptied prefab root is no longer needed once its children have moved onto the dog.
        Destroy(branchRoot.gameObject);

        Transform blotRoot = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_Blot", mDogRoot, true).transform;
        while (blotRoot.childCount > 0)
        {
            count = blotRoot.GetChild(0).gameObject;
            count.AddComponent<MeshCollider>();

            trans = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, count.name).transform;
            count.transform.parent = trans;
            count.transform.localPosition = Vector3.zero;
            count.transform.localRotation = Quaternion.identity;
            count.transform.localScale = Vector3.one;

            mBlotList.Add(count);
        }
        Destroy(blotRoot.gameObject);

        Transform stainsRoot = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_Stains", mDogRoot, true).transform;
        while (stainsRoot.childCount > 0)
        {
            count = stainsRoot.GetChild(0).gameObject;
            // Stains start invisible; ShowStains fades them in when the shower is first used.
            count.renderer.material.color = new Color(1f, 1f, 1f, 0f);
            count.AddComponent<MeshCollider>();
            trans = WJUtils.FindGameObjectByNameInAllChildren(mDog.gameObject, count.name).transform;
            count.transform.parent = trans;
            count.transform.localPosition = Vector3.zero;
            count.transform.localRotation = Quaternion.identity;
            count.transform.localScale = Vector3.one;

            mStainsList.Add(count);
        }
        Destroy(stainsRoot.gameObject);
    }

    /// <summary>
    /// 显示黄斑，此方法数步骤二的花洒部分调用
    /// </summary>
    protected void ShowStains()
    {
        // Runs once: the flag is cleared on the first call, so later shower touches do not restart
        // the fade-in.
        if (!mCanShowStains)
        {
            return;
        }
        mCanShowStains = false;

        for (int i = 0, j = mStainsList.Count; i < j; i++)
        {
            HOTween.To(mStainsList[i].renderer.material, 3f, "color", Color.white);
        }
    }

	/// <summary>
	/// 开始游戏
	/// </summary>
	protected void Begin()
	{
		Common.PlaySoundEffect("P002:005", 0.2f);

        // The comb waits 0.5 s and then slides in over 0.75 s. Its collider, the dog's bubble
        // collider and the wobble tip are enabled only when that tween completes.
        TweenParms param = new TweenParms();
        param.Delay(0.5f);
        param.Prop("localPosition", new Vector3(400f, 250f, 100f));
        param.Prop("localRotation", Quaternion.Euler(0, 0, 0));
        param.OnComplete(delegate()
        {
            #region 装好梳子,浴刷之后的动画与回调

            mDog.EnableBubbleCollider();
            mBathComb.GetComponent<Collider>().enabled = true;
            mCurrentItem = mBathComb;
            ShowItemTip(true, new Vector3(5f, -10f, 5f));

            param = new TweenParms();

            #endregion END
        });
        HOTween.To(mBathComb.transform, 0.75f, param);
	}

    /// <summary>
    /// 迷雾消失,游戏核心流程结束
    /// </summary>
    protected void FadeOutFog()
    {
        // The fog tween is removed before the fade-out so it cannot resume and fight the new
        // colour tween.
        HOTween.Kill(mFogTweener);

        TweenParms param = new TweenParms();
        param.Prop("color", new Color(1f, 1f, 1f, 0f));
        param.OnComplete(delegate()
        {
            // Once the fog has faded, the board is switched off and Update stops painting.
            mIsDrawingBoardEnable = false;
            mDrawingboard.gameObject.SetActive(false);
        });
        HOTween.To(mDrawingboard.renderer.material, 5f, param);
    }
    #endregion 游戏开始

    #region 游戏的一些通用方法

    /// <summary>
    /// 重置碰撞小球
    /// </summary>
    protected void ResetFingerCollider()
    {
        // Parks the finger collider far below the scene and stops finger effects until the next
        // tap moves it back.
        mFingerCollider.position = Vector3.down * 1000f;
        mCanPlayEffect = false;
    }

    /// <summary>
    /// 停止满天飞舞的泡泡并结束手指滚动狗狗
    /// </summary>
    protected void UnEnableFingerClick()
    {
        mFlyBubble.Stop();
        mIsFinger = false;
    }

	protected void RandomPlayCharacterVoice()
	{
		Common.PlaySoundEffect("P002:004");
	}
    #endregion 游戏的一些通用方法

    /// <summary>
    /// 帧刷新
    /// </summary>
    protected void Update()
    {
        // While the dryer is held, its zone logic runs every frame, not only when the drag moves.
        if (mBathDryerKeeping != null)
        {
            OnBathDryerKeeping();
        }

        //================MARK=======花洒逻辑二选一（滚动小球与清洗狗狗）===========

        //小球滚动狗狗
        Vector3 pos = Vector3.zero;
        // Only a touch in its Began phase moves the collider, so each tap places it once rather
        // than following a drag.
        if (mIsFinger)
        {
            bool isTouch = false;
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                pos = touch.position;
                isTouch = (touch.phase == TouchPhase.Began);
            }
            if (isTouch)
            {
                // The screen point is converted with the UI camera, keeping the collider's own
                // depth and lifting it 0.075 units.
                Vector3 point = UICamera.mainCamera.ScreenToWorldPoint(pos);
                point.z = mFingerCollider.position.z;
                point.y += 0.075f;

                mFingerCollider.position = point;
                mLastFingerColliderPos = point;

                mCanPlayEffect = true;
                // Cancelling first restarts the 0.65 s timer, so the collider stays in place for
                // 0.65 s after the most recent tap.
                CancelInvoke("ResetFingerCollider");
                Invoke("ResetFingerCollider", 0.65f);
            }
        }

        //拉格朗日清洗狗狗
        if (!mIsDrawingBoardEnable || mHitJetRose)
        {
            // The board ignores input until the shower is first touched and while the dryer is
            // held.
            return;
        }

        bool isPressed = false;
        bool isMoved = false;
        bool isReleased = false;
        // Only the first touch is read, so extra fingers do not paint.
        if (Input.touchCount > 0)          //mobile
        {
            Touch touch = Input.touches[0];
            pos = touch.position;
            isPressed = (touch.phase == TouchPhase.Began);
            isMoved = (touch.phase == TouchPhase.Moved);
            isReleased = touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended;
        }

        if (isPressed)
        {
            // The board's collider is on only between press and release.
            EnableDrawingboard(true);
        }

        if (isMoved)
        {
            // Each moved frame paints one point at the touch position onto the board.
            mDrawingboard.DrawPoint(pos, Color.red, Vector2.one * 0.8f);

            // The cleaning sound is enabled only after the shower stage completes, and it restarts
            // only once the previous play has ended.
            if (mCanPlayCleanAudio)
            {
                if (!Common.IsPlaySoundEffect("P002:014"))
                {
                    Common.PlaySoundEffect("P002:014");
                }
            }
        }

        if (isReleased)
        {
            EnableDrawingboard(false);
        }
    }

    /// <summary>
    /// 显示道具提示的旋转
    /// </summary>
    /// <param name="isEnable"></param>
    /// <param name="euler"></param>
    protected void ShowItemTip(bool isEnable, Vector3 euler)
    {
        // Rotates the current tool to euler over 0.35 s, then loops forever, swinging between
        // euler and its negation every 0.7 s. The disable branch kills those loops and settles the
        // rotation at zero.
        if (isEnable)
        {
            TweenParms param = new TweenParms();
            param.Prop("localRotation", Quaternion.Euler(euler));
            param.OnComplete(delegate()
            {
                param = new TweenParms();
                param.Prop("localRotation", Quaternion.Euler(euler * -1));
                param.Loops(-1, LoopType.Yoyo);
                HOTween.To(mCurrentItem.transform, 0.7f, param);
            });
            HOTween.To(mCurrentItem.transform, 0.35f, param);
        }
        else
        {
            HOTween.Kill(mCurrentItem.transform);
            TweenParms param = new TweenParms();
            param.Prop("localRotation", Quaternion.Euler(Vector3.zero));
            HOTween.To(mCurrentItem.transform, 0.35f, param);
        }
    }

    /// <summary>
    /// 显示花洒的提示
    /// </summary>
    /// <param name="isEnable"></param>
    protected void ShowJetRoseTip(bool isEnable)
    {
        if (isEnable)
        {
            // Pulses the shower scale toward 1.075 and back indefinitely; disabling kills that
            // loop and settles at a 1.1 scale.
            TweenParms param = new TweenParms();
            param.Prop("localScale", new Vector3(1.075f, 1.075f, 1.075f));
            param.Loops(-1, LoopType.Yoyo);
            HOTween.To(mJetRose.transform, 0.35f, param);
        }
        else
        {
            HOTween.Kill(mJetRose.transform);
            TweenParms param = new TweenParms();
            param.Prop("localScale", Vector3.one * 1.1f);
            HOTween.To(mJetRose.transform, 0.35f, param);
        }
    }

    /// <summary>
    /// 拉格朗日分块碰撞开始或结束
    /// </summary>
    /// <param name="enable"></param>
    protected void EnableDrawingboard(bool enable)
    {
        mDrawingboard.GetComponent<MeshCollider>().enabled = enable;
    }

    /// <summary>
    /// 产生气泡
    /// </summary>
    protected void GenerateBubble()
    {
        // Skips when the count is above the cap or less than 0.05 s has passed, limiting spawns to
        // about 20 per second.
        if (mBubbleCount > mBubbleMaxNum || Time.time - mLastTime < 0.05f)
        {
            return;
        }
        mLastTime = Time.time;

        RaycastHit hit;
        // Picks one of the brush's first seven children (Random.Range with ints excludes 7) and
        // casts a main-camera ray through that child's screen position.
        bool isHint = Physics.Raycast(Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint((mBathBrush.transform.GetChild(Random.Range(0, 7)).position))), out hit);
        // Only hits on BubbleCollider spawn foam.
        if (isHint && hit.collider.name == "BubbleCollider")
        {
            if (!Common.IsPlaySoundEffect("P002:009"))
            {
                Common.PlaySoundEffect("P002:009", 0.1f);
            }

            mFlyBubble.Play();
            mBubbleCount++;

            // Random.Range(1, 4) yields 1, 2 or 3, selecting one of three foam prefabs.
            GameObject bubble = WJUtils.InstantiatePrefab("Entities/Items/Prefab/PR_Foam_0" + Random.Range(1, 4), mBubbleRoot.gameObject, true);
            bubble.name = "bubble";
            bubble.transform.position = hit.point;
            // The bubble grows from zero to its random size over 0.2 s.
            bubble.transform.localScale = Vector3.zero;
            TweenParms param = new TweenParms();
            param.Prop("localScale", Vector3.one * Random.Range(MinBubbleSize, MaxBubbleSize));
            param.OnComplete(delegate()
            {
                // The collider and P002Bubble are added only after the bubble finishes growing.
                // The box is flattened on y and enlarged 1.45 times.
                BoxCollider collider = bubble.AddComponent<BoxCollider>();
                Vector3 size = collider.size;
                size.y = 0f;
                collider.size = size * 1.45f;

                P002Bubble script = bubble.AddComponent<P002Bubble>();
                // Every bubble whose collision event fires lowers the count the shower stage waits
                // on.
                script.OnCollision += new P002Bubble.EventOnCollision(() =>
                    {
                        mBubbleCount--;
                    });

                param = new TweenParms();
                // After growing, the bubble breathes between its size and 90 to 95 percent of it.
                param.Prop("localScale", bubble.transform.localScale * Random.Range(0.9f, 0.95f));
                param.Loops(-1, LoopType.Yoyo);
                HOTween.To(bubble.transform, 1f, param);
            });
            HOTween.To(bubble.transform, 0.2f, param);
        }
    }

    /// <summary>
    /// 抖动特效
    /// </summary>
    protected void PlayShakeEffect()
    {
        // Plays at most once every 1.75 s, spawning one shake effect at each of the two shake
        // nodes.
        if ((Time.time - mLastTime) > 1.75f)
        {
            if (!Common.IsPlaySoundEffect("P002:015"))
            {
                Common.PlaySoundEffect("P002:015");
            }

            mShakeCount++;
            mLastTime = Time.time;

            //产生抖动特效
            for (int i = 0, j = mShakeList.Count; i < j; i++)
            {
                GameObject go = WJUtils.InstantiatePrefab("Particles/Shake/Shake", mShakeList[i].gameObject, true);
                go.AddComponent<AutoDestructParticleSystem>();
            }

            if (mShakeCount >= 3)
            {
                // After the third shake, mLastTime is pinned to float.MaxValue, so Time.time minus
                // it stays negative and the 1.75 s test never passes again.
                mLastTime = float.MaxValue;
            }
        }
    }
	#region 道具委托

	/// <summary>
	/// Schedules the character voice 2 s after the first drag of this stage; mVoicePlayed blocks
	/// repeats until the stage ends.
	/// </summary>
	protected bool OnBathCombMoveBegin(DragObject sender)
	{
		if (!mVoicePlayed)
		{
			Invoke("RandomPlayCharacterVoice", 2);
			mVoicePlayed = true;
		}
		return false;
	}

	protected bool OnBathCombMoving(DragObject sender, Vector2 delta)
	{
		// Both points are projected to screen pixels, each with its own camera. The vertical gap
		// becomes the x tilt and the horizontal gap becomes the y turn.
		Vector3 dogPos = mDog.transform.position - mOffset;
		Vector3 combPos = sender.transform.position;

		Vector3 offset = Vector3.zero;
		dogPos = Camera.main.WorldToScreenPoint(dogPos);
		combPos = UICamera.mainCamera.WorldToScreenPoint(combPos);
		offset.x = combPos.y - dogPos.y;
		offset.y = dogPos.x - combPos.x;
		//刷头到达最大阈值，实现动态旋转
		if ((offset.x > -20 && offset.x < 50) ||
			(offset.y > -50 && offset.y < 50))
		{
			offset.x = offset.x < -20 ? -20 : offset.x;
			offset.x = offset.x > 50 ? 50 : offset.x;
			offset.y = offset.y < -50 ? -50 : offset.y;
			offset.y = offset.y > 50 ? 50 : offset.y;
			HOTween.Kill(sender.transform);
			HOTween.To(sender.transform, 0.25f, "localRotation", Quaternion.Euler(offset));
			if (!mDog.IsPlaying("Brush_02"))
			{
				mDog.PlayAnimation("Brush_02", 0.1f, 0.9f);
			}
			if (!Common.IsPlaySoundEffect("P002:007"))
			{
				Common.PlaySoundEffect("P002:007", 0.2f);
			}
		}
		else if (offset.x < -80 && offset.y < -60)
		{
			// Reached only when the comb is well below and to the right. The comb then returns to
			// its resting angle, the dog idles and the brushing sound stops.
			HOTween.Kill(sender.transform);
			HOTween.To(sender.transform, 0.25f, "localRotation", Quaternion.Euler(new Vector3(10f, -20f, 5f)));
			if (!mDog.IsPlaying("Idle_02"))
			{
				mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
			}
			if (Common.IsPlaySoundEffect("P002:007"))
			{
				Common.StopSoundEffect("P002:007");
			}
		}

		//碰撞检测
		Ray ray;
		RaycastHit[] hits = null;
		Transform tool = sender.transform;
		string hitName = string.Empty;

		// Casts a ray through each child of the comb and collects every collider it passes, not
		// only the nearest.
		for (int i = 0, j = tool.childCount; i < j; i++)
		{
			ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(tool.GetChild(i).position));
			hits = Physics.RaycastAll(ray);
			for (int k = 0; k < hits.Length; k++)
			{
				hitName = hits[k].transform.name;
				GameObject hitObject = hits[k].transform.gameObject;
				// The first hit renames the branch and disables its collider for the 0.85 s
				// squash. When the squash ends the collider returns, so a branch needs a second
				// hit at least 0.85 s later.
				if (hitName.Contains("PR_Branch"))
				{
					hitObject.name = "waitForDelete";
					hitObject.GetComponent<Collider>().enabled = false;
					TweenParms param = new TweenParms();
					param.Prop("localScale", Vector3.one * Random.Range(0.93f, 0.98f));
					param.OnComplete(delegate()
						{
							hitObject.GetComponent<Collider>().enabled = true;
					});
					HOTween.To(hitObject.transform, 0.85f, param);
				}
				else if (hitName == "waitForDelete")
				{
					// The second hit renames the branch again so neither test matches it. It also
					// adds a Rigidbody, counts the branch as removed and shrinks it away before
					// destroying it.
					hitObject.name = "Deleted";
					hitObject.AddComponent<Rigidbody>();
					mBranchCount--;
					TweenParms param = new TweenParms();
					param.Prop("localScale", Vector3.zero);
					param.OnComplete(delegate()
						{
							Destroy(hitObject);
					});
					HOTween.To(hitObject.transform, 0.75f, param);
					Common.PlaySoundEffect("P002:008", 0.2f);
				}
			}
			hits = null;
		}

		//树枝都被打断了，已经完成第一步（准备进行第二部水的准备）
		if (mBranchCount <= 0)
		{
			// All branches are gone: the comb drops drag focus and its collider, slides out, the
			// step effect plays, and the brush slides in. Its collider and tip are enabled once in
			// place.
			mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;

			mVoicePlayed = false;

			//动画
			TweenParms param = new TweenParms();
			param.Prop("localPosition", new Vector3(-500f, 120f, 100f));
			param.OnComplete(delegate()
				{
					Common.PlaySoundEffect("P002:016", 0.35f);

					#region 小狗进步

					//小狗进步
					GameObject step = WJUtils.InstantiatePrefab("Particles/Step/Step", mDog.gameObject, true);
					step.transform.localPosition = new Vector3(-0.35f, 0.35f, 0.35f);
					step.AddComponent<AutoDestructParticleSystem>();

					param = new TweenParms();
					param.Delay(0.5f);
					param.Prop("localPosition", new Vector3(-800f, 150f, 0f));
					param.Prop("localRotation", Quaternion.Euler(0, 0, 0));
					param.OnComplete(delegate()
						{
							//停止滚动造成的滴水声音，水流声音由于花洒的生成肯定在生成源之后，所以水流声音不必停止

							Common.StopSoundEffect("P002:010");
							Common.PlaySoundEffect("P002:005", 0.2f);
							// Allows up to 45 flying bubbles for the brush stage.
							mFlyBubble.maxParticles = 45;

							#region 装好梳子,浴刷之后的动画与回调

							param = new TweenParms();
							param.Delay(0.5f);
							param.Prop("localPosition", new Vector3(400f, 250f, 100f));
							param.Prop("localRotation", Quaternion.Euler(0, 0, 0));
							param.OnComplete(delegate()
								{
									mBathBrush.GetComponent<Collider>().enabled = true;
									mCurrentItem = mBathBrush;
									ShowItemTip(true, new Vector3(0f, 0f, 25f));
								});

							HOTween.To(mBathBrush.transform, 0.75f, param);

							#endregion END
					});

					#endregion 

					HOTween.To(mBathComb.transform, 0.35f, param);
				});
			
			HOTween.To(mBathComb.transform, 0.75f, param);
			// Returns true only on the frame the stage completes.
			return true;
		}
		else
		{
			return false;
		}
	}

	protected bool OnBathCombTouchEnd(DragObject sender)
	{
		// Releasing the comb sends the dog back to its looping idle.
		mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);

		return false;
	}

	protected bool OnBathCombGoback(DragObject sender)
	{
		// When the comb returns to its place, its wobble tip restarts.
		ShowItemTip(true, new Vector3(5f, -10f, 5f));

		return false;
	}

	protected bool OnBathBrushMoveBegin(DragObject sender)
	{
		if (!mVoicePlayed)
		{
			Invoke("RandomPlayCharacterVoice", 2);
			mVoicePlayed = true;
		}
		// Brushing turns on finger tapping, which Update uses to place the finger collider.
		mIsFinger = true;

		return false;
	}

	protected bool OnBathBrushMoving(DragObject sender, Vector2 delta)
	{
		Vector3 dogPos = mDog.transform.position - mOffset;
		Vector3 brushPos = sender.transform.position;

		Vector3 offset = Vector3.zero;
		dogPos = Camera.main.WorldToScreenPoint(dogPos);
		brushPos = UICamera.mainCamera.WorldToScreenPoint(brushPos);
		// The same projection as the comb, scaled by 0.9. Offsets within either band are clamped
		// to x -30..65 and y -30..60 and used as the brush angle.
		offset.x = (brushPos.y - dogPos.y) * 0.9f;
		offset.y = (dogPos.x - brushPos.x) * 0.9f;

		//刷头到达最大阈值，实现动态旋转
		if ((offset.x > -30f && offset.x < 65f) ||
			(offset.y > -30f && offset.y < 60f))
		{
			offset.x = offset.x < -30 ? -30 : offset.x;
			offset.x = offset.x > 65 ? 65 : offset.x;
			offset.y = offset.y < -30 ? -30 : offset.y;
			offset.y = offset.y > 60 ? 60 : offset.y;
			HOTween.Kill(sender.transform);
			HOTween.To(sender.transform, 0.25f, "localRotation", Quaternion.Euler(offset));
			if (!mDog.IsPlaying("Brush_02"))
			{
				mDog.PlayAnimation("Brush_02", WrapMode.Loop, 0.1f, 0.9f);
			}
		}
		else if (offset.x < -45 || offset.x > 100)
		{
			if (offset.y < -100 || offset.y > 90)
			{
				Quaternion temp = sender.transform.localRotation;
				// Far outside the bands, the rotation is pulled toward zero by the distance beyond
				// the threshold over 40, times 0.8. For example, x = -65 gives 20 / 40 * 0.8 =
				// 0.4. Mathf.Lerp clamps at 1, reached 50 px beyond the threshold.
				temp.x = Mathf.Lerp(temp.x, 0f, (offset.x < -45 ? (-45f - offset.x) : (offset.x - 100f)) / 40f * 0.8f);	//阈值，切修改速度快点-0.8,而不是0
				temp.y = Mathf.Lerp(temp.y, 0f, (offset.y < -100 ? (-100f - offset.y) : (offset.y - 90f)) / 40f * 0.8f);	//阈值，切修改速度快点-0.8,而不是0
				HOTween.Kill(sender.transform);
				HOTween.To(sender.transform, 0.25f, "localRotation", temp);
				if (!mDog.IsPlaying("Idle_02"))
				{
					mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
				}
			}
		}

		//尝试生成泡泡
		GenerateBubble();

		//泡泡累计到一定数量后开启花洒功能
		if (mBubbleCount >= mBubbleMaxNum)
		{
			// The bubble target is reached. The dog's bubble collider is removed and the brush is
			// released and disabled, then slides out. The shower then drops 0.4 units from its
			// current position and becomes draggable.
			mDog.RemoveBubbleCollider();
			mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;

			mVoicePlayed = false;

			//花洒安装的动画
			TweenParms param = new TweenParms();
			param.Prop("localPosition", new Vector3(-500f, 120f, 100f));
			param.OnComplete(delegate()
			{
				Common.PlaySoundEffect("P002:016", 0.35f);
				GameObject step = WJUtils.InstantiatePrefab("Particles/Step/Step", mDog.gameObject, true);
				step.transform.localPosition = new Vector3(-0.35f, 0.35f, 0.35f);
				step.AddComponent<AutoDestructParticleSystem>();

				param = new TweenParms();
				param.Delay(0.35f);
				param.Prop("localPosition", new Vector3(-900f, 150f, 0f));
				param.Prop("localRotation", Quaternion.Euler(0, 0, 0));
				param.OnComplete(delegate()
					{
						Common.PlaySoundEffect("P002:005", 0.2f);
						param = new TweenParms();
						// The trailing true makes the position change relative to the shower's
						// current position.
						param.Prop("position", Vector3.down * 0.4f, true);
						param.OnComplete(delegate()
							{
								mJetRose.GetComponent<Collider>().enabled = true;
								ShowJetRoseTip(true);
							});

						HOTween.To(mJetRose.transform, 0.75f, param);

						// Flying bubbles turn transparent, and finger tapping ends 10 s later
						// through UnEnableFingerClick.
						mFlyBubble.startColor = new Color(1, 1, 1, 0);
						Invoke("UnEnableFingerClick", 10);

						//部分污点被冲掉
						for (int i = 0, j = mBlotList.Count; i < j; i++)
						{
							// Blots fade to half opacity; OnDogHitByWater later fades them out
							// fully.
							HOTween.To(mBlotList[i].renderer.material, 0.25f, "color", new Color(1f, 1f, 1f, 0.5f));
						}
				});
				HOTween.To(mBathBrush.transform, 0.35f, param);
			});

			HOTween.To(mBathBrush.transform, 0.75f, param);
			return true;
		}

		return false;
	}

	/// <summary>
	/// 小球滚动狗狗后不播放洗狗音效
	/// </summary>
	protected bool OnBathBrushMoveEnd(DragObject sender)
	{
		return false;
	}

	protected bool OnBathBrushTouchEnd(DragObject sender)
	{
		mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);

		return false;
	}

	protected bool OnBathBrushGoback(DragObject sender)
	{
		ShowItemTip(true, new Vector3(0f, 0f, 25f));

		return false;
	}

	protected bool OnBathDryerTouchBegin(DragObject sender)
	{
		//第一次开始洗狗的裁决
		if (!mVoicePlayed)
		{
			// The first dryer touch also cancels any shower completion polling that
			// OnJetRoseTouchEnd started.
			OnJetRoseCancelCheck();
			Invoke("RandomPlayCharacterVoice", 2);
			mVoicePlayed = true;
		}

		//洗狗的逻辑
		mHitJetRose = true;
		mBlowerParticle.Play();
		if (!Common.IsPlaySoundEffect("P002:012"))
		{
			Common.PlaySoundEffect("P002:012", 0, true);
		}

		mStepAutoChecked = false;
		// Holding the dryer sets mHitJetRose and mBathDryerKeeping, so each frame Update runs
		// OnBathDryerKeeping and skips the drawing board.
		mBathDryerKeeping = sender;
		return false;
	}

	protected bool OnBathDryerMoving(DragObject sender, Vector2 delta)
	{
		Vector3 tip = UICamera.mainCamera.WorldToScreenPoint(sender.transform.GetChild(0).GetChild(0).position) -
						Camera.main.WorldToScreenPoint(mDog.transform.position);
		// The tip's horizontal offset is clamped to ±175 px and mapped to a yaw from +75 to -75
		// degrees. For example, x = 0 gives 0, x = 175 gives -75 and x = -87.5 gives 37.5.
		Quaternion euler = Quaternion.Euler(0, -1f * (Mathf.Lerp(-75f, 75f, (Mathf.Clamp(tip.x, -175, 175) + 175f) / 350f)), 0);
		HOTween.Kill(sender.transform);
		HOTween.To(sender.transform, 0.25f, "localRotation", euler);

		return false;
	}

	protected void OnBathDryerKeeping()
	{
		Vector3 tip = UICamera.mainCamera.WorldToScreenPoint(mBathDryerKeeping.transform.GetChild(0).GetChild(0).position) -
						Camera.main.WorldToScreenPoint(mDog.transform.position);

		//tip -> ngui
		tip.x = WJUtils.Pixel2Ngui(tip.x);
		tip.y = WJUtils.Pixel2Ngui(tip.y);

		// Converted to NGUI units, the tip offset is tested against the head, then the body, then
		// the tail rectangles.
		if (tip.x > mDogHeadMin.x && tip.x < mDogHeadMax.x &&
			tip.y > mDogHeadMin.y && tip.y < mDogHeadMax.y)
		{
			if (!mDog.IsPlaying("BlowHead") && !mDog.IsPlaying("BlowBady"))
			{
				// Random.Range(0f, 10f) above 7 happens about 30% of the time and plays BlowBady;
				// otherwise BlowHead plays with its sound.
				if (Random.Range(0f, 10f) > 7f)
				{
					mDog.PlayAnimation("BlowBady", WrapMode.Once, 0.1f, 0.9f);
				}
				else
				{
					mDog.PlayAnimation("BlowHead", WrapMode.Once, 0.1f, 0.9f);
					if (!Common.IsPlaySoundEffect("Main:015"))
					{
						Common.PlaySoundEffect("Main:015");
					}
				}
				Common.StopSoundEffect("P002:015");
			}

			// Drying the head pauses every body stain, so only one zone's stain advances at a
			// time.
			mBodyTweenerIndex = -1;
			for (int i = 0; i < mBodyTweeners.Count; i++)
			{
				HOTween.Pause(mBodyTweeners[i]);
			}

			// A new head stain is chosen only when none is active. The finished one is removed
			// first, and the choice is random among those left; an empty pool leaves the index at
			// -1.
			if (mHeadTweenerIndex == -1)
			{
				if (mHeadDeleteIndex != -1)
				{
					mHeadTweeners.RemoveAt(mHeadDeleteIndex);
					mHeadDeleteIndex = -1;
				}

				if (mHeadTweeners.Count > 0)
				{
					mHeadTweenerIndex = Random.Range(0, mHeadTweeners.Count);
					HOTween.Play(mHeadTweeners[mHeadTweenerIndex]);
				}
			}
		}
		else if (tip.x > mDogBodyMin.x && tip.x < mDogBodyMax.x &&
				tip.y > mDogBodyMin.y && tip.y < mDogBodyMax.y)
		{
			// The body zone mirrors the head logic with the pools swapped and the Shake animation.
			if (!mDog.IsPlaying("Shake"))
			{
				mDog.PlayAnimation("Shake", WrapMode.Once, 0.1f, 0.9f);
			}
			if (!Common.IsPlaySoundEffect("P002:015"))
			{
				Common.PlaySoundEffect("P002:015");
			}

			mHeadTweenerIndex = -1;
			for (int i = 0; i < mHeadTweeners.Count; i++)
			{
				HOTween.Pause(mHeadTweeners[i]);
			}

			if (mBodyTweenerIndex == -1)
			{
				if (mBodyDeleteIndex != -1)
				{
					mBodyTweeners.RemoveAt(mBodyDeleteIndex);
					mBodyDeleteIndex = -1;
				}

				if (mBodyTweeners.Count > 0)
				{
					mBodyTweenerIndex = Random.Range(0, mBodyTweeners.Count);
					HOTween.Play(mBodyTweeners[mBodyTweenerIndex]);
				}
			}
		}
		else
		{
			// Outside both zones, head stains pause. Each body tween is started and paused again
			// unless the PR_Stains_03 material is still tweening, so body tweens advance here only
			// while that stain is fading.
			mHeadTweenerIndex = -1;
			if (mBodyDeleteIndex != -1)
			{
				mBodyTweeners.RemoveAt(mBodyDeleteIndex);
				mBodyDeleteIndex = -1;
			}
			for (int i = 0; i < mHeadTweeners.Count; i++)
			{
				HOTween.Pause(mHeadTweeners[i]);
			}
			for (int i = 0; i < mBodyTweeners.Count; i++)
			{
				HOTween.Play(mBodyTweeners[i]);
                if (!HOTween.IsTweening(mSpecialGameObject.renderer.material))
                {
                    HOTween.Pause(mBodyTweeners[i]);
                }
			}
			// In the tail zone, BlowTail plays; elsewhere the dog is set to return to idle after
			// its current animation.
			if (tip.x > mDogTailMin.x && tip.x < mDogTailMax.x &&
				tip.y > mDogTailMin.y && tip.y < mDogTailMax.y)
			{
				mDog.PlayAnimation("BlowTail", WrapMode.Once, 0.1f, 0.9f);
			}
			else
			{
				// Taken off before it is added, so frames spent outside the zones keep one copy.
				mDog.OnAnimationCompleted -= new Entity.AnimationCompleted(OnCompleteCrossToIdle);
				mDog.OnAnimationCompleted += new Entity.AnimationCompleted(OnCompleteCrossToIdle);
			}
			Common.StopSoundEffect("P002:015");
		}

		// Once five stains have finished, the dryer loses drag focus and the end sequence is
		// attempted.
		if (mCleanedStains >= 5)
		{
			mBathDryerKeeping.RemoveEventFocus();
			OnBathDryerCheckComplete();
		}
	}

	protected void OnBathDryerCheckComplete()
	{
		//防止多次执行
		if (mStepAutoChecked)
		{
			// The flag makes repeated calls, from frame checks and from the polling started on
			// release, do nothing after the first success.
			return;
		}

		if (mCleanedStains >= 5)
		{
			// The dryer is disabled and slides off. CompleteGame is scheduled 2.25 s after the
			// exit tween, and the dog's final shake is scheduled 0.5 s before that.
			mBathDryer.GetComponent<Collider>().enabled = false;

			Common.StopSoundEffect("P002:012");
			Common.PlaySoundEffect("P002:end");

			mBlowerParticle.Stop();
			
			mVoicePlayed = false;

			//动画
			TweenParms param = new TweenParms();
			param.Prop("localPosition", new Vector3(-500f, 120f, 100f));
			param.OnComplete(delegate()
			{
				#region 小狗进步

				//小狗进步
				mDog.OnAnimationCompleted += new Entity.AnimationCompleted(OnCompleteCrossToIdle);
				param = new TweenParms();
				param.Delay(0.35f);
				param.Prop("localPosition", new Vector3(-900f, 150f, 0f));
				param.Prop("localRotation", Quaternion.Euler(0, -25f, 0));
				param.OnComplete(delegate()
				{
					Invoke("CompleteGame", 2.25f);
					Invoke("OnDogWaitForComplete", 1.75f);
				});
				#endregion 
				HOTween.To(mBathDryer.transform, 0.35f, param);
			});

			HOTween.To(mBathDryer.transform, 0.75f, param);

			// Set right after the exit tweens are scheduled, before they finish, so later calls
			// return at the guard.
			mStepAutoChecked = true;
		}
	}

	protected void OnBathDryerCancelCheck()
	{
		// Stops the repeating dryer completion check started in OnBathDryerTouchEnd.
		CancelInvoke("OnBathDryerCheckComplete");
	}

	protected bool OnBathDryerTouchEnd(DragObject sender)
	{
		// Clearing these lets Update paint the board again and stop the per-frame zone logic.
		mBathDryerKeeping = null;
		mHitJetRose = false;
		mBlowerParticle.Stop();
		
		mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
		Common.StopSoundEffect("P002:012");

		// Checks for completion every 0.2 s for 3 s after release, so a stain tween that finishes
		// shortly after release can still end the stage.
		InvokeRepeating("OnBathDryerCheckComplete", 0f, 0.2f);
		Invoke("OnBathDryerCancelCheck", 3f);
		return false;
	}

	protected bool OnBathDryerGoback(DragObject sender)
	{
		ShowItemTip(true, new Vector3(0f, -30f, 5f));
		return false;
	}

	protected bool OnJetRoseTouchBegin(DragObject sender)
	{
		//第一次开始洗狗的裁决
		if (!mVoicePlayed)
		{
			// The first shower touch also enables the board so Update can paint.
			Invoke("RandomPlayCharacterVoice", 2);
			mVoicePlayed = true;
			mIsDrawingBoardEnable = true;
			mDrawingboard.gameObject.SetActive(true);
		}

		if (!Common.IsPlaySoundEffect("P002:013"))
		{
			Common.PlaySoundEffect("P002:013", 0, true);
		}

		//shower
		mWaterParticle.Play();
		// Water plays only while the shower is touched; the tip pulse stops so it no longer
		// competes with the drag.
		mJetRoseParticle.Play();
		ShowJetRoseTip(false);

		//显示污点
		ShowStains();

		//迷雾效果
		if (mCanShowFogEffect)
		{
			// The fog tween is started only once; later touches leave it running or finished.
			mCanShowFogEffect = false;
			HOTween.Play(mFogTweener);
		}

		mStepAutoChecked = false;
		return false;
	}

	protected bool OnJetRoseMoving(DragObject sender, Vector2 delta)
	{
		float dis;
		// The touch ray meets mPlane, and the shower follows that point over 0.1 s.
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		mPlane.Raycast(ray, out dis);
		Vector3 nextPoint = ray.GetPoint(dis);
		// Height is clamped to 0.685..1; for example, a hit at y = 0.5 moves the shower to y =
		// 0.685.
		nextPoint.y = nextPoint.y < 0.685f ? 0.685f : nextPoint.y;
		nextPoint.y = nextPoint.y > 1f ? 1f : nextPoint.y;

		HOTween.To(sender.transform, 0.1f, "position", nextPoint);
		if (!mDog.IsPlaying("Brush_02"))
		{
            mDog.PlayAnimation("Brush_02", 0.1f, 0.9f);
		}

		//满足条件手指离开去掉回调
		if (mBubbleCount <= mBubbleMaxNum * 0.1f)
		{
			// When few enough bubbles remain, the shower drops its drag focus.
			sender.RemoveEventFocus();
		}

        OnJetRoseCheckComplete();
		return true;
	}

    protected void OnJetRoseCheckComplete()
    {
        if (mStepAutoChecked)
        {
            return;
        }
        // Ends the stage when at most a tenth of mBubbleMaxNum bubbles remain: the shower is
        // disabled, the clean sound is enabled and the step effect plays.
        if (mBubbleCount <= mBubbleMaxNum * 0.1f)
        {
            mJetRose.GetComponent<Collider>().enabled = false;

            //flags
			mCanPlayCleanAudio = true;
			mVoicePlayed = false;

			Common.StopSoundEffect("P002:013");
			Common.PlaySoundEffect("P002:016", 0.35f);

            //小狗进步
            GameObject step = WJUtils.InstantiatePrefab("Particles/Step/Step", mDog.gameObject, true);
            step.transform.localPosition = new Vector3(-0.35f, 0.35f, 0.35f);
            step.AddComponent<AutoDestructParticleSystem>();

            //平复装置，与拉格朗日分块不同步，会提前完成
            TweenParms param = new TweenParms();
            param.Prop("position", mWaterParticle.transform.position);
            param.OnComplete(delegate()
            {
                param = new TweenParms();
                param.Prop("position", mJetRoseOriginPos);
                param.OnComplete(delegate()
                {
                    if (!Common.IsPlaySoundEffect("P002:015"))
                    {
                        Common.PlaySoundEffect("P002:015");
                    }

                    mDog.PlayAnimation("Shake", 0.1f, 0.9f);
                    // After the shake, OnCompleteCrossToIdle returns the dog to idle and
                    // OnJetRoseStepEnd brings in the dryer; each handler removes itself.
                    mDog.OnAnimationCompleted += new Entity.AnimationCompleted(OnCompleteCrossToIdle);
                    mDog.OnAnimationCompleted += OnJetRoseStepEnd;
                    for (int i = 0; i < 5; i++)
                    {
                        GameObject go = WJUtils.InstantiatePrefab("Particles/WaterDrop/WaterDrop", mWaterDropList[i].gameObject, true);
                        go.AddComponent<AutoDestructParticleSystem>();
                    }
                    // Clearing the flag lets Update paint the board again; the fog fades out 5 s
                    // later.
                    mHitJetRose = false;

                    Invoke("FadeOutFog", 5);
                });

                HOTween.To(mJetRose.transform, 0.35f, param);
            });
            HOTween.To(mWaterParticle.transform, 0.35f, param);
            mWaterParticle.Stop();
            mBathBubble.Stop();
			
			//泡泡消掉，此处所有的泡泡都是场景上的泡泡，并不包含满天飞舞的泡泡
			for (int i = 0; i < mBubbleRoot.childCount; i++)
			{
				// item is declared inside the loop body, so each delegate destroys its own bubble.
				// The loop runs over all children because destruction waits for the 1 s shrink.
				Transform item = mBubbleRoot.GetChild(i);
				param = new TweenParms();
				param.Prop("localScale", Vector3.zero);
				param.OnComplete(delegate()
					{
						Destroy(item.gameObject);
				});
				HOTween.To(item, 1f, param);
			}


            // Set right after the wind-down is scheduled, so polling and later drags stop here.
            mStepAutoChecked = true;
        }
    }

    protected void OnJetRoseCancelCheck()
    {
        CancelInvoke("OnJetRoseCheckComplete");
    }

    protected bool OnJetRoseTouchEnd(DragObject sender)
    {
        mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);

        // Checks every 0.2 s for 5 s after release, so bubbles that go away after release can
        // still complete the stage.
        InvokeRepeating("OnJetRoseCheckComplete",0f, 0.2f);
        Invoke("OnJetRoseCancelCheck", 5f);
        return false;
    }

	#endregion 道具委托

    /// <summary>
    /// 交叉混合到Idle
    /// </summary>
    protected void OnCompleteCrossToIdle()
    {
        mDog.PlayAnimation("Idle_02", WrapMode.Loop, 0.1f, 0.9f);
        // Detaches itself, so the idle blend runs once per subscription.
        mDog.OnAnimationCompleted -= OnCompleteCrossToIdle;
    }

    protected void OnDogHitByWater()
    {
        // The first water hit starts the 5 s blot fade; later hits leave it running.
        if (!mBlotTweenerStarted)
        {
            mBlotTweenerStarted = true;
            //污点被洗掉
            for (int i = 0, j = mBlotList.Count; i < j; i++)
            {
                // Any blot colour tween still running, such as the half fade from the brush stage,
                // is killed before the 5 s fade to transparent begins.
                HOTween.Kill(mBlotList[i].renderer.material);
                HOTween.To(mBlotList[i].renderer.material, 5f, "color", new Color(1f, 1f, 1f, 0f));
            }
        }
    }

    /// <summary>
    /// 小狗等待洗澡完毕前的动画
    /// </summary>
    protected void OnDogWaitForComplete()
    {
        // Final shake before completion, followed by a return to idle.
        mDog.PlayAnimation("Shake", 0.1f, 0.9f);
        mDog.OnAnimationCompleted += new Entity.AnimationCompleted(OnCompleteCrossToIdle);
    }

    /// <summary>
    /// 发现拉格朗日分块洗狗完成，直接移入在“拉格朗日方块检测完成之后”
    /// </summary>
    protected void OnJetRoseStepEnd()
    {
        // Detaches itself so the dryer entry runs only once.
        mDog.OnAnimationCompleted -= OnJetRoseStepEnd;

        Common.PlaySoundEffect("P002:005", 0.2f);
        //动画
        TweenParms param = new TweenParms();
        param.Prop("localPosition", new Vector3(400f, 250f, 100f));
        param.Prop("localRotation", Quaternion.Euler(0, -25f, 0));
        param.OnComplete(delegate()
        {
            #region 装好花洒动画与回调

            // The dryer is enabled and wobbles only after it reaches its place.
            mBathDryer.GetComponent<Collider>().enabled = true;
            mCurrentItem = mBathDryer;
            ShowItemTip(true, new Vector3(0f, -30f, 5f));

            #endregion END
        });
        HOTween.To(mBathDryer.transform, 0.75f, param);
    }
    #region 本游戏的父类方法
    /// <summary>
    /// 返回本游戏Page的编号，用于读取游戏说明
    /// </summary>
    /// <returns></returns>
    protected override PageNumber GetPageNum()
    {
        // Identifies this game's page.
        return PageNumber.P002;
    }
    #endregion 本游戏的父类方法
}
