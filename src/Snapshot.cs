/*
 * Handles the photo screen's buttons: sharing, emailing, or saving the last screenshot to the
 * system album, and raising OnClickClose so the owner can close the screen. Each branch plays a
 * sound first.
 */
using UnityEngine;

public class Snapshot : MonoBehaviour
{
    public delegate void EventClose();
    public event EventClose OnClickClose;

    private void OnSnapshotButtonClick()
    {
        string name = UIButton.current.name;
        if (name == "ButtonShare")
        {
            Common.PlaySoundEffect("Common:button");
            // Each action saves the last screenshot again and passes on the returned string. For
            // email, that string is appended as the last pipe-separated field.
            WJUtils.SharePhoto(WJUtils.SaveLastScreenshot(false), string.Empty, "YOUR_SHARE_APP_ID");
        }
        else if (name == "ButtonEmail")
        {
            Common.PlaySoundEffect("Common:button");
            WJUtils.SendEMail("|公主宠物城堡皇家小狗!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: https://play.google.com/store/apps/details?id=com.example.royalpuppy|" + WJUtils.SaveLastScreenshot(false));
        }
        else if (name == "ButtonPhotos")
        {
            Common.PlaySoundEffect("Common:button");
            WJUtils.SaveLastScreenshotToSystemAlbum("RoyalPuppy");
        }
        else if (name == "ButtonClose")
        {
            Common.PlaySoundEffect("Common:close");
            if(OnClickClose != null)
            {
                OnClickClose();
            }

        }
    }
}
