/*
 * A modal message box showing either Yes/No or a single OK button, created from a prefab under the
 * UI root by the static helpers. ShowDialog instantiates it, Init stores the callback and toggles
 * the buttons, and Show, optionally after a delay, fades in the mask and scales the content up
 * with tweens. Any button click starts the closing animation and reports a result to the callback;
 * the object is destroyed when the animation ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville;
using Holoville.HOTween.Core;

public class MessageBoxDialog : MonoBehaviour
{
    public enum MessageBoxResult
    {
        Yes, No, OK
    }
    public enum MessageBoxType
    {
        YesNo, OK
    }

    public delegate void OnMessageBoxCallbackDelegate(MessageBoxResult result);

    public 	UILabel    LabelText;
    public 	UIButton   ButtonYes;
    public 	UIButton   ButtonNo;
    public 	UIButton   ButtonOK;

    public	UISprite	Mask;

    /// <summary>
    /// May be null. It is invoked at most once per click, after Hide has already started.
    /// </summary>
    private OnMessageBoxCallbackDelegate m_callback = null;

    public static void ShowMessageYesNo(string text, OnMessageBoxCallbackDelegate callback = null, float delay = 0)
    {
        ShowDialog(MessageBoxType.YesNo, text, callback, delay);
    }

    public static void ShowMessage(string text, OnMessageBoxCallbackDelegate callback = null, float delay = 0)
    {
        ShowDialog(MessageBoxType.OK, text, callback, delay);
    }

    private static void ShowDialog(MessageBoxType mtype, string text, OnMessageBoxCallbackDelegate callback, float delay)
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject obj = NGUITools.AddChild(uiRoot, Resources.Load("UI/Base1/Prefabs/MessageBox") as GameObject);
        MessageBoxDialog dialog = obj.GetComponent<MessageBoxDialog>();
        obj.transform.localPosition -= Vector3.forward * 400;
        dialog.Init(mtype, text, callback);
        dialog.Show(delay);
    }

    public void Init(MessageBoxType mtype, string text, OnMessageBoxCallbackDelegate callback)
    {
        this.m_callback = callback;

        LabelText.text = text;
        // YesNo shows Yes and No and hides OK, and OK does the reverse, so only one set of buttons
        // is visible.
        ButtonYes.gameObject.SetActive(mtype == MessageBoxType.YesNo);
        ButtonNo.gameObject.SetActive(mtype == MessageBoxType.YesNo);
        ButtonOK.gameObject.SetActive(mtype == MessageBoxType.OK);
    }

    public void Show(float delay)
    {
        if (delay <= 0)
        {
            DoShow();
        }
        else
        {
            // With a delay, the content stays hidden until Invoke calls DoShow by its string name.
            // The mask is not hidden here, so it keeps its prefab look meanwhile.
            GameObject viewTip = transform.Find("Content").gameObject;
            viewTip.gameObject.SetActive(false);
            Invoke("DoShow", delay);
        }
    }
    private void DoShow()
    {
        Common.PlaySoundEffect("Common:popup");

        UIWidget widget = transform.Find("Content").gameObject.GetComponent<UIWidget>();
        widget.gameObject.SetActive(true);
        widget.alpha = 1;
        // Content starts at 1% scale, so the EaseOutBack tween to full size overshoots slightly
        // and then settles. Over the same 0.4 seconds the mask fades from 0 to 0.4 alpha.
        widget.transform.localScale = Vector3.one * 0.01f;

        Mask.alpha = 0;

        HOTween.To(Mask, 0.4f, "alpha", 0.4f);
        HOTween.To(widget.transform, 0.4f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0);
    }

    public void Hide()
    {
        Common.PlaySoundEffect("Common:close");
        // Colliders are turned off first, so a second click during the 0.4 second close tween
        // cannot fire the callback again.
        ButtonYes.collider.enabled = false;
        ButtonNo.collider.enabled = false;
        ButtonOK.collider.enabled = false;

        UIWidget widget = transform.Find("Content").gameObject.GetComponent<UIWidget>();

        HOTween.To(Mask, 0.4f, "alpha", 0);
        // The object is destroyed only when the shrink tween completes.
        HOTween.To(widget.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 0.01f).Ease(EaseType.EaseInBack).OnComplete(() => { Destroy(gameObject); }));
    }

    public void OnButtonClick()
    {
        // Hide runs before the callback, so the callback may open another box while this one
        // animates out.
        Hide();

        string name = UIButton.current.name;
        if (name == "Yes")
        {
            if (m_callback != null)
            {
                m_callback(MessageBoxResult.Yes);
            }
        }
        else if (name == "No")
        {
            if (m_callback != null)
            {
                m_callback(MessageBoxResult.No);
            }
        }
        else if (name == "Ok")
        {
            if (m_callback != null)
            {
                m_callback(MessageBoxResult.OK);
            }
        }
        else
        {
            // A click from a button with any other name is reported as OK, so the callback only
            // ever receives a defined result.
            if (m_callback != null)
            {
                m_callback(MessageBoxResult.OK);
            }
        }
    }
}
