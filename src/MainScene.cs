/*
 * Runs the main screen, where four dogs roam and the camera moves between a far view and a
 * close-up of the selected dog. SuperStart's Init calls build the dogs, widgets, cameras and touch
 * layers. InitGame then builds a TORVILOR.StagePerformer with four stages: FarView, FarToNear,
 * NearView and NearToFar. Update ticks it every frame. In the far view, drags pan the camera and
 * ground taps move the selected dog; touching its tip either loads a game through LoadingScene or
 * calls the dog into the close-up. The close-up blurs the backdrop and lets the player stroke the
 * dog and drag its two IK hands.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

// 主场景，进入这方面游戏后会到这里来
public class MainScene : PBase
{
    public RandomPoints NavPoints;  //环境范围

    /// <summary>
    /// Target camera position for drag panning. It is captured when a touch begins, its x is
    /// shifted by each drag and clamped, and the camera is then tweened to it.
    /// </summary>
    protected Vector3 mTouchCameraPos = Vector3.zero;

    /// <summary>
    /// Filled by InitDog in key order 1001 to 1004, locked dogs included; the stage handlers loop
    /// over all of them.
    /// </summary>
    protected List<DogAI> mDogs;
    /// <summary>
    /// Set only when a dog's key equals GameManager.Instance.SelectedDogKey; stays null if no dog
    /// matches.
    /// </summary>
    protected DogAI mInitSelectDog;       //界面初始化时选择的狗
    /// <summary>
    /// Changed only by OnDogSelected for an unlocked dog; most handlers and stage callbacks read
    /// its Key, IK chains or stage without a null check.
    /// </summary>
    protected DogAI mSelectDog;           //主界面上，当前锁头这只狗
    public DogAI SelectDog { get { return mSelectDog; } }

    /// <summary>
    /// Created in InitStage, so Update skips ticking until then.
    /// </summary>
    protected TORVILOR.StagePerformer mStagePerformer;

    protected GameEnterIcon mGameEnterIcon;

    protected MainGameBox mMainGameBox;

    protected GameObject mNearCamera;
    protected GameObject mFarCamera;

    protected NearViewGoback mNearViewGoback;

    /// <summary>
    /// Full-screen near-view touch catcher and parent of both IK targets, so activating it also
    /// shows and hides the hand handles.
    /// </summary>
    protected DragObject mNearViewTouch;
    protected DragObject mLeftIkTarget;
    protected DragObject mRightIkTarget;

    /// <summary>
    /// Parented beside the touch catcher rather than under it, and played only while a stroke touch
    /// is down.
    /// </summary>
    protected ParticleSystem mTouchDogFx;

    protected AchievementEnter mAchievEnter;

    /// <summary>
    /// Rendered for a single frame on entering NearView; mBlurQuad is then faded in over the scene.
    /// </summary>
    protected Camera mBlurCamera;
    protected GameObject mBlurQuad;

    protected MainTouch mMainTouch;  //主界面的触摸

    //-------------------------------------------------------------
    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    //-------------------------------------------------------------
    protected override void SuperStart()
    {
        base.SuperStart();

        InitDog();

        InitGameEnterIcon();

        InitCameraTransSign();

        InitNearViewGobackBtn();

        InitNearViewTouchWidget();

        InitMainGameBox();

        InitAchievementEnter();

        InitBlurObject();

        InitMainTouch();

        // Reset to zero on every entry to this screen.
        GameManager.Instance.CurrentTipsCount = 0;

        WJUtils.ShowChartboostOnPlayButton(true);
    }

    //-------------------------------------------------------------
    protected override void InitGame()
    {
        // Stage setup and selecting the saved dog both use the objects that SuperStart's Init
        // calls created. OnDogSelected sets mSelectDog, which the stage callbacks read later.
        base.InitGame();

        //设置舞台
        InitStage();

        // 选择上次选的那只狗
        OnDogSelected(mInitSelectDog);

        // 弹出获得的新游戏的窗口
        PopupNewGameHint();

        // The idle voice repeats every 15 s. FarToNear cancels it, and NearView's exit restarts it
        // at a 20 s interval.
        InvokeRepeating("OnRandomVoice", 15.0f, 15.0f);

        Common.PlaySoundEffect("Common:006");
    }

	//-------------------------------------------------------------
	void Update()
	{
        // 让舞台连续播放
        if (mStagePerformer != null) mStagePerformer.Update(Time.deltaTime);
	}

    #region 主界面触摸层级
    //-------------------------------------------------------------
    protected void InitMainTouch()
    {
        // The four handlers drive far-view camera panning and ground taps; MainTouch passes drag
        // deltas already scaled to NGUI units.
        mMainTouch = GameObject.Find("UI Root/Screen_Center/MainTouch").GetComponent<MainTouch>();

        mMainTouch.OnMoving += OnMainTouchMoving;
        mMainTouch.OnTouchGround += OnMainTouchClickGround;
        mMainTouch.OnTouchBegin += OnMainTouchTouchBegin;
        mMainTouch.OnTouchEnd += OnMainTouchTouchEnd;
    }
    #endregion

    #region 提前渲染要模糊的对象
    //-------------------------------------------------------------
    protected void InitBlurObject()
    {
        // Both objects are looked up by name under the main camera's hierarchy.
        mBlurCamera = WJUtils.FindGameObjectByName(Camera.main.transform.gameObject, "FX_Camera").camera;
        mBlurQuad = WJUtils.FindGameObjectByName(Camera.main.transform.gameObject, "BlurQuad");
    }
    #endregion

    #region 弹出选择提示
    //-------------------------------------------------------------
    protected void PopupNewGameHint()
    {
        // The invitation popup is chained to the new-game popup's callback, so with no pending
        // icons this path shows neither popup.
        if (GameManager.Instance.LastNeedShowIcons.Count > 0)
        {
            // Hands over an array copy, so clearing the list right after does not empty what the
            // popup shows; each pending icon is shown once.
            GameGetPopup.Popup(GameManager.Instance.LastNeedShowIcons.ToArray()
                    , delegate() { PopupInvitation(); });
            GameManager.Instance.LastNeedShowIcons.Clear();
        }
    }

    //-------------------------------------------------------------
    protected void PopupInvitation()
    {
        // Shows the invitation only when GameManager asks for it, then reports that it was shown
        // through ShowInvitationPopupBox.
        if (GameManager.Instance.IsNeedShowInvitationPopupBox())
        {
            InvitationPopup.Popup();
            GameManager.Instance.ShowInvitationPopupBox();
        }
    }
    #endregion

    #region 底部箱子
    //-------------------------------------------------------------
    protected void InitMainGameBox()
    {
        mMainGameBox = MainGameBox.Generate();
        // Picking a game in the box goes straight to OnSelectGame, which loads that page for the
        // selected dog.
        mMainGameBox.OnGameSelected += OnSelectGame;
    }
    #endregion

    #region 成就人口
    //-------------------------------------------------------------
    protected void InitAchievementEnter()
    {
        mAchievEnter = AchievementEnter.Generate();
        // The achievement button opens the achievement popup, and the photo button goes to P009.
        mAchievEnter.OnClickAchievement += OnClickAchievementBtn;
        mAchievEnter.OnClickTakePhoto += OnClickTakePhotoBtn;
    }
    #endregion

    #region init dog
    //-------------------------------------------------------------
    protected void InitDog()
    {
        mDogs = new List<DogAI>();
        // Keys 1001 to 1004 inclusive give four dogs. Each takes over the scene object at
        // "Dogs/<key>", so those four objects must exist.
        for (int ii = 1001; ii <= 1004; ++ii)
        {
            DogAI d = DogAI.Replace(ii, GameObject.Find("Dogs/" + ii.ToString()), true);
            d.CurShadowType = Dog.ShadowType.Plane;
            // Each dog keeps a back-reference to this scene.
            d.MainScene_ = this;

            if (d.Key == GameManager.Instance.SelectedDogKey)
                mInitSelectDog = d;

            mDogs.Add(d);
        }
    }
    #endregion

    #region init stage
    //-------------------------------------------------------------
    protected void InitStage()
    {
        // Each stage is registered with enter, update and exit handlers. The flow runs FarView to
        // FarToNear (calling a dog), to NearView (after the camera arrives), to NearToFar (go
        // back), and back to FarView once the camera returns.
        mStagePerformer = new TORVILOR.StagePerformer();

        mStagePerformer.Add("FarView",
            new TORVILOR.EventStage(OnFarViewEnter),
            new TORVILOR.EventStage(OnFarViewUpdate),
            new TORVILOR.EventStage(OnFarViewExit));

        mStagePerformer.Add("FarToNear",
            new TORVILOR.EventStage(OnFarToNearEnter),
            new TORVILOR.EventStage(OnFarToNearUpdate),
            new TORVILOR.EventStage(OnFarToNearExit));

        mStagePerformer.Add("NearView",
            new TORVILOR.EventStage(OnNearViewEnter),
            new TORVILOR.EventStage(OnNearViewUpdate),
            new TORVILOR.EventStage(OnNearViewExit));

        mStagePerformer.Add("NearToFar",
            new TORVILOR.EventStage(OnNearToFarEnter),
            new TORVILOR.EventStage(OnNearToFarUpdate),
            new TORVILOR.EventStage(OnNearToFarExit));

        // FarView is the starting stage; its enter handler subscribes the dog events and moves the
        // camera to the far pose.
        mStagePerformer.SetNextStage("FarView");
    }
    #endregion

    #region init GameEnterIcons
    //-------------------------------------------------------------
    protected void InitGameEnterIcon()
    {
        mGameEnterIcon = GameEnterIcon.Generate();
        // A click on the icon runs the same path as touching the selected dog's tip.
        mGameEnterIcon.OnClickBtn += OnClickGameEnterIcon;
    }
    #endregion

    #region Camera Move
    //-------------------------------------------------------------
    protected void InitCameraTransSign()
    {
        // These objects are not rendering cameras here; they are only targets for MoveCamera and
        // the FarToNear lerp.
        mFarCamera = GameObject.Find("Art/FarCamera");
        mNearCamera = GameObject.Find("Art/NearCamera");
    }
    #endregion

    #region NearViewWidget
    //-------------------------------------------------------------
    protected void InitNearViewGobackBtn()
    {
        mNearViewGoback = NearViewGoback.Generate();
        // Go back starts NearToFar; the photo button takes a snapshot while staying in the
        // close-up.
        mNearViewGoback.OnGoback += OnClickGoBack;
        mNearViewGoback.OnTakePhoto += OnClickTakePhotoInNearView;
    }

    //-------------------------------------------------------------
    protected DragObject CreateIKTarget(GameObject parent, string name)
    {
        // Builds a 96x96 NGUI drag handle with a matching collider at depth 0, so it sits above
        // the depth -1 touch catcher. The drag handlers pick the IK chain by this object's name:
        // "LeftIK" maps to LeftIK and any other name to RightIK.
        GameObject go = new GameObject();
        go.name = name;

        UIWidget wid = go.AddComponent<UIWidget>();
        wid.width = 96;
        wid.height = 96;
        wid.depth = 0;

        BoxCollider bc = go.AddComponent<BoxCollider>();
        // The collider is sized in the same widget units as the widget, so the whole square takes
        // touches.
        bc.size = new Vector3(wid.width, wid.height);

        WJUtils.AddChild(parent, go, true);

        DragObject drag = go.AddComponent<DragObject>();
        // No touch effect is shown on this handle.
        drag.NoTouchEffect = true;
        drag.OnTouchBegin += OnTouchIKTargetBegin;
        drag.OnMoving += OnIKTargetMove;
        drag.OnTouchEnd += OnTouchIKTargetEnd;

        return drag;
    }

    //-------------------------------------------------------------
    protected void InitNearViewTouchWidget()
    {
        //touch dog
        GameObject go = new GameObject();
        // A 2000x2000 catcher at depth -1 under Screen_Center takes touches anywhere behind the IK
        // handles in the close-up.
        go.name = "TouchWidget";

        UIWidget wid = go.AddComponent<UIWidget>();
        wid.width = 2000; wid.height = 2000;
        wid.depth = -1;

        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.size = new Vector3(wid.width, wid.height);

        WJUtils.AddChild(GameObject.Find("Screen_Center"), go, true);

        mNearViewTouch = go.AddComponent<DragObject>();
        // Starts inactive; OnShowIkTarget turns it on after the close-up appears, and NearView's
        // exit turns it off again.
        mNearViewTouch.gameObject.SetActive(false);
        // Turning off drag movement keeps the catcher in place while the player strokes the dog.
        mNearViewTouch.CanDragMove = false;
        mNearViewTouch.NoTouchEffect = true;
        mNearViewTouch.OnTouchBegin += OnTouchDogBegin;
        mNearViewTouch.OnMoving += OnTouchDogMoving;
        mNearViewTouch.OnTouchEnd += OnTouchDogEnd;

        //IK Drag Target
        mLeftIkTarget = CreateIKTarget(mNearViewTouch.gameObject, "LeftIK");
        mRightIkTarget = CreateIKTarget(mNearViewTouch.gameObject, "RightIK");

        // The stroke particles are created under Screen_Center and stopped at once;
        // OnTouchDogBegin and OnTouchDogEnd start and stop them.
        mTouchDogFx = WJUtils.InstantiatePrefab("Particles/touch_dog/touch_dog", mNearViewTouch.transform.parent.gameObject, true).GetComponent<ParticleSystem>();
        mTouchDogFx.Stop(true);
    }
    #endregion

    #region 辅助函数：离开近视图时UI的隐藏和显示
    //-------------------------------------------------------------
    /// <summary>
    /// 比如从这个界面开始进入狗屋之下
    /// </summary>
    protected void HideMainUi()
    {
        // 播放菜单部分UI的动画
        UIAnchor anc = mGameMenu.GetComponent<UIAnchor>();
        // Enabling the anchor and clearing runOnlyOnce makes it re-apply its offset every frame
        // while PixelOffsetX is tweened. Setting runOnlyOnce back on completion stops that.
        anc.enabled = true;
        anc.runOnlyOnce = false;
        // Killing any running tween on the anchor stops a Show tween still in flight from fighting
        // this one.
        HOTween.Kill(anc);
        TweenParms parms = new TweenParms();
        // Moves the menu 100 NGUI units left, converted to pixels because the anchor offset is in
        // pixels.
        parms.Prop("PixelOffsetX", WJUtils.Ngui2Pixel(-100.0f));
        parms.Ease(EaseType.EaseInBack);
        parms.OnComplete(() =>
        {
            anc.runOnlyOnce = true;
        });
        HOTween.To(anc, 0.3f, parms);

        // 成就图标
        mAchievEnter.Hide();
    }

    //-------------------------------------------------------------
    protected void ShowMainUi()
    {
        // 回到主界面时显示出来
        UIAnchor anc = mGameMenu.GetComponent<UIAnchor>();
        anc.enabled = true;
        anc.runOnlyOnce = false;
        HOTween.Kill(anc);
        TweenParms parms = new TweenParms();
        // Returns the offset to 0, undoing HideMainUi's shift.
        parms.Prop("PixelOffsetX", 0);
        parms.Ease(EaseType.EaseOutBack);
        parms.OnComplete(() =>
        {
            anc.runOnlyOnce = true;
        });
        HOTween.To(anc, 0.3f, parms);

        // 成就图标
        mAchievEnter.Show(mSelectDog.Key);
    }
    #endregion

    #region evt
    //-------------------------------------------------------------
    protected void OnMainTouchClickGround(Vector3 posInWorld)
    {
        // With no selected dog, ground taps do nothing.
        if (mSelectDog != null)
        {
            TORVILOR.Stage curStage = mSelectDog.Stage.GetCurStageInstance();
            // The dog switches to FreeRoam only if it is not already there and its current stage
            // has run for more than 0.15 s, so a stage that has just started is not replaced.
            if ("FreeRoam" != curStage.Name && curStage.TickTime > 0.15f)
                mSelectDog.Stage.SetNextStage("FreeRoam");

            // Flattens the hit to the y = 0 plane; for example, a hit at (2, 0.3, 5) gives a
            // destination of (2, 0, 5). The marker particle is placed at the same point.
            posInWorld.y = 0.0f;
            mSelectDog.DestPos = posInWorld;

            // 创建移动特效
            var move_fx = WJUtils.InstantiatePrefab("Particles/move_tip/move_tip", GameObject.Find("Art"), true);
            move_fx.transform.position = posInWorld;
        }
    }

    //-------------------------------------------------------------
    protected void OnMainTouchTouchBegin()
    {
        // Captures the camera position as the base that OnMainTouchMoving adds drag offsets to.
        mTouchCameraPos = Camera.main.transform.position;
    }

    //-------------------------------------------------------------
    protected void OnMainTouchTouchEnd()
    {
        // Drags may reach x ±3.2, but on release anything outside ±3 is eased back to the nearest
        // bound over 0.3 s. For example, 3.15 returns to 3.0. It compares the drag target, not the
        // camera's current position.
        if (mTouchCameraPos.x < -3.0f || mTouchCameraPos.x > 3.0f)
        {
            mTouchCameraPos.x = Mathf.Clamp(mTouchCameraPos.x, -3.0f, 3.0f);
            HOTween.Kill(Camera.main.transform);
            HOTween.To(Camera.main.transform, 0.3f, "position", mTouchCameraPos, false, EaseType.Linear, 0.0f);
        }
    }

    //-------------------------------------------------------------
    protected void OnMainTouchMoving(Vector2 deltaInNgui)
    {
        // Drag delta is scaled by 0.003 and negated, so a 100-unit drag to the right moves the
        // target 0.3 to the left.
        mTouchCameraPos.x -= deltaInNgui.x * 0.003f;
        mTouchCameraPos.x = Mathf.Clamp(mTouchCameraPos.x, -3.2f, 3.2f);
        // Each drag step kills the previous tween and starts a new 0.15 s tween, so the camera
        // keeps chasing the latest target.
        HOTween.Kill(Camera.main.transform);
        HOTween.To(Camera.main.transform, 0.15f, "position", mTouchCameraPos, false, EaseType.Linear, 0.0f);
    }

    //-------------------------------------------------------------
    protected void OnClickTakePhotoShortCut()
    {
        GameManager.Instance.EnterGame(mSelectDog.Key, PageNumber.P001);
        GotoScene(PageNumber.P001.ToString(), "LoadingScene");
    }

    //-------------------------------------------------------------
    protected void OnDogSelected(DogAI dog)
    {
        // Selecting a locked dog opens the mini store for its key and leaves the current selection
        // unchanged.
        if (dog.IsLocked == true)
        {
            Store.ShowMiniStore(Store.StoreType.Dogs, dog.Key.ToString());
        }
        else
        {
            GameManager.Instance.SelectedDogKey = dog.Key;

            // The previous dog is deselected, loses its call object and is sent to Idle, only when
            // a different dog is picked.
            if (mSelectDog != null && mSelectDog != dog)
            {
                mSelectDog.Selected = false;
                mSelectDog.HideCallObject();
                mSelectDog.Stage.SetNextStage("Idle");
            }
            // Reduces to mSelectDog != dog, so selecting the same dog again skips the icon
            // refresh.
            if (mSelectDog == null || mSelectDog != null && mSelectDog != dog)
            {
                mSelectDog = dog;
                mSelectDog.Selected = true;
                mSelectDog.ShowCallObject();
                // The icon shows "but_call" while the call object is visible; otherwise it shows
                // the game icon that GameTemplate returns for the dog's current tip.
                mGameEnterIcon.Show(mSelectDog.IsCallObjShowed() ? "but_call"
                    : GameTemplate.Tem(mSelectDog.QueryCurTips().ToString()).GameIcon);
            }

            // Runs on every unlocked selection, reselection included. The popup opens only when
            // Show returns true and the state is Completed, and its callback shows and clears any
            // pending new-game icons.
            if (mAchievEnter.Show(mSelectDog.Key) == true
                && mAchievEnter.CurAchievementState == AchievementState.Completed)
            {
                AchievementPopup.Generate().PopupPanel(mSelectDog.Key
                        , mAchievEnter.CurAchievementState
                        , mAchievEnter
                        , delegate()
                        {
                            GameGetPopup.Popup(
                                GameManager.Instance.LastNeedShowIcons.ToArray()
                                , null);
                            GameManager.Instance.LastNeedShowIcons.Clear();
                        }, 0.3f);
            }
        }
    }

    //-------------------------------------------------------------
    protected void OnTouchDogTips(DogAI dog)
    {
        // When the call object is showing, the dog is called into the close-up; otherwise the
        // touch enters the game for the dog's current tip.
        if (dog.IsCallObjShowed() == true)
        {
            Common.PlaySoundEffect("Main:014");

            for (int ii = 0; ii < mDogs.Count; ++ii)
            {
                // Every dog loses its call object. The selected dog is sent to BeCall and unlocked
                // others to RunAway, while locked dogs keep their stage.
                mDogs[ii].HideCallObject();
                if (mDogs[ii].Selected)
                {
                    mDogs[ii].Stage.SetNextStage("BeCall");
                }
                else if (!mDogs[ii].IsLocked)
                {
                    mDogs[ii].Stage.SetNextStage("RunAway");
                }
            }

            HideMainUi();

            //隐藏游戏进入游戏的icon
            mGameEnterIcon.Hide();

            // 切换到近视界面去
            mStagePerformer.SetNextStage("FarToNear");
        }
        else
        {
            Common.PlaySoundEffect("Common:025");

            // The game page comes from the touched dog's tip, but the dog key comes from
            // mSelectDog.
            GameManager.Instance.EnterGame(mSelectDog.Key, dog.QueryCurTips());
            GotoScene(dog.QueryCurTips().ToString(), "LoadingScene");
        }
    }

    //-------------------------------------------------------------
    protected void OnDogBeCalled(DogAI dog)
    {
        // Stops OnFarToNearUpdate's lerp, which would otherwise keep writing the camera position
        // each frame against the MoveCamera tween.
        mCanAutoMoveCamera = false;

        MoveCamera(mNearCamera, 0.6f,
            delegate()
            {
                // NearView starts only after the 0.6 s move to the near pose finishes.
                mStagePerformer.SetNextStage("NearView");
            }, EaseType.Linear);
    }

    //-------------------------------------------------------------
    protected void OnClickGameEnterIcon()
    {
        // 进去游戏
        OnTouchDogTips(mSelectDog);
    }

    //-------------------------------------------------------------
    protected void OnClickTakePhotoInNearView()
    {
        DoSnapshot();
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 当前状态，点击后回去
    /// </summary>
    protected void OnClickGoBack()
    {
        // NearToFar's enter handler fades the blur out and moves the camera back.
        mStagePerformer.SetNextStage("NearToFar");
    }

    // 摸狗
    #region touch dog
    //-------------------------------------------------------------
    DogTouchAnimation _lastTouched;
    /// <summary>
    /// Stroke distance, in NGUI units, built up while the touch keeps hitting the same
    /// DogTouchAnimation collider.
    /// </summary>
    float _touchLength;

    protected bool OnTouchDogBegin(DragObject sender)
    {
        mMainGameBox.Swap(false);

        _lastTouched = null;
        _touchLength = 0;

        mTouchDogFx.Play(true);
        // The particles follow the finger, placed through the UI camera so they sit in the UI
        // plane.
        mTouchDogFx.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

        return false;
    }

    protected bool OnTouchDogMoving(DragObject sender, Vector2 delta)
    {
        // move touch dog fx
        mTouchDogFx.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

        // playing touch dog animation
        DogTouchAnimation da = null;
        // Casts from the main camera through the touch point, up to 100 units, against the CHAR
        // layer only.
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);

        RaycastHit rh;
        da = null;
        if (Physics.Raycast(ray, out rh, 100, 1 << LayerMask.NameToLayer("CHAR")))
        {
            da = rh.transform.gameObject.GetComponent<DogTouchAnimation>();
        }

        // Distance counts only while the same body part as the previous move is hit. Moves under 3
        // NGUI units are ignored.
        if (da != null && da == _lastTouched)
        {
            float mov = WJUtils.Pixel2Ngui(UICamera.currentTouch.delta).magnitude;
            if (mov >= 3)
            {
                _touchLength += mov;

                if (Common.IsPlaySoundEffect("Main:011") == false)
                    Common.PlaySoundEffect("Main:011");
            }

            // For example, with TouchValue 50 and moves of 6 units, the ninth move reaches 54 and
            // triggers the touch animation, and the count restarts at 0.
            if (_touchLength > da.TouchValue)
            {
                Common.StopSoundEffect("Main:015");
                Common.PlaySoundEffect("Main:015");
                mSelectDog.TouchDog(_lastTouched.AniamtionName);

                _touchLength = 0.0f;
            }
        }
        else
        {
            // Hitting a different part, or nothing, restarts the count.
            _touchLength = 0.0f;
        }

        // Stored even when null, so the next move compares against this hit.
        _lastTouched = da;

        return false;
    }

    protected bool OnTouchDogEnd(DragObject sender)
    {
        // Stops the stroke sound started in OnTouchDogMoving.
        Common.StopSoundEffect("Main:011");

        mTouchDogFx.Stop(true);

        return false;
    }
    #endregion

    //-------------------------------------------------------------
    protected Vector3 CalcIkTargetPos(Vector3 pos)
    {
        // Unity reads the z of ScreenToWorldPoint as distance from the camera, so the IK tail
        // follows the finger on a plane 0.85 units in front of the main camera.
        pos.z = 0.85f;
        return Camera.main.ScreenToWorldPoint(pos);
    }

    #region IK拖拽
    //-------------------------------------------------------------
    protected bool OnTouchIKTargetBegin(DragObject sender)
    {
        mMainGameBox.Swap(false);

        // The handle's name picks the chain. The chain is started and its bones reset before the
        // first tail position is set.
        TALVAREN.IKAnim anim = sender.name == "LeftIK" ? mSelectDog.LeftIK : mSelectDog.RightIK;
        anim.Play();
        anim.ResetBonesDefaultLocalRotation();
        anim.IKTailPos = CalcIkTargetPos(UICamera.currentTouch.pos);

        return false;
    }

    //-------------------------------------------------------------
    protected bool OnIKTargetMove(DragObject sender, Vector2 delta)
    {
        TALVAREN.IKAnim anim = sender.name == "LeftIK" ? mSelectDog.LeftIK : mSelectDog.RightIK;
        // Each move re-projects the current touch, not the delta, so the tail stays under the
        // finger.
        anim.IKTailPos = CalcIkTargetPos(UICamera.currentTouch.pos);

        return false;
    }

    //-------------------------------------------------------------
    protected bool OnTouchIKTargetEnd(DragObject sender)
    {
        TALVAREN.IKAnim anim = sender.name == "LeftIK" ? mSelectDog.LeftIK : mSelectDog.RightIK;
        anim.Stop(0.3f);

        return false;
    }
    #endregion

    //-------------------------------------------------------------
    protected void OnSelectGame(PageNumber page)
    {
        // Records the selected dog and page in GameManager before loading that page through
        // LoadingScene.
        GameManager.Instance.EnterGame(mSelectDog.Key, page);
        GotoScene(page.ToString(), "LoadingScene");
    }

    //-------------------------------------------------------------
    protected void OnClickAchievementBtn()
    {
        AchievementPopup.Generate().PopupPanel(mSelectDog.Key
            , mAchievEnter.CurAchievementState, mAchievEnter
            , delegate()
            {
                GameGetPopup.Popup(
                    GameManager.Instance.LastNeedShowIcons.ToArray()
                    , null);
                GameManager.Instance.LastNeedShowIcons.Clear();
            }, 0.0f);
    }

    //-------------------------------------------------------------
    protected void OnClickTakePhotoBtn()
    {
        Common.PlaySoundEffect("Common:button");

        GotoScene(PageNumber.P009.ToString(), "LoadingScene");
        GameManager.Instance.ResetTakePhotoCD(-1);
    }

    //-------------------------------------------------------------
    protected void OnRandomVoice()
    {
        // The idle voice is skipped while any popup box is open.
        if (PopupBoxBase.PopupCount == 0)
        {
            Common.PlaySoundEffect("Main:002");
        }
    }
    #endregion

    #region 截图相关
    //-------------------------------------------------------------
    protected override PageNumber GetPageNum()
    {
        return PageNumber.Main;
    }

    //-------------------------------------------------------------
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();

        // The game box is visible only in NearView, so it is hidden and restored for the snapshot
        // only in that stage. The other widgets are toggled in every stage.
        if (mStagePerformer.GetCurStage() == "NearView")
        {
            mMainGameBox.gameObject.SetActive(false);
        }

        mGameMenu.SetActive(false);
        mGameEnterIcon.gameObject.SetActive(false);
        mAchievEnter.gameObject.SetActive(false);
        mNearViewGoback.gameObject.SetActive(false);
    }

    //-------------------------------------------------------------
    protected override void OnNotifySnapshotAfter()
    {
        base.OnNotifySnapshotAfter();
    }

    //-------------------------------------------------------------
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();

        if (mStagePerformer.GetCurStage() == "NearView")
        {
            mMainGameBox.gameObject.SetActive(true);
        }

        mGameMenu.SetActive(true);
        mGameEnterIcon.gameObject.SetActive(true);
        mAchievEnter.gameObject.SetActive(true);
        mNearViewGoback.gameObject.SetActive(true);
    }
    #endregion

    #region FarView ----------------------------------------------
    //-------------------------------------------------------------
    protected void OnFarViewEnter(TORVILOR.Stage stage)
    {
        // Selection and tip events are subscribed only while in FarView, so dogs cannot be picked
        // or tipped during the other stages.
        for (int ii = 0; ii < mDogs.Count; ++ii)
        {
            mDogs[ii].OnSelected += OnDogSelected;
            mDogs[ii].OnTouchTips += OnTouchDogTips;
        }

        // 恢复远场景
        MoveCamera(mFarCamera, 0.6f,
            delegate()
            {
                mMainTouch.Enable(true);
            }, EaseType.EaseOutBack);
    }

    //-------------------------------------------------------------
    protected void OnFarViewUpdate(TORVILOR.Stage stage)
    {
    }

    //-------------------------------------------------------------
    protected void OnFarViewExit(TORVILOR.Stage stage)
    {
        for (int ii = 0; ii < mDogs.Count; ++ii)
        {
            mDogs[ii].OnSelected -= OnDogSelected;
            mDogs[ii].OnTouchTips -= OnTouchDogTips;
        }

        // Disabled at once on leaving, which stops ground taps and panning during the transition.
        mMainTouch.Enable(false);
    }
    #endregion

    /// <summary>
    /// Ramps from 0 to 1 over the first second of FarToNear and scales the camera lerp rate.
    /// mCanAutoMoveCamera gates that lerp until the dog is called.
    /// </summary>
    float mAutoMovingFactor;
    bool mCanAutoMoveCamera;

    #region FarToNear -------------------------------------------
    //-------------------------------------------------------------
    protected void OnFarToNearEnter(TORVILOR.Stage stage)
    {
        Common.StopSoundEffect("Main:002");
        // The idle voice is stopped and its repeat cancelled for the close-up.
        CancelInvoke("OnRandomVoice");

        // Kills any drag-pan tween so it does not fight the per-frame lerp.
        HOTween.Kill(Camera.main.transform);
        mAutoMovingFactor = 0.0f;

        Common.PlaySoundEffect("Main:003");

        for (int ii = 0; ii < mDogs.Count; ++ii)
        {
            // Only during FarToNear does a dog's OnBeCalled lead to OnDogBeCalled.
            mDogs[ii].OnBeCalled += OnDogBeCalled;
        }

        mCanAutoMoveCamera = true;
    }

    //-------------------------------------------------------------
    protected void OnFarToNearUpdate(TORVILOR.Stage stage)
    {
        if (mCanAutoMoveCamera)
        {
            // Keeps the far camera's y and z and moves only x toward the selected dog.
            Vector3 ttar = mFarCamera.transform.position;
            ttar.x = mSelectDog.transform.position.x;

            // The lerp factor is deltaTime * 4 * ramp. At 60 fps it grows from 0 to about 0.067
            // per frame once the ramp reaches 1, so the pan eases in.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position
                    , ttar, Time.deltaTime * 4.0f * mAutoMovingFactor);

            mAutoMovingFactor += Time.deltaTime;
            mAutoMovingFactor = Mathf.Clamp(mAutoMovingFactor, 0.0f, 1.0f);
        }
    }

    //-------------------------------------------------------------
    protected void OnFarToNearExit(TORVILOR.Stage stage)
    {
        for (int ii = 0; ii < mDogs.Count; ++ii)
        {
            mDogs[ii].OnBeCalled -= OnDogBeCalled;
        }
    }
    #endregion

    #region NearView --------------------------------------------
    //-------------------------------------------------------------
    protected void OnNearViewEnter(TORVILOR.Stage stage)
    {
        // The blur camera is activated, rendered once by hand and deactivated again, so it does
        // not render every frame.
        mBlurCamera.gameObject.SetActive(true);
        mBlurCamera.Render();
        mBlurCamera.gameObject.SetActive(false);

        mBlurQuad.SetActive(true);
        // The quad starts fully transparent and fades to opaque white over 0.6 s.
        mBlurQuad.renderer.material.color = new Color(1, 1, 1, 0);
        HOTween.Kill(mBlurQuad.renderer.material);
        HOTween.To(mBlurQuad.renderer.material, 0.6f, "color", Color.white);

        mNearViewGoback.Show(0.5f);

        mMainGameBox.Show(mSelectDog.Key);

        // The IK handles appear after 0.6 s and the voice hint plays after 2 s. NearView's exit
        // cancels both if the player leaves sooner.
        Invoke("OnShowIkTarget", 0.6f);

        Invoke("OnDelayPlayVoiceHint", 2.0f);
    }

    //-------------------------------------------------------------
    protected void OnDelayPlayVoiceHint()
    {
        Common.PlaySoundEffect("Main:005");
    }

    //-------------------------------------------------------------
    protected void OnShowIkTarget()
    {
        // Activating the catcher also shows both IK handles under it.
        mNearViewTouch.gameObject.SetActive(true);

        Vector3 trans;

        // The last bone of each IK chain is taken as the hand. Its world position is projected to
        // the screen with the main camera, then back into UI space with the UI camera.
        var leftHand = mSelectDog.LeftIK.Bones[mSelectDog.LeftIK.Bones.Length - 1];
        trans = leftHand.Trans.position;
        mLeftIkTarget.transform.position =
             UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(trans));
        trans = mLeftIkTarget.transform.localPosition;
        // Zeroing the local z keeps the handle on the UI plane after the projection.
        trans.z = 0.0f;
        mLeftIkTarget.transform.localPosition = trans;

        var rightHand = mSelectDog.RightIK.Bones[mSelectDog.RightIK.Bones.Length - 1];
        trans = rightHand.Trans.position;
        mRightIkTarget.transform.position =
             UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(trans));
        trans = mRightIkTarget.transform.localPosition;
        trans.z = 0.0f;
        mRightIkTarget.transform.localPosition = trans;

    }

    //-------------------------------------------------------------
    protected void OnNearViewUpdate(TORVILOR.Stage stage)
    {

    }

    //-------------------------------------------------------------
    protected void OnNearViewExit(TORVILOR.Stage stage)
    {
        // Hides the game box, touch layer and go-back button together.
        mMainGameBox.Hide();

        mNearViewTouch.gameObject.SetActive(false);

        mNearViewGoback.Hide();

        CancelInvoke("OnShowIkTarget");
        CancelInvoke("OnDelayPlayVoiceHint");
        // The idle voice resumes at a 20 s interval instead of InitGame's 15 s.
        InvokeRepeating("OnRandomVoice", 20.0f, 20.0f);
    }
    #endregion ----------------

    #region NearToFar -------------------------------------------
    //-------------------------------------------------------------
    protected void OnNearToFarEnter(TORVILOR.Stage stage)
    {
        HOTween.Kill(mBlurQuad.renderer.material);
        // The blur fades out over 0.3 s while the camera takes 0.6 s; the quad is deactivated and
        // FarView entered only when the move ends.
        HOTween.To(mBlurQuad.renderer.material, 0.3f, "color", new Color(1, 1, 1, 0.0f));

        MoveCamera(mFarCamera, 0.6f,
            delegate()
            {
                mBlurQuad.SetActive(false);
                mStagePerformer.SetNextStage("FarView");
            }, EaseType.Linear);

        for (int ii = 0; ii < mDogs.Count; ++ii)
        {
            // The selected dog plays LyingOnScreenLeave and unlocked dogs go back to AIRoam;
            // locked dogs keep their stage.
            if (mDogs[ii].Selected)
            {
                mDogs[ii].Stage.SetNextStage("LyingOnScreenLeave");
            }
            else if (!mDogs[ii].IsLocked)
            {
                mDogs[ii].Stage.SetNextStage("AIRoam");
            }
        }
    }

    //-------------------------------------------------------------
    protected void OnNearToFarUpdate(TORVILOR.Stage stage)
    {
    }

    //-------------------------------------------------------------
    protected void OnNearToFarExit(TORVILOR.Stage stage)
    {

        // The selected dog gets its call object back and the icon is set to "but_call" to match,
        // before the menu slides back in.
        mSelectDog.ShowCallObject();

        mGameEnterIcon.Show("but_call");

        ShowMainUi();
    }
    #endregion ------------------------------
}
