/*
 * A popup whose buttons close it, open a web page, redeem a gift code, send feedback mail or
 * prompt for a rating, chosen by the clicked button's name. ShowDialog loads the prefab from
 * resources, adds it under the UI root and shows it at once.
 */
using UnityEngine;

public class InfoDialog : PopupBoxBase
{
    public InfoDialog()
        : base()
    {
    }

    public static void ShowDialog()
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        uiRoot = NGUITools.AddChild(uiRoot, Resources.Load("UI/Base/Prefabs/InfoDialog") as GameObject);
        uiRoot.GetComponent<InfoDialog>().Show(0f, null);
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        mPopType = WJAction.DialogAnimationType.Scale;
    }

    public void OnButtonClick()
    {
        // Dispatches on the GameObject name of the button NGUI reports as just clicked. A button
        // renamed in the prefab matches no branch and does nothing.
        string name = UIButton.current.name;
        if(name == "ButtonClose")
        {
            Hide(null, true);
        }
        else if(name == "ButtonFacebook")
        {
            WJUtils.OpenURL("http://studio.example/t+wxhp");
        }
        else if(name == "ButtonConvert")
        {
            // The handler is set before the redemption flow opens. On success it marks the
            // all-in-one product purchased, tells store listeners, disables this button and then
            // clears itself, so it runs once.
            WJUtils.OnHuaWeiGiftCodeSuccessed = () =>
            {
                WJUtils.SetInAppPurchased(StoreTemplate.Tem("GetAll").IapId, true);
                Store.NotifyPurchasedCallback();
                WJUtils.FindComponent<UIButton>(gameObject, "ButtonConvert").isEnabled = false;
                WJUtils.OnHuaWeiGiftCodeSuccessed = null;
            };
            
            WJUtils.OpenHuaWeiGiftCode();
        }
        else if (name == "ButtonEmail")
        {
            // The single argument packs the recipient and the subject into one pipe-separated
            // string, with the app version appended.
            WJUtils.SendEMail("contact@studio.example|关于 公主宠物城堡皇家小狗 的反馈!(Android) V" + WJUtils.GetThisAppVerName());
        }
        else if (name == "ButtonRate")
        {
            WJUtils.PromptForRating(string.Empty,
                                    "If you like this game please rate it to keep free updates coming. Thanks!",
                                    "https://play.google.com/store/apps/details?id=com.example.royalpuppy", false);
        }
    }
}
