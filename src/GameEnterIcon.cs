/*
 * Shows a button in the bottom-right corner that slides on screen when shown and back off when
 * hidden. Show can swap its sprite, with a star effect when it replaces an earlier sprite.
 * OnClickBtn fires only while the button is shown.
 */
using Holoville.HOTween;
using UnityEngine;

public class GameEnterIcon:MonoBehaviour
{
    protected UIButton mButton;
    protected UISprite mSprite;

    protected bool mIsShowed = false;
    protected string mLastSpr = string.Empty;
    
    private const float s_effect_duration = 0.3f;

    public static GameEnterIcon Generate()
    {
        var go = GameObject.Find("Screen_BottomRight");

        go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/GameIcon", go, true);
        // Starts at x = 76, the same spot Hide moves to, so the button begins out of sight until
        // Show slides it to x = -76.
        go.transform.localPosition = new Vector3(76, 76, 0);
        return go.AddComponent<GameEnterIcon>();
    }
    public event ED_Void OnClickBtn;
    void Awake()
    {
        mButton = gameObject.GetComponent<UIButton>();
        mSprite = gameObject.GetComponent<UISprite>();
    }
    
    void OnClick()
    {
        // Clicks during or after Hide are ignored, because Hide clears mIsShowed right away.
        if(mIsShowed && OnClickBtn != null)
        OnClickBtn();

    }

    public void Show(string spriteName)
    {
        // Kills any running slide first so a Hide still in progress does not fight the new tween.
        HOTween.Kill(transform);
        HOTween.To(transform, s_effect_duration, "localPosition", new Vector3(-76, 76, 0), false, EaseType.EaseOutBack, 0);
        if (mLastSpr != spriteName)
        {
            // No star effect on the first sprite set, while mLastSpr is still empty; only a real
            // change of sprite gets one.
            if(mLastSpr != string.Empty)
            WJUtils.InstantiatePrefab("Particles/Star/Star_05", gameObject, true);
            mLastSpr = spriteName;
            mButton.normalSprite = spriteName;
            mSprite.spriteName = spriteName;
        }
        mIsShowed = true;
    }

    public void Hide()
    {
        mIsShowed = false;
        HOTween.Kill(transform);
        HOTween.To(transform, s_effect_duration, "localPosition", new Vector3(76, 76, 0), false, EaseType.EaseInBack, 0);
    }

}
