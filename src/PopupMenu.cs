/*
 * Bridges the shared popup menu to the scene. It forwards menu buttons to its own events or to
 * store, info and leaderboard actions, and dims the screen with a full-screen mask while the menu
 * is open. Start subscribes to store purchases and to menu open and close, builds the hidden mask,
 * and removes the store and more-games buttons when they no longer apply. Touching the mask closes
 * the menu, and the close handler fades the mask out before hiding it.
 */
using UnityEngine;

public class PopupMenu : MonoBehaviour
{
    protected DragObject mMask;

    public delegate void EventParamNull();

    public event EventParamNull OnClickGoHome;
    public event EventParamNull OnClickTakePhoto;

    public event EventParamNull OnPurchased;
    public event EventParamNull OnMenuOpen;
    public event EventParamNull OnMenuClose;

    private void Start()
    {
        // The store event is static, so this subscription must be removed in OnDestroy; otherwise
        // the destroyed component would keep being called.
        Store.OnStorePurchasedCallback += OnStoreCallback;

        LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
        LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;

        CreateMaskSprite();

        // Once everything is bought, the store button is dropped here at start, and
        // OnStoreCallback repeats this check after later purchases.
        if (Common.IsInAppPurchased())
        {
            LBPopupMenu.Current.RemoveButton("but_store");
        }

        if(!WJUtils.IsMoreGameEnabled())
        {
            LBPopupMenu.Current.RemoveButton("but_mgame");
        }
    }

    private void OnDestroy()
    {
        Store.OnStorePurchasedCallback -= OnStoreCallback;
    }

    private void CreateMaskSprite()
    {
        UISprite mask = NGUITools.AddSprite(gameObject, LBPopupMenu.Current.ButtonAtlas, "none");
        // Sits 50 depth units below the menu buttons, so it draws behind them.
        mask.depth = LBPopupMenu.Current.ButtonDepth - 50;
        // Starts as fully transparent black; OnOpenPopupMenu tweens it to 0.3 alpha to dim the
        // screen.
        mask.color = new Color(0, 0, 0, 0);
        mMask = mask.gameObject.AddComponent<DragObject>();
        mMask.NoTouchEffect = true;
        mMask.CanDragMove = false;
        mMask.TouchIncreaseZorder = 0;
        // The 2999 by 2999 scale makes the sprite big enough to catch touches anywhere around the
        // menu.
        mMask.transform.localScale = new Vector3(2999, 2999, 1);

        // Starts inactive and disabled, so it takes no touches until the menu opens.
        mMask.gameObject.SetActive(false);
        mMask.enabled = false;
        mMask.OnTouchBegin += OnTouchMaskSprite;
        mMask.name = "Mask";
    }

    private bool OnTouchMaskSprite(DragObject sender)
    {
        LBPopupMenu.Current.CloseMenu(true);
        mMask.RemoveEventFocus();

        return true;
    }

    private void OnOpenPopupMenu()
    {
        mMask.enabled = true;
        mMask.gameObject.SetActive(true);
        UISprite spr = mMask.GetComponent<UISprite>();

        // Killing tweens on the sprite first stops a pending close fade. That fade's completion
        // would otherwise deactivate the mask that was just reopened.
        Holoville.HOTween.HOTween.Kill(spr);
        Holoville.HOTween.HOTween.To(spr, 0.3f, new Holoville.HOTween.TweenParms().Prop("color", new Color(0, 0, 0, 0.3f)));

        if (OnMenuOpen != null)
        {
            OnMenuOpen();
        }
    }

    private void OnClosePopupMenu()
    {
        UISprite spr = mMask.GetComponent<UISprite>();

        Holoville.HOTween.HOTween.Kill(spr);
        // The mask stays active and touchable until the fade finishes, and only then is it
        // disabled and hidden.
        Holoville.HOTween.HOTween.To(spr, 0.3f, new Holoville.HOTween.TweenParms().Prop("color", new Color(0, 0, 0, 0.0f)).OnComplete(() =>
        {
            mMask.enabled = false;
            mMask.gameObject.SetActive(false);
        }));

        if (OnMenuClose != null)
        {
            OnMenuClose();
        }
    }

    private void OnStoreCallback()
    {
        // Listeners hear about the purchase first, and then the store button is removed if
        // everything is now owned.
        if (OnPurchased != null)
        {
            OnPurchased();
        }

        if (Common.IsInAppPurchased())
        {
            LBPopupMenu.Current.RemoveButton("but_store");
        }
    }

///////////////////////////////////////////////////////////////////////菜单事件
    public void OnPopupMenuClick(LBPopupMenu popupMenu)
    {
        // Dispatches on the clicked button's name. The menu and mic buttons only play a sound
        // here.
        if (UIButton.current.name == "but_pic")
        {
            if(OnClickTakePhoto != null)
            {
                OnClickTakePhoto();
            }
        }
        else if (UIButton.current.name == "but_home")
        {
            Common.PlaySoundEffect("Common:button");
            if(OnClickGoHome != null)
            {
                OnClickGoHome();
            }
        }
        else if (UIButton.current.name == "but_store")
        {
            Store.ShowMainStore();
            // The store's message box is requested first, and the menu is closed afterwards.
            LBPopupMenu.Current.CloseMenu(false);
        }
        else if(UIButton.current.name == "but_meue")
        {
            Common.PlaySoundEffect("Common:button");
        }
        else if (UIButton.current.name == "but_mic_o")
        {
            Common.PlaySoundEffect("Common:button");
        }
        else if (UIButton.current.name == "but_mgame")
        {
            Common.PlaySoundEffect("Common:button");
            WJUtils.ShowMoreGameDialog("YOUR_MOREGAME_APP_ID", "market://search?q=examplestudio&c=apps");
        }
        else if (UIButton.current.name == "but_info")
        {
            // The info and app buttons open the same dialog.
            InfoDialog.ShowDialog();
        }
        else if (UIButton.current.name == "but_app")
        {
            InfoDialog.ShowDialog();
        }
        else if (UIButton.current.name == "but_gamecenter")
        {
            Common.PlaySoundEffect("Common:button");
            WJUtils.GameCenterShowLeaderBoard();
        }
    }
///////////////////////////////////////////////////////////////////////菜单事件结束
}
