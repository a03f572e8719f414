/*
 * Shows a chain of pop-ups, one per icon, in order. Popup stores the icons, index and final
 * callback in static fields. Each pop-up's hide event calls PopupRecursively, which opens the next
 * pop-up or, after the last one, runs the final callback. Each pop-up scales its icon in, then
 * after a second flies it toward a point near the bottom-right screen corner while fading its
 * mask. It destroys itself one second after that flight.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
///     游戏通关弹框效果
/// </summary>
public class GameGetPopup : PopupBoxBase
{
    public string Icon = "";

    protected UnityEngine.Vector3 mDestPos = UnityEngine.Vector3.zero;

    protected UISprite mGameIcon;
    protected UISprite mEffectLight;
    protected UnityEngine.GameObject mEffect;

    public event PopupBoxBase.EventPopupBoxBase OnHidePopup;
    /// <summary>
    /// Static, so only one chain runs at a time; calling Popup again resets the index and replaces
    /// the callback of any chain still running.
    /// </summary>
    protected static string[] s_icons;
    protected static int s_index = 0;
    protected static PopupBoxBase.EventPopupBoxBase s_onpopup_over;

    public static void Popup(string[] icons, PopupBoxBase.EventPopupBoxBase callback)
    {
        s_icons = icons;
        s_index = 0;
        s_onpopup_over = callback;

        PopupRecursively();
    }

    protected static void PopupRecursively()
    {
        // With an empty array the final callback runs at once, and no pop-up is created.
        if (s_index == s_icons.Length)
        {
            if (s_onpopup_over != null)
                s_onpopup_over();
        }
        else
        {
            PopupIcon(s_icons[s_index], PopupRecursively);
            // The index is advanced right after the pop-up is created; the pop-up calls back into
            // PopupRecursively only after its animations and OnDestroyMe, so the next call reads
            // the next icon.
            s_index++;
        }
    }

    protected static void PopupIcon(string icon, PopupBoxBase.EventPopupBoxBase callback)
    {
        var go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/GameGetPopup", UnityEngine.GameObject.Find("UI Root"), true);
        var gg = go.AddComponent<GameGetPopup>();
        gg.Icon = icon;
        gg.OnHidePopup += callback;
        gg.Show(0);
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();

        mGameIcon = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GameGetIcon").GetComponent<UISprite>();
        mEffectLight = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GameGet01").GetComponent<UISprite>();
        mEffect = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GameGet02");

        mDestPos = UnityEngine.GameObject.Find("Screen_BottomRight").transform.localPosition;

        // The fly-to target is the bottom-right anchor's local position moved 80 left and 72 up.
        // mEffect is placed there too in OnBeginShow.
        mDestPos += new UnityEngine.Vector3(-80, 72, 0);
    }

    /// <summary>
    /// Hides the icon (alpha 0, scale 0) so OnShowedOver can animate it in.
    /// </summary>
    protected override void OnBeginShow()
    {
        mGameIcon.spriteName = Icon;
        mGameIcon.MakePixelPerfect();
        mGameIcon.alpha = 0;
        mGameIcon.transform.localScale = UnityEngine.Vector3.zero;

        mEffect.transform.localPosition = mDestPos;
    }

    protected override void OnShowedOver()
    {
        Common.PlaySoundEffect("Main:010");
        if (Icon.Contains("main_game"))
        {
            Common.PlaySoundEffect("Main:013");
        }
        base.OnShowedOver();

        // The timeline: the icon fades in over 0.15s while scaling to 1 over 0.3s. After a further
        // 1s delay the mask fades to 0.01 over 0.3s, and the icon flies, spins and shrinks over
        // 0.5s. It then fades out, and OnDestroyMe runs one second later.
        TweenParms param = new TweenParms();
        param.Prop("alpha", 1);
        param.Delay(0);
        param.OnComplete(() =>
                         {
                             param = new TweenParms();
                             param.Prop("alpha", 0.01f);
                             param.Delay(1);
                             param.OnComplete(() =>
                                              {
                                                  // Once the mask has faded, the icon and the light
                                                  // are pushed to negative depths.
                                                  mGameIcon.depth = -1;
                                                  mEffectLight.depth = -2;
                                              });

                             HOTween.To(mMask, 0.3f, param);

                             param = new TweenParms();
                             param.Prop("localPosition", mDestPos);
                             // A relative full turn and a scale shrunk to nothing while it flies to
                             // the corner.
                             param.Prop("localRotation", new UnityEngine.Vector3(0, 0, -360), true);
                             param.Prop("localScale", UnityEngine.Vector3.zero);
                             param.Ease(EaseType.Linear);
                             param.Delay(1);
                             param.OnComplete(() =>
                                              {
                                                  HOTween.To(mGameIcon, 0.3f, "alpha", 0);
                                                  Invoke("OnDestroyMe", 1);
                                              });

                             HOTween.To(mGameIcon.transform, 0.5f, param);
                         });

        HOTween.To(mGameIcon, 0.15f, param);
        HOTween.To(mGameIcon.transform, 0.3f, "localScale", UnityEngine.Vector3.one, false, EaseType.EaseOutBack, 0);
    }

    /// <summary>
    /// Fires the hide event before destroying the object; in a chain that event opens the next
    /// pop-up.
    /// </summary>
    protected void OnDestroyMe()
    {
        if (OnHidePopup != null)
            OnHidePopup();
        UnityEngine.Object.Destroy(gameObject);
    }
}
