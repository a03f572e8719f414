/*
 * Drives a bottom-left photo shortcut button that slides in and out and shows a 'new' badge while
 * GameManager reports new dress-ups. Awake sets the badge state at once, then polls the flag every
 * second and tweens the badge only when the flag changes. A click raises OnClick and clears the
 * flag, so the badge hides on a later poll.
 */
using UnityEngine;
using Holoville.HOTween;

public class TakePhotoShortCut : MonoBehaviour
{
    public ED_Void OnClick;

    protected UIButton mIconBtn;
    protected UISprite mNewIcon;
    /// <summary>
    /// Holds the badge's target state, so ShowNew and HideNew start tweens only when it changes.
    /// </summary>
    protected bool mIsShowNew;

    public static TakePhotoShortCut Generate()
    {
        GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/TakePhotoShortCut", GameObject.Find("UI Root/Screen_BottomLeft"), true);
        return go.AddComponent<TakePhotoShortCut>();
    }

    private void Awake()
    {
        mNewIcon = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "new").GetComponent<UISprite>();
        mIconBtn = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Icon").GetComponent<UIButton>();
        mIconBtn.onClick.Add(new EventDelegate(this, "OnClickIcon"));

        // Starts 148 units left of its resting spot; Show slides it to zero.
        gameObject.transform.localPosition = new Vector3(-148, 0, 0);

        InvokeRepeating("RefreshNewIcon", 1, 1);

        // The first state is set without tweens, so the badge does not animate when the button
        // appears.
        if (Singleton<GameManager>.Instance.HasNewDressUp)
        {
            mNewIcon.alpha = 1;
            mNewIcon.transform.localScale = Vector3.one;
            mIsShowNew = true;
        }
        else
        {
            mNewIcon.alpha = 0;
            mNewIcon.transform.localScale = Vector3.zero;
            mIsShowNew = false;
        }
    }

    protected void RefreshNewIcon()
    {
        if (Singleton<GameManager>.Instance.HasNewDressUp)
        {
            ShowNew();
        }
        else
        {
            HideNew();
        }
    }

    protected void OnClickIcon()
    {
        if (OnClick != null)
        {
            OnClick();
        }
        // The flag is cleared after listeners run, so they still see it set.
        Singleton<GameManager>.Instance.HasNewDressUp = false;
    }


    protected void ShowNew()
    {
        if (mIsShowNew) { return; }

        // Both the alpha and scale tweens are killed first, so a fade in progress cannot fight the
        // new one.
        HOTween.Kill(mNewIcon.transform);
        HOTween.Kill(mNewIcon);
        HOTween.To(mNewIcon, 0.3f, "alpha", 1);
        HOTween.To(mNewIcon.transform, 0.3f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0f);

        mIsShowNew = true;
    }

    protected void HideNew()
    {
        if (!mIsShowNew) { return; }
        HOTween.Kill(mNewIcon.transform);
        HOTween.Kill(mNewIcon);
        HOTween.To(mNewIcon, 0.3f, "alpha", 0);
        HOTween.To(mNewIcon.transform, 0.3f, "localScale", Vector3.zero, false, EaseType.EaseInBack, 0f);

        mIsShowNew = false;
    }

    /// <summary>
    /// Slides in only when page P001 is open for dogKey; otherwise it slides out, even when it is
    /// already hidden.
    /// </summary>
    public void Show(int dogKey)
    {
        if (Singleton<GameManager>.Instance.IsGameOpened(dogKey, PageNumber.P001))
        {
            HOTween.Kill(transform);
            HOTween.To(transform, 0.3f, "localPosition", Vector3.zero, false, EaseType.EaseOutBack, 0f);
        }
        else
            Hide();
    }

    public void Hide()
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.3f, "localPosition", new Vector3(-148, 0, 0), false, EaseType.EaseInBack, 0f);
    }
}
