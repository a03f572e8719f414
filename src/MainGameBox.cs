/*
 * Builds a bottom-left bar of game icons from GameTemplate.Lis(), centres the row on screen inside
 * a clipped scroll panel, and slides the bar in and out with HOTween. Generate instantiates the
 * prefab and adds the component. Awake binds the children and builds the icons, and Start hides
 * the box. Show must then be called with a dog key to refresh each icon's opened state, locks and
 * unlock effect before the bar animates in. A tap or upward swipe on an icon goes through
 * OnSelectGame, which raises OnGameSelected for opened games and otherwise shakes the icon at
 * mLastGameIndex. MainGameBoxItemLock updates a locked game's cooldown label every second and
 * removes its overlay once the games are purchased or the cooldown runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using ED = EventDelegate;

/// <summary>
/// 主页游戏配置窗口
/// </summary>
public class MainGameBox : MonoBehaviour
{
    public delegate void EventSelected(PageNumber page);

    /// <summary>
    /// Raised only for an opened game, with the page that GameManager.ToPage gives for the icon's
    /// name.
    /// </summary>
    public event EventSelected OnGameSelected;
    protected UIButton mSwapBtn;
    protected GameObject mGameTem;
    protected GameObject mBackground;
    protected UIPanel mScrollViewPanel;
    protected List<DragObject> mGameIcons;
    protected List<UISprite> mGameHLightIcons;
    protected ParticleEmitter mFirstGameFx; //第一个游戏解锁时播放的特效
    /// <summary>
    /// True while the background is raised to local y 0, and false while it is lowered to y -136.
    /// </summary>
    protected bool mSwapShowed = false;
    /// <summary>
    /// An invisible strip behind the icon row that carries a UIDragScrollView, so dragging the row
    /// scrolls the panel; its collider is switched together with the icon colliders.
    /// </summary>
    protected UIWidget mTouchWidget;
    protected Vector2 mLastTouchPos = Vector2.zero;
    /// <summary>
    /// Set by the first move event of a touch, so that touch's end is not also treated as a tap.
    /// </summary>
    protected bool mIsMoved = false;
    /// <summary>
    /// Index of the highest-index opened game, set by Show; it stays 0 when no game is opened, so
    /// the shake then targets the first icon.
    /// </summary>
    protected int mLastGameIndex = 0;
    /// <summary>
    /// Passed to every IsGameOpened and last-opened query; Show replaces it.
    /// </summary>
    protected int mDogKey = 1001;
    /// <summary>
    /// Assigned only for the template keyed P001 and shown according to GameManager.HasNewDressUp.
    /// </summary>
    protected GameObject mDressNew;
    /// <summary>
    /// 生成MainGameBox
    /// </summary>
    public static MainGameBox Generate()
    {
        GameObject parent = GameObject.Find("Screen_BottomLeft");
        GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/MainGameBox", parent);
        return go.AddComponent<MainGameBox>();
    }
    void Awake()
    {
        BindInitGameObject();
    }
    void Start()
    {
        // Start runs after Awake, so a Show made before Start has run would be undone here; Show
        // should come after this point.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 绑定游戏对象的参数
    /// </summary>
    protected void BindInitGameObject()
    {
        mSwapBtn = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "SwapButton").GetComponent<UIButton>();
        mGameTem = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GameTemplate");
        mBackground = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Background");
        mScrollViewPanel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ScrollView").GetComponent<UIPanel>();

        // EventDelegate binds by method name, so renaming OnClickSwap detaches the button without
        // a compile error.
        mSwapBtn.onClick.Add(new ED(this, "OnClickSwap"));

        GameObject go;
        int width = 0;
        int space = 20;
        // The template is activated so its clones start active, and it is deactivated again once
        // the loop ends.
        mGameTem.SetActive(true);
        mGameIcons = new List<DragObject>();
        mGameHLightIcons = new List<UISprite>();
        List<GameTemplate> lsGames = GameTemplate.Lis();
        // n icons plus n-1 gaps: with 200-wide icons and 4 games, (200+20)*4-20 = 860.
        width = (mGameTem.GetComponent<UISprite>().width + space) * lsGames.Count - space;
        int screenW = (int)WJUtils.Pixel2Ngui(Screen.width);
        WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Back").GetComponent<UISprite>().width = screenW;
        // Left edge that centres the row: with screenW 1136 and a width of 860, (1136-860)>>1 =
        // 138.
        int firstPos = (screenW - width) >> 1;
        int middlePos = screenW / 2;
        // Sets the panel's clip rectangle to the row width and a height of 274, at the screen's
        // horizontal middle.
        mScrollViewPanel.SetRect(middlePos, 0, width, 274);
        mScrollViewPanel.clipOffset = Vector2.zero;
        // width is reused as each icon's offset from firstPos, and on the last icon it becomes the
        // full row width.
        width = 0;
        for (int i = 0; i < lsGames.Count; i++)
        {
            go = Instantiate(mGameTem) as GameObject;
            WJUtils.AddChild(mScrollViewPanel.gameObject, go);
            // The name is the game key; Show, OnSelectGame and the touch handlers look games up by
            // this name.
            go.name = lsGames[i].key;
            DragObject drag = go.AddComponent<DragObject>();
            // The icon stays under the finger and only gives the 3% scale touch feedback, leaving
            // dragging to the scroll view.
            drag.CanDragMove = false;
            drag.OnTouchBegin += OnTouchIconBegin;
            drag.OnMoving += OnIconMove;
            drag.OnTouchEnd += OnTouchIconEnd;
            drag.TouchEffectRotationBy = Vector3.zero;
            drag.TouchEffectPositionBy = Vector3.zero;
            drag.TouchEffectScaleBy = Vector3.one * 0.03f;
            drag.EffectDuration = 0.2f;
            UISprite tmpSprite = go.GetComponent<UISprite>();
            // The base sprite shows the unopened art; the child Icon holds the opened art, and
            // Show reveals it through fillAmount.
            tmpSprite.spriteName = lsGames[i].GameIcon_unopen;
            width = i * (tmpSprite.width + space);
            // For i=2 with a 200x150 sprite: offset 440, x = 138+100+440 = 678, y = 79.
            go.transform.localPosition = new Vector3(firstPos + tmpSprite.width / 2f + width, tmpSprite.height / 2f + 4f);
            mGameIcons.Add(drag);

            UISprite gameOpenSprite = WJUtils.FindGameObjectByName(drag.gameObject, "Icon").GetComponent<UISprite>();
            gameOpenSprite.spriteName = lsGames[i].GameIcon;
            // mGameHLightIcons runs parallel to mGameIcons, index for index.
            mGameHLightIcons.Add(gameOpenSprite);
            MainGameBoxItemLock lockObj = GetLockObj(drag.gameObject);
            if (lockObj)
            {
                lockObj.Template = lsGames[i];
                lockObj.GetFreeKey = "Game:" + lsGames[i].key;
                // The lock overlay stays hidden until Show finds the template locked.
                lockObj.gameObject.SetActive(false);
            }
            if (lsGames[i].key == "P001")
            {
                mDressNew = WJUtils.FindGameObjectByName(drag.gameObject, "New");
                mDressNew.SetActive(GameManager.Instance.HasNewDressUp);
            }
            if (i == lsGames.Count - 1)
            {
                // Closes the row: for 4 icons, 3*220+200 = 860, the same total as before.
                width = width + tmpSprite.width;
            }
        }
        mGameTem.SetActive(false);

        go = new GameObject("widget");
        WJUtils.AddChild(mScrollViewPanel.gameObject, go);
        UIWidget widget = go.AddComponent<UIWidget>();
        widget.gameObject.AddComponent<UIDragScrollView>();
        widget.autoResizeBoxCollider = true;
        widget.gameObject.AddComponent<BoxCollider>();
        widget.depth = 1;
        widget.pivot = UIWidget.Pivot.BottomLeft;
        // Covers the whole row from firstPos, using a bottom-left pivot and 96 units of height,
        // and the box collider auto-resizes to it.
        widget.width = width;
        widget.height = 96;
        widget.transform.localPosition = new Vector3(firstPos, 0, 0);
        mTouchWidget = widget;

        // A single emitter is created here and moved under whichever icon is unlocking in Show; it
        // stays off until that unlock tween ends.
        mFirstGameFx = WJUtils.InstantiatePrefab("Particles/chop02/chop02", gameObject).GetComponent<ParticleEmitter>();
        mFirstGameFx.emit = false;
    }
    protected void OnClickSwap()
    {
        Swap(null);
    }
    protected bool OnTouchIconBegin(DragObject sender)
    {
        sender.StartScale = Vector3.one;//重置，解决别的地方修改toucheffecttimescale为0时的表现错误
        mIsMoved = false;
        // Start point for the upward-swipe distance measured in OnIconMove.
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }
    protected bool OnIconMove(DragObject sender, Vector2 delta)
    {
        if (!mIsMoved)
        {
            mIsMoved = true;
        }
        // A swipe counts as a selection once it travels more than 100 NGUI units upward from where
        // the touch began; GoBack lets go of the touch, so it fires once.
        float moveToY = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y);
        if (moveToY > 100)
        {
            sender.GoBack(true);
            OnSelectGame(sender.name, GameManager.Instance.IsGameOpened(mDogKey, sender.name));
            // Ends the scroll view's press so the selecting swipe does not carry on as a drag of
            // the row.
            mScrollViewPanel.GetComponent<UIScrollView>().Press(false);
        }
        return false;
    }
    protected bool OnTouchIconEnd(DragObject sender)
    {
        // A touch that ended with no move events counts as a tap.
        if (!mIsMoved)
            OnSelectGame(sender.name, GameManager.Instance.IsGameOpened(mDogKey, sender.name));
        return false;
    }
    protected void OnSelectGame(string page, bool isOpened)
    {
        // The sound plays whether or not the game is opened.
        Common.PlaySoundEffect("Common:025");
        if (OnGameSelected != null && isOpened)
        {
            OnGameSelected(GameManager.Instance.ToPage(page));
        }
        if (!isOpened)
        {
            // A locked game gives no event; the shake instead draws attention to the highest
            // opened icon.
            ShakeLastGameIcon();
        }
    }

    protected void ShakeLastGameIcon()
    {
        // Skipped while that icon is already tweening, so repeated taps don't start overlapping
        // scale tweens.
        if (Holoville.HOTween.HOTween.IsTweening(mGameIcons[mLastGameIndex].transform))
            return;
        Holoville.HOTween.TweenParms parm = new Holoville.HOTween.TweenParms();
        parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
        parm.Prop("localScale", Vector3.one * 1.2f);
        // Second stage: after 0.5 s of EaseInBack up to 1.2, the icon returns to scale 1 with
        // EaseOutBack; it reads mLastGameIndex again when it runs.
        parm.OnComplete(delegate
        {
            parm = new Holoville.HOTween.TweenParms();
            parm.Ease(Holoville.HOTween.EaseType.EaseOutBack);
            parm.Prop("localScale", Vector3.one);
            Holoville.HOTween.HOTween.To(mGameIcons[mLastGameIndex].transform, 0.5f, parm);
        });
        Holoville.HOTween.HOTween.To(mGameIcons[mLastGameIndex].transform, 0.5f, parm);
    }
    protected MainGameBoxItemLock GetLockObj(GameObject gameIcon)
    {
        GameObject lockObj = WJUtils.FindGameObjectByName(gameIcon, "LockObj");
        // Null when the icon has no LockObj child or that child lacks the component.
        return lockObj ? lockObj.GetComponent<MainGameBoxItemLock>() : null;
    }

    /// <summary>
    /// 设置游戏控件可不可以触摸
    /// </summary>
    /// <param name="b"></param>
    protected void SetGameIconsTouchAble(bool b)
    {
        for (int i = 0; i < mGameIcons.Count; i++)
        {
            mGameIcons[i].collider.enabled = b;
        }
        mTouchWidget.collider.enabled = b;
    }
    /// <summary>
    /// 交换 缩放状态
    /// </summary>
    protected void Swap(ED_Void callback)
    {
        // Toggles between the raised and lowered states.
        Swap(!mSwapShowed, callback);
    }
    /// <summary>
    /// 交换 缩放状态
    /// </summary>
    public void Swap(bool b, ED_Void callback = null)
    {
        // Already in the requested state: the callback runs at once, with no animation and no
        // change to touch.
        if (mSwapShowed == b)
        {
            if (callback != null)
                callback();
            return;
        }
        mSwapShowed = b;

        // Stops any running slide tweens so a new swap starts from the current positions.
        Holoville.HOTween.HOTween.Kill(mBackground.transform);
        Holoville.HOTween.HOTween.Kill(mSwapBtn.transform);
        // Icons stay untouchable during the slide; only the background tween's completion turns
        // them back on and runs the callback.
        SetGameIconsTouchAble(false);
        Holoville.HOTween.TweenParms parm = new Holoville.HOTween.TweenParms();
        if (b)
        {
            // Raised state: background at 0; the button moves to (52,96) and turns 180° over 0.6
            // s, so it may still be turning when the callback runs.
            parm.Prop("localPosition", new Vector3(0, 0, 0));
            parm.Ease(Holoville.HOTween.EaseType.EaseOutBack);
            parm.OnComplete(delegate()
            {
                SetGameIconsTouchAble(true);
                if (callback != null)
                    callback();
            });
            Holoville.HOTween.HOTween.To(mBackground.transform,
                                         0.3f,
                                         parm);
            Holoville.HOTween.HOTween.To(mSwapBtn.transform, 0.3f, "localPosition",
                                         new Vector3(52, 96, 0), false,
                                         Holoville.HOTween.EaseType.EaseOutBack, 0);
            Holoville.HOTween.HOTween.To(mSwapBtn.transform, 0.6f, "localRotation",
                                         new Vector3(0, 0, 180), false,
                                         Holoville.HOTween.EaseType.EaseOutBack, 0);
        }
        else
        {
            // Lowered state: background down 136; the button returns to (52,52) and 0° rotation.
            parm.Prop("localPosition", new Vector3(0, -136, 0));
            parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
            parm.OnComplete(delegate()
            {
                SetGameIconsTouchAble(true);
                if (callback != null)
                    callback();
            });
            Holoville.HOTween.HOTween.To(mBackground.transform,
                                         0.3f,
                                         parm);
            Holoville.HOTween.HOTween.To(mSwapBtn.transform, 0.3f, "localPosition",
                                         new Vector3(52, 52, 0), false,
                                         Holoville.HOTween.EaseType.EaseInBack, 0);
            Holoville.HOTween.HOTween.To(mSwapBtn.transform, 0.6f, "localRotation",
                                         new Vector3(0, 0, 0), false,
                                         Holoville.HOTween.EaseType.EaseOutBack, 0);
        }
    }
    /// <summary>
    /// 显示窗口
    /// </summary>
    public void Show(int dogKey)
    {
        // Refreshed on each Show because the flag can change while the box is hidden.
        mDressNew.SetActive(GameManager.Instance.HasNewDressUp);
        mFirstGameFx.emit = false;
        mDogKey = dogKey;
        gameObject.SetActive(true);
        // Reset so the loop leaves the highest opened index, or 0 when none is opened.
        mLastGameIndex = 0;
        for (int i = 0; i < mGameIcons.Count; i++)
        {
            GameTemplate page = GameTemplate.Tem(mGameIcons[i].name);
            bool opened = GameManager.Instance.IsGameOpened(dogKey, mGameIcons[i].name);
            UISprite sprite = mGameIcons[i].GetComponent<UISprite>();
            sprite.spriteName = page.GameIcon_unopen;
            // Opened art fully shown or hidden; Kill stops any fill tween left from an earlier
            // Show.
            mGameHLightIcons[i].fillAmount = opened ? 1 : 0;
            Holoville.HOTween.HOTween.Kill(mGameHLightIcons[i]);
            if (opened)
                mLastGameIndex = i;
            //设置锁
            if (page.IsLocked)
            {
                MainGameBoxItemLock lockObj = GetLockObj(mGameIcons[i].gameObject);
                if (lockObj)
                {
                    lockObj.gameObject.SetActive(true);
                    lockObj.Dirty();
                }
            }
            //解锁特效
            PageNumber gamePageNum = GameManager.Instance.ToPage(mGameIcons[i].name);
            // A newly unlocked game is removed from the last-opened record, so the effect plays
            // once: the fill runs 0 to 1 over 0.45 s after a 0.6 s delay, then the icon shakes and
            // the emitter starts.
            if (GameManager.Instance.IsLastOpenedGame(dogKey, gamePageNum))
            {
                Common.PlaySoundEffect("Common:030");
                GameManager.Instance.RemoveLastOpenedGame(dogKey, gamePageNum);
                // The emitter ends up under the last icon that matches here.
                WJUtils.AddChild(mGameIcons[i].gameObject, mFirstGameFx.gameObject);
                mGameHLightIcons[i].fillAmount = 0f;
                Holoville.HOTween.TweenParms parm = new Holoville.HOTween.TweenParms();
                parm.Prop("fillAmount", 1);
                parm.Ease(Holoville.HOTween.EaseType.Linear);
                parm.Delay(0.6f);
                parm.OnComplete(delegate
                {
                    ShakeLastGameIcon();
                    mFirstGameFx.emit = true;
                });
                Holoville.HOTween.HOTween.To(mGameHLightIcons[i],
                                             0.45f,
                                             parm);
            }
        }
        // Snaps to the hidden layout with the button off to the left at x -52, then slides the
        // button in; its completion springs the panel back to zero, re-enables the button and
        // raises the bar.
        mBackground.transform.localPosition = new Vector3(0, -136, 0);
        mSwapBtn.transform.localPosition = new Vector3(-52, 52, 0);
        mSwapShowed = false;
        Holoville.HOTween.TweenParms parm2 = new Holoville.HOTween.TweenParms();
        parm2.Prop("localPosition", new Vector3(52, 52, 0));
        parm2.Ease(Holoville.HOTween.EaseType.EaseOutBack);
        parm2.OnComplete(delegate()
        {
            SpringPanel.Begin(mScrollViewPanel.gameObject, Vector3.zero, 5.0f);
            mSwapBtn.enabled = true;
            Swap(true, null);
        });
        Holoville.HOTween.HOTween.To(mSwapBtn.transform,
                                     0.3f,
                                     parm2);
        // The UIButton stays disabled until the intro slide finishes.
        mSwapBtn.enabled = false;
    }
    public void Hide()
    {
        mSwapBtn.enabled = false;
        // Lowers the bar first and then slides the button off to x -52 before deactivating; if the
        // bar is already lowered, the callback runs at once.
        Swap(false, delegate()
        {
            Holoville.HOTween.TweenParms parm = new Holoville.HOTween.TweenParms();
            parm.Prop("localPosition", new Vector3(-52, 52, 0));
            parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
            parm.OnComplete(delegate()
            {
                gameObject.SetActive(false);
            });
            Holoville.HOTween.HOTween.To(mSwapBtn.transform,
                                         0.3f,
                                         parm);
        });

    }
}


/// <summary>
/// 主页游戏配置窗口Item Lock倒计时
/// </summary>
public class MainGameBoxItemLock : LockObject
{
    /// <summary>
    /// Set by MainGameBox; Refresh does nothing while it is null.
    /// </summary>
    public GameTemplate Template;
    protected UILabel mCDLabel;
    protected override void SuperStart()
    {
        base.SuperStart();
        mCDLabel = WJUtils.FindComponent<UILabel>(gameObject, "Countdown");
        CancelInvoke("Dirty"); //修复由于多key情况造成多次调用Dirty方法
        // Refreshes every second, starting one second from now.
        InvokeRepeating("Dirty", 1f, 1f);
    }

    protected override void Refresh()
    {
        if (Template == null)
            return;
        bool purchased = Common.IsGamesPurchased();
        // The label treats cd as seconds: 3725 formats as 01:02:05.
        long cd = GameManager.Instance.QueryGameCD(Template.key, Template.CDTime);
        if (purchased || cd <= 0)
        {
            // On the first refresh an already-unlocked overlay just disappears; on later ones the
            // sound and particles mark the unlock.
            if (!mIsFirstDo)
            {
                if (!Common.IsPlaySoundEffect("Common:027"))
                    Common.PlaySoundEffect("Common:027");
                // The particle is moved up to the icon so it outlives this overlay's destruction.
                WJUtils.InstantiatePrefab("Particles/Lock/Lock", gameObject).transform.parent = gameObject.transform.parent;
            }
            // Unity destroys at the end of the frame, so the lines below still run.
            DestroyObject(gameObject);
            mCurState = State.Unlocked;

            mCDLabel.text = "00:00";
        }
        else
        {
            // A locked game with time left keeps its lock object visible.
            if (LockObj)
            {
                if (!LockObj.activeSelf)
                    LockObj.SetActive(true);
            }
            mCurState = State.WaitUnLock;
            mCDLabel.text = string.Format("{0:00}:{1:00}:{2:00}", cd / 3600, (cd / 60) % 60, cd % 60);
        }
        // Later refreshes count as unlocks seen live, which play the sound and the particles.
        mIsFirstDo = false;
    }

}
