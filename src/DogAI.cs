/*
 * Drives a tappable dog through a named-stage state machine: it idles, wanders between navigation
 * points, runs away, answers a call by running to a point and lying on the screen, or sits locked
 * until bought. SuperAwake works out the lock state, builds the stages and adds the NavMesh agent
 * and carving obstacle. SuperStart adds the selection effect, the tip bubble and the touch
 * handlers, and OnTick advances the stage performer every frame. The stage handlers share the
 * agent, the obstacle, DestPos and animation-completed subscriptions. Taps and a repeating timer
 * show or hide the bubble and raise OnSelected, OnTouchTips and OnBeCalled for the scene.
 */
using UnityEngine;
using TORVILOR;
using Holoville.HOTween;
using System.Collections.Generic;

public class DogAI : Dog
{
    #region Task
    /// <summary>
    /// Local Y the dog is lifted to while locked; OnIdleLockExit puts it back to 0.
    /// </summary>
    const float _offsetY = 0.1f;

    /// <summary>
    /// Backing field; change it only through Selected so the effect and avoidance priority stay in
    /// step.
    /// </summary>
    protected bool mSelected;
    /// <summary>
    /// Recomputed by OnPurchased; the IdleLock stage polls it every frame to unlock.
    /// </summary>
    protected bool mIsLocked;

    protected NavMeshAgent mAgent;
    protected NavMeshObstacle mObstacle;
    protected StagePerformer mStage;

    /// <summary>
    /// Bubble instance made in InitTips; ShowTips activates exactly one named child of it.
    /// </summary>
    protected MainTouchEventDelegate mDialogTips;
    /// <summary>
    /// None means no tip page is up; the call-object bubble leaves this at None and sets
    /// mCallObjShowed instead.
    /// </summary>
    protected PageNumber mCurTip = PageNumber.None;
    protected bool mCallObjShowed;

    /// <summary>
    /// Set by TouchDog and read when LyingOnScreenTouch is entered.
    /// </summary>
    protected string mTouchAni = string.Empty;
    protected GameObject mSelectedFx;

    /// <summary>
    /// Index of the next entry; when it reaches the array length the array is reshuffled and the
    /// index starts again at 0.
    /// </summary>
    int _idleLockAnimationIndex = 0;
    string[] _idleLockAnimations = new string[3]{"Fear", "Lick_Hand", "Cry"};
    GameObject mLockObject;

    /// <summary>
    /// Same walk-then-reshuffle scheme as the lock animations, used by the Idle stage.
    /// </summary>
    int _idleAnimationIndex = 0;
    string[] _idleAnimations = new string[5] { "Special_01", 
                                               "Special_02", 
                                               "SitDown", 
                                               "Bark_01", 
                                               "Scratch" };

    public delegate void EventDogAI(DogAI sender);
    public event EventDogAI OnTouchTips;
    public event EventDogAI OnSelected;
    public event EventDogAI OnBeCalled;

    /// <summary>
    /// The 'new' modifier hides Dog's static factories so calls through DogAI return a DogAI.
    /// </summary>
    public static new DogAI Generate(int key, GameObject parent)
    {
        return Generate(key, parent, Vector3.zero);
    }

    public static new DogAI Generate(int key, GameObject parent, Vector3 offset)
    {
       return Dog.Generate<DogAI>(key, parent, offset);
    }

