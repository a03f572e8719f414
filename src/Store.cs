/*
 * A store popup, together with static entry points and static events. ShowMainStore and
 * ShowMiniStore each show a message box whose callback sets the IAP-disabled flag from network
 * availability and raises OnStorePurchasedCallback. When a Store instance starts, it wires its
 * buttons, records whether ads were visible and shows itself. StoreItem children register in
 * StoreItems and send purchase results back through OnNotifyIapCallback, which marks every item
 * dirty, notifies listeners and closes the store shortly after everything is owned.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Store : PopupBoxBase
{
    /// <summary>
    /// These tags are passed to the IAP calls and checked in OnNotifyIapCallback to tell restores
    /// from purchases.
    /// </summary>
    public const int RESTORE_TAG = 9001;
    public const int PURCHASED_TAG = 9002;

    public enum StoreType
    {
        Games,
        Dogs,
        Items,
        Dresses
    }

    /// <summary>
    /// Filled by StoreItem.Start at runtime, not in the inspector.
    /// </summary>
    [HideInInspector]
    public List<StoreItem> StoreItems = new List<StoreItem>();
    [HideInInspector]
    public StoreType Type = StoreType.Dogs;
    [HideInInspector]
    public string DogKey = string.Empty;

    /// <summary>
    /// Captured at start so that ads hidden while the store shows are brought back on close only if
    /// they were visible before.
    /// </summary>
    protected bool mIsAdsVisible = false;

    protected UIButton mBtnRestore = null;
    protected UIButton mBtnBuyAll = null;
    protected UIButton mBtnGetFree = null;
    protected UIButton mBtnClose = null;

    public delegate void EventStore();

    /// <summary>
    /// Both events are static, so subscribers must detach themselves, as PopupMenu does in
    /// OnDestroy.
    /// </summary>
    public static event EventStore OnHide;
    public static event EventStore OnStorePurchasedCallback;

    public static void ShowMainStore()
    {
        MessageBoxDialog.ShowMessage("请连接网络后免费解锁!", 
                         (MessageBoxDialog.MessageBoxResult RESULT) => 
                         { 
                             // Runs when the box is dismissed. It sets the IAP-disabled flag to
                             // whether a network is available, then notifies purchase listeners so
                             // they refresh.
                             WJUtils.SetIapDisabled(WJUtils.IsNetworkAvailable());
                             NotifyPurchasedCallback();
                         });
    }

    public static void ShowMiniStore(StoreType type, string dogKey = "")
    {
        MessageBoxDialog.ShowMessage("请连接网络后免费解锁!", 
                         (MessageBoxDialog.MessageBoxResult RESULT) => 
                         { 
                             WJUtils.SetIapDisabled(WJUtils.IsNetworkAvailable());
                             NotifyPurchasedCallback();
                         });
    }

    public static void NotifyPurchasedCallback()
    {
        if(OnStorePurchasedCallback != null)
        {
            OnStorePurchasedCallback();
        }
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        Init();

        mIsAdsVisible = WJUtils.IsAdsVisible();
        // Init runs before Show, so the buttons are wired and the Type-dependent visibility is set
        // before the popup appears.
        Show(0.1f, null);

        Common.StopSoundEffect("Main:002");
    }

    protected override void OnBeginShow()
    {
        base.OnBeginShow();
        if(mIsAdsVisible)
        {
            WJUtils.HideAds();
        }
    }

    protected override void OnHidedOver()
    {
        base.OnHidedOver();
        if (mIsAdsVisible)
        {
            Common.ShowAdsLastPos();
        }
    }

    protected void OnClickRestore()
    {
        WJUtils.InAppRestore(RESTORE_TAG, OnNotifyIapCallback);
    }

    protected void OnClickClose()
    {
        // Cancels any pending auto-close from OnNotifyIapCallback, so a manual close does not
        // start a second hide.
        CancelInvoke("OnClickClose");
        Hide(() => 
        {
            if(OnHide != null)
            {
                OnHide();
            }
            // The store is destroyed 0.3 seconds after the hide finishes, once the OnHide
            // listeners have run.
            Destroy(gameObject, 0.3f);
        }, false);
    }

    protected void OnClickBuyAll()
    {
        Hide(() => 
        {
            Destroy(gameObject);
            // This store is hidden and destroyed before ShowMainStore shows its message box.
            ShowMainStore();
        }, false);        
    }

    protected void OnClickGetFree()
    {
        Hide(() => 
        {
            Destroy(gameObject);
            GetFreePanel.Popup(DogKey);
        }, false);
    }

    public void OnNotifyIapCallback(int callbackTag, string callbackValue)
    {
        // A restore counts only when it reports "R", while a purchase callback counts whatever its
        // value.
        if(callbackTag == PURCHASED_TAG || (callbackTag == RESTORE_TAG && callbackValue == "R"))
        {
            for (int i = 0; i < StoreItems.Count; i++)
            {
                // Marks each item dirty; StoreItem overrides Refresh to redraw its price or
                // purchased badge.
                StoreItems[i].Dirty();
            }
            if (OnStorePurchasedCallback != null)
            {
                OnStorePurchasedCallback();
            }

            if(Common.IsInAppPurchased())
            {
                CancelInvoke("OnClickClose");
                // Cancelling before invoking leaves a single pending close one second later, even
                // if several callbacks arrive in a row.
                Invoke("OnClickClose", 1.0f);
            }
        }
    }

    protected void Init()
    {
        // The Close child is required, and GetComponent fails if it is missing. The other buttons
        // are optional.
        mBtnClose = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Close").GetComponent<UIButton>();
        mBtnClose.onClick.Add(new EventDelegate(OnClickClose));

        GameObject btnObj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Restore");
        if(btnObj != null)
        {
            mBtnRestore = btnObj.GetComponent<UIButton>();
            mBtnRestore.onClick.Add(new EventDelegate(OnClickRestore));
        }

        btnObj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "BuyAll");
        if(btnObj != null)
        {
            mBtnBuyAll = btnObj.GetComponent<UIButton>();
            mBtnBuyAll.onClick.Add(new EventDelegate(OnClickBuyAll));
        }

        btnObj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GetFree");
        if(btnObj != null)
        {
            string price = Common.GetProductDescription(StoreTemplate.Tem("GetAll").IapId);
            // An empty description becomes "1", which passes the check below.
            price = (price == string.Empty) ? "1" : price;
            // Get-free is offered only in the dogs store, and only when the description's last
            // character is not '0'. For example, "0" hides the button and "1" keeps it.
            if (Type == StoreType.Dogs && (price[price.Length - 1] != '0'))
            {
                mBtnGetFree = btnObj.GetComponent<UIButton>();
                mBtnGetFree.onClick.Add(new EventDelegate(OnClickGetFree));
            }
            else
            {
                btnObj.SetActive(false);
            }
        }

        if(mBtnRestore != null)
        {
            // Restore is always hidden, even after being wired above.
            mBtnRestore.gameObject.SetActive(false);
        }
    }
}