    public static new DogAI Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true)
    {
        return Dog.Replace<DogAI>(key, replaceTarget, autoDesrotyTarget);
    }
    #endregion

    #region Unity
    /// <summary>
    /// OnPurchased must run before InitStage, because InitStage picks IdleLock or Idle from
    /// IsLocked.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();

        OnPurchased();
        InitStage();
        InitNavAgent();
        InitNavObstacle();
        // Each component is float.MinValue, a point far from anything until a caller sets a real
        // target.
        DestPos = Vector3.one * float.MinValue;

        // Unsubscribed in OnDestroy so the static events drop this dog when it is destroyed.
        Store.OnStorePurchasedCallback += OnPurchased;
        GetFreePanel.OnDogGetFreeCallback += OnPurchased;
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        // InitSelected has to come before anything sets Selected, since the setter toggles
        // mSelectedFx.
        InitSelected();
        InitTips();
        InitTouch();

        // Integer Range gives 8 to 15, used both as first delay and as interval; for example 11
        // fires at 11 s, 22 s, 33 s.
        float delay = UnityEngine.Random.Range(8, 16);
        InvokeRepeating("OnRandomGameTips", delay, delay);
    }

    void OnDestroy()
    {
        Store.OnStorePurchasedCallback -= OnPurchased;
        GetFreePanel.OnDogGetFreeCallback -= OnPurchased;
    }
    #endregion

    #region Property
    public MainScene MainScene_
    {
        get;
        set;
    }

    public StagePerformer Stage
    {
        get {return mStage;}
    }

    /// <summary>
    /// Target for FreeRoam, which resends it every frame so later changes are followed.
    /// </summary>
    public Vector3 DestPos
    {
        get;
        set;
    }

    /// <summary>
    /// Acts only on a real change. Unity treats a lower avoidancePriority as more important, so 60
    /// is swapped in while selected and the template value comes back on deselect.
    /// </summary>
    public bool Selected
    {
        get {return mSelected;}
        set 
        {
            if (value != mSelected)
            {
                mSelected = value;
                if (mSelected)
                {
                    mSelectedFx.SetActive(true);
                    mAgent.avoidancePriority = 60;
                }
                else
                {
                    mSelectedFx.SetActive(false);
                    mAgent.avoidancePriority = Template.AvoidancePriority;
                }
            }
        }
    }

    public bool IsLocked
    {
        get {return mIsLocked;}
    }
    #endregion

    #region function
    public PageNumber QueryCurTips()
    {
        return mCurTip;
    }

    public bool IsCallObjShowed()
    {
        return mCallObjShowed;
    }

    /// <summary>
    /// The bubble child is looked up by the enum's name; only this overload records the page.
    /// </summary>
    public void ShowTips(PageNumber page)
    {
        ShowTips(page.ToString());
        mCurTip = page;
    }

    /// <summary>
    /// Killing the running tween first stops a pending HideTips shrink from finishing over this
    /// show. Every child is switched off so only the named one appears; if no child has that name
    /// the bubble shows empty.
    /// </summary>
    public void ShowTips(string name)
    {
        mDialogTips.collider.enabled = true;
        mDialogTips.gameObject.SetActive(true);

        HOTween.Kill(mDialogTips.transform);
        HOTween.To(mDialogTips.transform, 0.3f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0.0f);

        for (int i = 0; i < mDialogTips.transform.childCount; ++i)
        {
            mDialogTips.transform.GetChild(i).gameObject.SetActive(false);
        }

        GameObject obj = WJUtils.FindGameObjectByName(mDialogTips.gameObject, name);
        if (obj != null)
            obj.SetActive(true);
    }

    /// <summary>
    /// The collider goes off at once so taps during the 0.3 s shrink are ignored; the object is
    /// deactivated only in the tween's OnComplete.
    /// </summary>
    public void HideTips()
    {
        HOTween.Kill(mDialogTips.transform);

        TweenParms param = new TweenParms();
        param.Prop("localScale", Vector3.one * 0.01f);
        param.Ease(EaseType.EaseInBack);
        param.OnComplete(()=>{mDialogTips.gameObject.SetActive(false);});
        HOTween.To(mDialogTips.transform, 0.3f, param);

        mDialogTips.collider.enabled = false;
        mCurTip = PageNumber.None;
        mCallObjShowed = false;
    }

    /// <summary>
    /// Shown only when no tip page is up, and through the string overload so mCurTip stays None.
    /// </summary>
    public void ShowCallObject()
    {
        if (mCurTip == PageNumber.None)
        {
            ShowTips("CallObject");
            mCallObjShowed = true;
        }
    }

    public void HideCallObject()
    {
        if (mCallObjShowed)
            HideTips();
    }

    /// <summary>
    /// Called from outside and, after 3 s of no touch, by OnLyingOnScreenIdleUpdate.
    /// </summary>
    public void TouchDog(string aniName)
    {
        mTouchAni = aniName;
        mStage.SetNextStage("LyingOnScreenTouch");
    }
    #endregion

    #region Protected
    /// <summary>
    /// Added disabled; the moving stages enable it on their first update and their exits disable it
    /// again.
    /// </summary>
    protected void InitNavAgent()
    {
        mAgent = gameObject.AddComponent<NavMeshAgent>();
        mAgent.radius = 0.25f;
        mAgent.speed = 1.0f;
        mAgent.angularSpeed = 360;
        mAgent.acceleration = 100.0f;
        mAgent.stoppingDistance = 0.0f;
        mAgent.avoidancePriority = Template.AvoidancePriority;
        mAgent.enabled = false;
    }

    /// <summary>
    /// Enabled while the dog stands still so other agents route around it; each moving stage turns
    /// it off on enter.
    /// </summary>
    protected void InitNavObstacle()
    {
        mObstacle = gameObject.AddComponent<NavMeshObstacle>();
        mObstacle.radius = 0.25f;
        mObstacle.carvingMoveThreshold = 0.1f;
        mObstacle.carving = true;
    }

    /// <summary>
    /// Each stage gets enter, update and exit callbacks; the first stage depends on the lock state
    /// computed just before.
    /// </summary>
    protected void InitStage()
    {
        mStage = new StagePerformer();
        mStage.Add("Idle", OnIdleEnter, OnIdleUpdate, OnIdleExit);
        mStage.Add("AIRoam", OnAIRoamEnter, OnAIRoamUpdate, OnAIRoamExit);
        mStage.Add("FreeRoam", OnFreeRoamEnter, OnFreeRoamUpdate, OnFreeRoamExit);
        mStage.Add("IdleLock", OnIdleLockEnter, OnIdleLockUpdate, OnIdleLockExit);
        mStage.Add("RunAway", OnRunAwayEnter, OnRunAwayUpdate, OnRunAwayExit);
        mStage.Add("RunAwayIdle", OnRunAwayIdleEnter, OnRunAwayIdleUpdate, OnRunAwayIdleExit);
        mStage.Add("BeCall", OnBeCallEnter, OnBeCallUpdate, OnBeCallExit);
        mStage.Add("LyingOnScreen", OnLyingOnScreenEnter, OnLyingOnScreenUpdate, OnLyingOnScreenExit);
        mStage.Add("LyingOnScreenIdle", OnLyingOnScreenIdleEnter, OnLyingOnScreenIdleUpdate, OnLyingOnScreenIdleExit);
        mStage.Add("LyingOnScreenTouch", OnLyingOnScreenTouchEnter, OnLyingOnScreenTouchUpdate, OnLyingOnScreenTouchExit);
        mStage.Add("LyingOnScreenLeave", OnLyingOnScreenLeaveEnter, OnLyingOnScreenLeaveUpdate, OnLyingOnScreenLeaveExit);

        mStage.SetNextStage(IsLocked ? "IdleLock" : "Idle");
    }

    protected void InitTips()
    {
        GameObject tipsLocation = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "location_tips");
        // The variable now holds the spawned bubble rather than the anchor it was parented to.
        tipsLocation = WJUtils.InstantiatePrefab("Entities/Items/Prefab/DialogBoxTips", tipsLocation, true);
        mDialogTips = tipsLocation.AddComponent<MainTouchEventDelegate>();
        mDialogTips.OnClick += OnClickTips;
        mDialogTips.collider.enabled = false;
        // Starts at zero scale so the first ShowTips tween grows it to full size.
        mDialogTips.transform.localScale = Vector3.zero * 0.01f;
        mDialogTips.gameObject.SetActive(false);

        mDialogTips.gameObject.AddComponent<BillBoard>();
    }

    protected void InitTouch()
    {
        MainTouchEventDelegate mainTouch = gameObject.AddComponent<MainTouchEventDelegate>();
        mainTouch.OnClick += OnClickSelf;
        mainTouch.OnDoubleClick += OnDoubleClickSelf;
    }

    protected void InitSelected()
    {
        GameObject selectedLocation = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "location_select");
        mSelectedFx = WJUtils.InstantiatePrefab("Particles/SelectDog/SelectDog", selectedLocation, true);
        mSelectedFx.transform.localPosition = new Vector3(0, 0.001f, 0);
        mSelectedFx.SetActive(false);
    }

    /// <summary>
    /// The point's height is flattened to the dog's own Y. Under 2 units it walks: a point 1.5 away
    /// gives speed 0.5 with Run, one 3 away gives 1.0 with Rush. Callers enable the agent before
    /// calling this.
    /// </summary>
    protected void AgentGotoDestion(int index)
    {
        Vector3 pos = MainScene_.NavPoints.Points[index].Pos;
        pos.y = transform.position.y;

        float distance = (transform.position - pos).magnitude;
        if (distance < 2.0f)
        {
            mAgent.speed = 0.5f;
            PlayAnimation("Run", WrapMode.Loop, 0.3f, 0.9f);
        }
        else
        {
            mAgent.speed = 1.0f;
            PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        }

        mAgent.SetDestination(pos);
    }

    /// <summary>
    /// Shuffles in place by drawing a random remaining entry for each slot, so every entry appears
    /// once; with three names the draws come from 3, then 2, then 1 left.
    /// </summary>
    protected void RndStrs(ref string[] _strs)
    {
        List<string> rndContainer = new List<string>();
        for (int i = 0; i < _strs.Length; ++i)
        {
            rndContainer.Add(_strs[i]);
        }

        for (int i = 0; i < _strs.Length; ++i)
        {
            int index = UnityEngine.Random.Range(0, rndContainer.Count);
            _strs[i] = rndContainer[index];
            rndContainer.RemoveAt(index);
        }
    }

    protected override void OnTick()
    {
        base.OnTick();
        // The stage performer is driven only from here, by frame time.
        mStage.Update(Time.deltaTime);
    }
    #endregion


    /// <summary>
    /// Locked only if the template is flagged, dogs are not bought and this key was not given free;
    /// also rerun from the store and get-free callbacks.
    /// </summary>
    protected void OnPurchased()
    {
        mIsLocked = (Template.IsLock && !Common.IsDogsPurchased() && !GetFreePanel.IsGetfreeDog(Template.key));
    }

    /// <summary>
    /// Tapping the bubble of an unselected dog selects it; once selected, the same tap is forwarded
    /// as OnTouchTips.
    /// </summary>
    protected void OnClickTips()
    {
        if (Selected)
        {
            if (OnTouchTips != null)
                OnTouchTips(this);
        }
        else if (OnSelected != null)
        {
                OnSelected(this);
        }
    }

    protected void OnClickSelf()
    {
        if (!Selected && OnSelected != null)
            OnSelected(this);
    }

    /// <summary>
    /// Double taps matter only on the selected dog.
    /// </summary>
    protected void OnDoubleClickSelf()
    {
        if (Selected && OnTouchTips != null)
            OnTouchTips(this);
    }

    /// <summary>
    /// Alternates on each timer tick: with no page up it shows a random game page if the shared
    /// count is below the maximum and counts it; with a page up it hides it and uncounts it.
    /// Selected dogs are skipped.
    /// </summary>
    protected void OnRandomGameTips()
    {
        if (!Selected)
        {
            if (mCurTip == PageNumber.None)
            {// 随机产生页
                if (GameManager.Instance.CurrentTipsCount < GameManager.Instance.MaxTipsCount)
                {
                    ShowTips(GameManager.Instance.RandomGame(Key));
                    GameManager.Instance.CurrentTipsCount++;
                }
            }
            else
            {
                HideTips();
                GameManager.Instance.CurrentTipsCount--;
            }
        }
    }

    /// <summary>
    /// Avoidance priority 1 is the most important value, so moving dogs steer around the locked
    /// one; the shadow is enlarged and lowered while the body is lifted.
    /// </summary>
    protected void OnIdleLockEnter(Stage stage)
    {
        RndStrs(ref _idleLockAnimations);
        _idleLockAnimationIndex = 0;
        PlayAnimation("Fall02", WrapMode.Loop, _offsetY, 0.9f);
        OnAnimationCompletedWithName += OnIdleLockAniCompleted;
        mAgent.avoidancePriority = 1;

        mLockObject = WJUtils.InstantiatePrefab("Entities/Items/Prefab/Dog_Lock", gameObject, true);
        GameObject shadow = WJUtils.FindGameObjectByName(gameObject, "Shadow_Dog");
        shadow.transform.localScale = Vector3.one * 1.6f;

        SetGameObjectY(shadow, -0.1f);
        SetGameObjectY(gameObject, _offsetY);
        SetGameObjectY(mLockObject, -0.1f);
    }

    protected void SetGameObjectY(GameObject go, float y)
    {
        Vector3 pos = go.transform.localPosition;
        pos.y = y;
        go.transform.localPosition = pos;
    }

    /// <summary>
    /// After Fall02 has looped more than a fresh draw of 3 to 5 times, the next shuffled lock
    /// animation plays; for example 4 loops against a draw of 3 switches. Any other animation
    /// finishing returns to Fall02.
    /// </summary>
    protected void OnIdleLockAniCompleted(string name, Entity sender, int loopTimes)
    {
        if (name == "Fall02")
        {
            if (loopTimes > UnityEngine.Random.Range(3, 6))
            {
                if (_idleLockAnimationIndex == _idleLockAnimations.Length)
                {
                    _idleLockAnimationIndex = 0;
                    RndStrs(ref _idleLockAnimations);
                }

                PlayAnimation(_idleLockAnimations[_idleLockAnimationIndex++], WrapMode.Loop, 0.3f, 0.9f); 
            }
        }
        else
        {
            PlayAnimation("Fall02", WrapMode.Loop, 0.3f, 0.9f); 
        }
    }

    protected void OnIdleLockUpdate(Stage stage)
    {
        if (IsLocked == false)
            Stage.SetNextStage("Idle");
    }

    /// <summary>
    /// Reverses the enter step by step: unsubscribes, restores priority, removes the lock model,
    /// resets shadow scale and both heights, with a sound played only if it is not already playing.
    /// </summary>
    protected void OnIdleLockExit(Stage stage)
    {
        OnAnimationCompletedWithName -= OnIdleLockAniCompleted;
        mAgent.avoidancePriority = Template.AvoidancePriority;

        if (!Common.IsPlaySoundEffect("Common:027"))
            Common.PlaySoundEffect("Common:027");

        WJUtils.InstantiatePrefab("Particles/Lock/Lock", gameObject, true);
        GameObject.Destroy(mLockObject);
        mLockObject = null;

        GameObject shadow = WJUtils.FindGameObjectByName(gameObject, "Shadow_Dog");
        shadow.transform.localScale = Vector3.one;
        SetGameObjectY(shadow, 0);
        SetGameObjectY(gameObject, 0);
    }

    /// <summary>
    /// Each entry reshuffles and starts on the first special animation; Bark_01 alone gets a sound.
    /// </summary>
    protected void OnIdleEnter(Stage stage)
    {
        _idleAnimationIndex = 0;
        RndStrs(ref _idleAnimations);

        string aniName = _idleAnimations[_idleAnimationIndex++];
        if (aniName == "Bark_01")
            Common.PlaySoundEffect("Common:026");
        PlayAnimation(aniName, WrapMode.Loop, 0.3f, 0.9f);

        OnAnimationCompletedWithName += OnIdleAniCompleted;
    }

    /// <summary>
    /// Any special animation finishing goes back to Idle_01. Once Idle_01 has looped more than a
    /// draw of 0 to 2 times, an unselected dog not overlapping a moving selected dog starts AIRoam
    /// with 2 chances in 3; otherwise the next special plays. A selected dog never roams on its
    /// own.
    /// </summary>
    protected void OnIdleAniCompleted(string name, Entity sender, int loopTimes)
    {
        if (name == "Idle_01")
        {
            if (loopTimes > UnityEngine.Random.Range(0, 3))
            {
                bool intersect = false;
                if (Selected)
                {
                    intersect = true;
                }
                else if (MainScene_.SelectDog != null &&
                        MainScene_.SelectDog.Stage.GetCurStage() != "Idle")
                {
                    Bounds curDogBounds = MainScene_.SelectDog.collider.bounds;
                    intersect = curDogBounds.Intersects(collider.bounds);
                }

                if (!intersect && UnityEngine.Random.Range(0, 3) < 2)
                {
                    Stage.SetNextStage("AIRoam");
                    return;
                }

                if (_idleAnimationIndex == _idleAnimations.Length)
                {
                    _idleAnimationIndex = 0;
                    RndStrs(ref _idleAnimations);
                }

                string aniName = _idleAnimations[_idleAnimationIndex++];
                if (aniName == "Bark_01")
                    Common.PlaySoundEffect("Common:026");

                PlayAnimation(aniName, WrapMode.Loop, 0.3f, 0.9f); 
            }
        }
        else
        {
            PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f); 
        }
    }

    protected void OnIdleUpdate(Stage stage){}

    protected void OnIdleExit(Stage stage)
    {
        OnAnimationCompletedWithName -= OnIdleAniCompleted;
    }

    #region Dog Free Roam
    /// <summary>
    /// The carving obstacle is off while the agent moves the dog; the exit turns it back on.
    /// </summary>
    protected void OnAIRoamEnter(Stage stage)
    {
        mObstacle.enabled = false;
    }

    /// <summary>
    /// LoopTimes 1 is the first update, when a random point from group 6 is picked. Later it stops
    /// on no path, under 0.03 left or overlap with a moving selected dog, but only after 0.3 s so
    /// the frames before a path exists do not end the stage.
    /// </summary>
    protected void OnAIRoamUpdate(Stage stage)
    {
        if (stage.LoopTimes == 1)
        {
            int index = MainScene_.NavPoints.RandomQuery(6u);
            mAgent.enabled = true;
            AgentGotoDestion(index);
        }
        else
        {
            bool intersect = false;
            if (MainScene_.SelectDog != null &&
               MainScene_.SelectDog.Stage.GetCurStage() != "Idle")
            {
                 Bounds curDogBounds = MainScene_.SelectDog.collider.bounds;
                 intersect = curDogBounds.Intersects(collider.bounds);
             }

            if (!mAgent.hasPath || mAgent.remainingDistance < 0.03f || intersect)
                if (stage.TickTime > 0.3f)
                {
                    mAgent.Stop(true);
                    mStage.SetNextStage("Idle");
                }
        }
    }

    protected void OnAIRoamExit(Stage stage)
    {
        mAgent.enabled = false;
        mObstacle.enabled = true;
    }

    protected void OnFreeRoamEnter(Stage stage)
    {
        mObstacle.enabled = false;
    }

    /// <summary>
    /// Speed drops to 0.4 under 0.4 left and goes back to 1.0 over 0.6; between them, say at 0.5,
    /// it keeps its current value. Run or Rush and the looping sound follow measured velocity with
    /// a similar 0.5 to 0.7 gap.
    /// </summary>
    protected void OnFreeRoamUpdate(Stage stage)
    {
        if (stage.LoopTimes == 1)
        {
            mAgent.enabled = true;
            mAgent.SetDestination(DestPos);

            mAgent.speed = 1.0f;
            PlayAnimation("Run", WrapMode.Loop, 0.15f, 0.9f);
        }
        else
        {
            mAgent.SetDestination(DestPos);
            if (!mAgent.hasPath || mAgent.remainingDistance < 0.03f)
            {
                if (stage.TickTime > 0.3f)
                {
                    mAgent.Stop(true);
                    mStage.SetNextStage("Idle");
                    return;
                }
            }

            if (mAgent.remainingDistance < 0.4f)
                mAgent.speed = 0.4f;
            else if (mAgent.remainingDistance > 0.6f)
                mAgent.speed = 1.0f;

            float speed = mAgent.velocity.magnitude;
            if (speed < 0.5f)
            {
                if (!IsPlaying("Run"))
                {
                    PlayAnimation("Run", WrapMode.Loop, 0.15f, 0.9f);
                    Common.StopSoundEffect("Common:011");
                }
            }
            else if (speed > 0.7f && !IsPlaying("Rush"))
            {
                PlayAnimation("Rush", WrapMode.Loop, 0.15f, 0.9f);
                Common.PlaySoundEffect("Common:011");
            }
        }
    }

    protected void OnFreeRoamExit(Stage stage)
    {
        mAgent.enabled = false;
        mObstacle.enabled = true;

        Common.StopSoundEffect("Common:011");
    }

    #endregion

    #region Dog RunAway
    /// <summary>
    /// Like AIRoam but with group 4 and no overlap check; arrival moves to RunAwayIdle.
    /// </summary>
    protected void OnRunAwayEnter(Stage stage)
    {
        mObstacle.enabled = false;
    }

    protected void OnRunAwayUpdate(Stage stage)
    {
        if (stage.LoopTimes == 1)
        {
            int index = MainScene_.NavPoints.RandomQuery(4u);
            mAgent.enabled = true;
            AgentGotoDestion(index);
        }
        else
        {
            if (!mAgent.hasPath || mAgent.remainingDistance < 0.03f)
            {
                if (stage.TickTime > 0.3f)
                {
                    Stage.SetNextStage("RunAwayIdle");
                }
            }
        }
    }

    protected void OnRunAwayExit(Stage stage)
    {
        mObstacle.enabled = true;
        mAgent.enabled = false;
    }

    /// <summary>
    /// Nothing in this stage changes stage, so leaving it is up to other callers of SetNextStage.
    /// </summary>
    protected void OnRunAwayIdleEnter(Stage stage)
    {
        PlayAnimation("Idle_01", WrapMode.Loop, _offsetY, 0.9f);
    }

    protected void OnRunAwayIdleUpdate(Stage stage)
    {
    }

    protected void OnRunAwayIdleExit(Stage stage)
    {

    }
    #endregion

    #region Dog Repond Call
    protected void OnBeCallEnter(Stage stage)
    {
        mObstacle.enabled = false;
    }

    /// <summary>
    /// The first update sends the dog rushing to the picked point with avoidance priority 10.
    /// Later, with no path it sits until TickTime reaches 1, then stops, lies on the screen and
    /// raises OnBeCalled. Near the end, under 0.5 left, it slows to 0.4 and walks.
    /// </summary>
    protected void OnBeCallUpdate(Stage stage)
    {
        if (stage.LoopTimes == 1)
        {
            int index = MainScene_.NavPoints.RandomQuery((uint)1);//1是table
            PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);

            mAgent.enabled = true;
            mAgent.SetDestination(MainScene_.NavPoints.Points[index].Pos);
            mAgent.avoidancePriority = 10;
            mAgent.speed = 1.0f;
        }
        else
        {
            if (!mAgent.hasPath)
            {// 到达指定地点
                if (stage.TickTime >= 1)
                {
                    mAgent.Stop(true);
                    Stage.SetNextStage("LyingOnScreen");
                    if (OnBeCalled != null)
                        OnBeCalled(this);
                }
                else
                {
                    PlayAnimation("SitDown", WrapMode.Loop, 0.3f, 0.9f);
                }
            }
            else
            {
                if (mAgent.remainingDistance < 0.5f)
                {
                    if (!IsPlaying("Run"))
                    {
                        PlayAnimation("Run", WrapMode.Loop, 0.3f, 0.9f);
                        mAgent.speed = 0.4f;
                        Common.StopSoundEffect("Common:011");
                    }
                }
                else
                {
                    if (!IsPlaying("Rush"))
                    {
                        PlayAnimation("Rush", WrapMode.Loop, 0.1f, 0.9f);
                        Common.PlaySoundEffect("Common:011");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts back the template priority lowered to 10 on the first update.
    /// </summary>
    protected void OnBeCallExit(Stage stage)
    {
        mAgent.avoidancePriority = Template.AvoidancePriority;
        mObstacle.enabled = true;
        mAgent.enabled = false;
        Common.StopSoundEffect("Common:011");
    }
    #endregion

    #region Lying On Screen
    /// <summary>
    /// The turn to Y -180 takes 0.6 s and Screen01 starts at 0.5 s; Invoke finds the method by its
    /// string name, so renaming it breaks this quietly.
    /// </summary>
    protected void OnLyingOnScreenEnter(Stage stage)
    {
        HOTween.To(transform, 0.6f, "localRotation", new Vector3(0, -(180), 0), false, EaseType.Linear, 0.0f);
        Invoke("OnStartLyingOnScreen", 0.5f);

        mAgent.enabled = false;
        collider.enabled = false;
    }

    /// <summary>
    /// Non-looping, so the completion handler moves on to LyingOnScreenIdle.
    /// </summary>
    protected void OnStartLyingOnScreen()
    {
        PlayAnimation("Screen01", 0.1f, 0.9f);
        OnAnimationCompleted += OnLyingOnScreenCompleted;
    }

    protected void OnLyingOnScreenCompleted()
    {
        OnAnimationCompleted -= OnLyingOnScreenCompleted;
        Stage.SetNextStage("LyingOnScreenIdle");
    }

    protected void OnLyingOnScreenUpdate(Stage stage)
    {
    }

    /// <summary>
    /// Unsubscribes again in case the stage is left before Screen01 finishes.
    /// </summary>
    protected void OnLyingOnScreenExit(Stage stage)
    {
        OnAnimationCompleted -= OnLyingOnScreenCompleted;
        mAgent.enabled = true;
        collider.enabled = true;
    }

    protected void OnLyingOnScreenIdleEnter(Stage stage)
    {
        ShowTouchObj();
        collider.enabled = false;
        mAgent.enabled = false;
        PlayAnimation("Screen02", WrapMode.Loop, 0.1f, 0.9f);
    }

    /// <summary>
    /// After more than 3 s untouched, the dog plays one of the two reactions itself.
    /// </summary>
    protected void OnLyingOnScreenIdleUpdate(Stage stage)
    {
        if (stage.TickTime > 3)
        {
            string[] strs = new string[2] {"Screen02_S01", "Screen02_S02"};
            TouchDog(strs[UnityEngine.Random.Range(0, strs.Length)]);
        }
    }

    protected void OnLyingOnScreenIdleExit(Stage stage)
    {
        HideTouchObj();
        collider.enabled = true;
        mAgent.enabled = true;
    }

    /// <summary>
    /// Plays the stored animation once; only Screen02_S01 has a sound.
    /// </summary>
    protected void OnLyingOnScreenTouchEnter(Stage stage)
    {
        mAgent.enabled = false;
        PlayAnimation(mTouchAni, 0.1f, 0.9f);
        OnAnimationCompleted += OnTouchAnimationOver;
        if (mTouchAni == "Screen02_S01")
            Common.PlaySoundEffect("Main:012");
    }

    protected void OnTouchAnimationOver()
    {
        mStage.SetNextStage("LyingOnScreenIdle");
        OnAnimationCompleted -= OnTouchAnimationOver;
    }

    protected void OnLyingOnScreenTouchUpdate(Stage stage)
    {
    }

    protected void OnLyingOnScreenTouchExit(Stage stage)
    {
        mAgent.enabled = true;
        OnAnimationCompleted -= OnTouchAnimationOver;
    }

    /// <summary>
    /// On finishing Screen03, DestPos is set to the dog's own spot, so FreeRoam finds about 0 left
    /// and returns to Idle once 0.3 s have passed.
    /// </summary>
    protected void OnLyingOnScreenLeaveEnter(Stage stage)
    {
        PlayAnimation("Screen03", 0.1f, 0.9f);
        OnAnimationCompleted += OnLyingOnScreenLeaveCompleted;
    }

    protected void OnLyingOnScreenLeaveCompleted()
    {
        OnAnimationCompleted -= OnLyingOnScreenLeaveCompleted;
        DestPos = transform.position;
        Stage.SetNextStage("FreeRoam");
    }

    protected void OnLyingOnScreenLeaveUpdate(Stage stage)
    {
    }

    protected void OnLyingOnScreenLeaveExit(Stage stage)
    {
        OnAnimationCompleted -= OnLyingOnScreenLeaveCompleted;
    }
    #endregion
}
