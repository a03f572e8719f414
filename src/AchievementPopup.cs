/*
 * Builds and runs the achievement panel for one dog: a gift box, four dress-reward slots and six
 * game rows showing how many times each achievement game has been finished. Generate instantiates
 * the prefab, PopupPanel stores the dog key, state, entry icon and hide callback, and then Show
 * runs OnBeginShow, which rebuilds the gift box, dress slots and game rows from DogTemplate,
 * GameTemplate and GameManager. In the Completed state, touching the gift box calls TakeGift,
 * which grants the dresses and plays the open animation; the dresses appear when that animation
 * ends. OnClickClose stops running tweens and hides the panel.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
///     成就界面
/// </summary>
public class AchievementPopup : PopupBoxBase
{
    protected AchievementEnter mEnterIcon;

    protected UIButton mCloseBtn;
    protected GameObject mGiftBoxRoot;

    protected Entity mGiftBox;
    protected UILabel mAchComplTimes;
    protected ParticleSystem mGiftIdleFx;

    protected PopupBoxBase.EventPopupBoxBase mOnAchHide;
    /// <summary>
    /// Four dress slots, bound to children Gift01..Gift04; ShowDress fills them in index order from
    /// the dog's gift list.
    /// </summary>
    protected UISprite[] mGiftDresses = new UISprite[4];
    /// <summary>
    /// The six-element arrays are parallel: index i holds the parts of child Item0(i+1), so
    /// RefreshItems can show at most six achievement games.
    /// </summary>
    protected UISprite[] mTimeBoxes = new UISprite[6];
    protected UILabel[] mTimeLabels = new UILabel[6];
    protected UISprite[] mGameIcons = new UISprite[6];
    protected UISprite[] mGameGrayIcons = new UISprite[6];
    protected UISprite[] mGetIcons = new UISprite[6];
    /// <summary>
    /// Only attaches the component under Screen_Center; PopupPanel must be called afterwards to set
    /// the dog and state and to show the panel.
    /// </summary>
    public static AchievementPopup Generate()
    {
        var go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/AchievementPopup", GameObject.Find("UI Root/Screen_Center"), true);

        return go.AddComponent<AchievementPopup>();
    }

    protected UISprite mDogIcon;
    protected int mDogKey = 1001;
    protected AchievementState mState = AchievementState.CompleteAndTakeGift;

    /// <summary>
    /// All four fields are stored before base.Show because OnBeginShow reads them when the panel
    /// starts to appear.
    /// </summary>
    public void PopupPanel(int dogKey, AchievementState state, AchievementEnter enterIcon,
                           PopupBoxBase.EventPopupBoxBase callback, float delay = 0)
    {
        mDogKey = dogKey;
        mState = state;
        mEnterIcon = enterIcon;
        mOnAchHide = callback;
        base.Show(delay);
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();

        mCloseBtn = this.Bind<UIButton>(this.gameObject, "CloseBtn");
        mCloseBtn.onClick.Add(new EventDelegate(this, "OnClickClose"));

        mDogIcon = this.Bind<UISprite>(this.gameObject, "icon_dog");
        mAchComplTimes = this.Bind<UILabel>(this.gameObject, "AchLab");
        mGiftIdleFx = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Gift_idle").GetComponent<ParticleSystem>();
        mGiftIdleFx.gameObject.SetActive(false);

        mGiftBoxRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GiftBox");

        // The DragObject only serves as a tap trigger: moving and the touch effect are turned off,
        // and its touch-begin event leads to TakeGift.
        mGiftBoxRoot.GetComponent<DragObject>().OnTouchBegin += this.OnTouchGiftBox;
        mGiftBoxRoot.GetComponent<DragObject>().CanDragMove = false;
        mGiftBoxRoot.GetComponent<DragObject>().NoTouchEffect = true;

        for (int i = 0; i < mGiftDresses.Length; i++)
        {
            mGiftDresses[i] = this.Bind<UISprite>(this.gameObject, "Gift0" + (i + 1));
        }

        // Loops over mGameIcons.Length (6), so all five parallel item arrays must keep the same
        // length.
        for (int i = 0; i < mGameIcons.Length; i++)
        {
            var go = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Item0" + (i + 1));
            mTimeBoxes[i] = this.Bind<UISprite>(go, "timesbox");
            mTimeLabels[i] = this.Bind<UILabel>(go, "timesLabel");
            mGameIcons[i] = this.Bind<UISprite>(go, "Icon");
            mGameGrayIcons[i] = this.Bind<UISprite>(go, "Icon_gray");
            mGetIcons[i] = this.Bind<UISprite>(go, "Get");
        }
    }

    protected T Bind<T>(GameObject root, string name) where T : MonoBehaviour
    {
        return WJUtils.FindGameObjectByNameInAllChildren(root, name).GetComponent<T>();
    }

    protected override void OnBeginShow()
    {
        base.OnBeginShow();
        RefreshGiftBox();
        RefreshDress();
        RefreshItems();

        Common.StopSoundEffect("Main:002");
        mGiftIdleFx.gameObject.SetActive(false);
        if (mState == AchievementState.Completed)
        {
            Common.PlaySoundEffect("Main:007");
            mGiftIdleFx.gameObject.SetActive(true);
            mGiftIdleFx.Play();
        }

        if (mState == AchievementState.UnCompletedNew)
        {
            Common.PlaySoundEffect("Main:006");
            mEnterIcon.Show(mDogKey);
        }

        // The dog's icon is looked up by the dog key turned into a string, the same key form every
        // DogTemplate lookup here uses.
        mDogIcon.spriteName = DogTemplate.Tem(mDogKey.ToString()).Icon;
    }

    protected override void OnShowedOver()
    {
        base.OnShowedOver();
    }

    /// <summary>
    /// Swaps the placeholder under GiftBox for the dog-specific gift box prefab and copies the old
    /// child's local scale, rotation and position, so the new box sits where the prefab layout
    /// placed the old one.
    /// </summary>
    protected void RefreshGiftBox()
    {
        var oldBox = mGiftBoxRoot.transform.GetChild(0).gameObject;
        mGiftBox = WJUtils.InstantiatePrefab(
                             "Entities/Items/Prefab/" + DogTemplate.Tem(mDogKey.ToString()).AchievementGiftBox,
                             mGiftBoxRoot,
                             true).AddComponent<Entity>();
        mGiftBox.transform.localScale = oldBox.transform.localScale;
        mGiftBox.transform.localRotation = oldBox.transform.localRotation;
        mGiftBox.transform.localPosition = oldBox.transform.localPosition;
        GameObject.Destroy(oldBox);

        var gb = WJUtils.FindGameObjectByNameInAllChildren(mGiftBox.gameObject, "PR_GiftBox");

        // The box can be touched only in the Completed state; in every other state the DragObject
        // stays disabled.
        mGiftBoxRoot.GetComponent<DragObject>().enabled = false;

        if (mState == AchievementState.Completed)
        {
            mGiftBoxRoot.GetComponent<DragObject>().enabled = true;
        }

        mGiftBox.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);

        // Once the gift has been taken the whole box is hidden, and RefreshDress shows the granted
        // dresses instead.
        mGiftBoxRoot.SetActive(mState != AchievementState.CompleteAndTakeGift);
    }

    /// <summary>
    /// Hides every dress slot first, so a reopened panel shows no dresses from an earlier dog or
    /// state unless the gift has already been taken.
    /// </summary>
    protected void RefreshDress()
    {
        for (int i = 0; i < mGiftDresses.Length; i++)
        {
            mGiftDresses[i].gameObject.SetActive(false);
        }

        if (mState == AchievementState.CompleteAndTakeGift)
        {
            ShowDress();
        }
    }

    /// <summary>
    /// Walks every game template, skips those not marked as achievements, and fills the rows in the
    /// order met. Each row is reset first (tweens killed, alpha and fill set to 1), so reopening
    /// the panel starts from a known look.
    /// </summary>
    protected void RefreshItems()
    {
        var gameNum = GameTemplate.Dic();
        int index = 0;
        int tween_index = 0;

        int complete_times = 0;
        // index counts the rows filled, and tween_index counts only the rows animated in this
        // pass, which staggers their delays.
        foreach (var item in gameNum)
        {
            if (item.Value.IsAchievement == false) continue;

            int times = Singleton<GameManager>.Instance.QueryGameCompletedTimes(mDogKey, item.Value.key);
            mGameIcons[index].spriteName = item.Value.GameIcon;
            mGameGrayIcons[index].spriteName = item.Value.GameIcon_unopen;
            HOTween.Kill(mGameIcons[index]);
            HOTween.Kill(mGameGrayIcons[index]);
            HOTween.Kill(mGetIcons[index].transform);

            mGameIcons[index].alpha = 1;
            mGameGrayIcons[index].alpha = 1;

            mGameIcons[index].fillAmount = 1;
            mGameGrayIcons[index].fillAmount = 1;

            // Only an exact match with AchievementTimes counts as complete; any other count shows
            // the progress box.
            if (times == item.Value.AchievementTimes)
            {
                complete_times++;

                mGetIcons[index].gameObject.SetActive(false);
                mTimeBoxes[index].gameObject.SetActive(false);

                // A completion already celebrated is shown finished at once: gray icon hidden, Get
                // mark on.
                if (Singleton<GameManager>.Instance.IsAchievementEffectShowed(mDogKey, item.Value.key))
                {
                    mGameGrayIcons[index].alpha = 0;
                    mGetIcons[index].gameObject.SetActive(true);
                }
                else
                {
                    // Marked as shown before the animation runs, so the fill effect plays only on
                    // the first opening after the game is completed.
                    Singleton<GameManager>.Instance.SetAchievementEffectShowed(mDogKey, item.Value.key);
                    mGameIcons[index].fillAmount = 0;

                    TweenParms parms = new TweenParms();
                    parms.Prop("fillAmount", 1);
                    parms.Ease(EaseType.Linear);
                    // Staggers the rows: the first new completion starts at 0.15s, the second at
                    // 0.45s, the third at 0.75s. Each fill lasts 0.3s, so the icons fill one after
                    // another.
                    parms.Delay(0.15f + tween_index * 0.3f);
                    parms.OnComplete((Holoville.HOTween.Core.TweenDelegate.TweenCallbackWParms)((TweenEvent TE) =>
                                                                                      {
                                                                                          Common.PlaySoundEffect("Main:008");
                                                                                          // The row index comes from the tween parameters and
                                                                                          // not from the captured variable, because index is
                                                                                          // declared outside the loop and will have moved on
                                                                                          // by the time the callback runs.
                                                                                          int index_ = (int)TE.parms[0];

                                                                                          mGetIcons[index_].gameObject.SetActive(true);
                                                                                          mGetIcons[index_].transform.localScale = Vector3.zero;

                                                                                          HOTween.To(mGetIcons[index_].transform,
                                                                                                             0.2f,
                                                                                                             "localScale",
                                                                                                             Vector3.one,
                                                                                                             false,
                                                                                                             EaseType.EaseOutBack,
                                                                                                             0);

                                                                                          HOTween.To(mGameGrayIcons[index_],
                                                                                                             0.15f,
                                                                                                             "alpha",
                                                                                                             0);
                                                                                          
                                                                                          WJUtils.InstantiatePrefab("Particles/Get_ach/Get_ach", mGameGrayIcons[index_].gameObject,
                                                                                                                    true);
                                                                                      }), index);
                    HOTween.To(mGameIcons[index], 0.3f, parms);
                    tween_index++;
                }
            }
            else
            {
                // Progress text such as "3/5" (finished times / required times). The colored icon
                // is hidden, so only the gray icon shows.
                mTimeLabels[index].text = times + "/" + item.Value.AchievementTimes;

                mTimeBoxes[index].gameObject.SetActive(true);
                mGetIcons[index].gameObject.SetActive(false);
                mGameIcons[index].alpha = 0;
            }

            index++;
        }

        // Completed rows over achievement rows shown, for example "2/6".
        mAchComplTimes.text = complete_times.ToString() + "/" + index.ToString();
    }

    /// <summary>
    /// Expects the dog's AchievementGifts to hold at least four comma-separated dress keys, one per
    /// slot. Each slot scales in from zero and fades in, with delays of 0.15s, 0.30s, 0.45s and
    /// 0.60s.
    /// </summary>
    protected void ShowDress()
    {
        string[] gifts = DogTemplate.Tem(mDogKey.ToString()).AchievementGifts.Split(',');
        for (int i = 0; i < mGiftDresses.Length; i++)
        {
            mGiftDresses[i].gameObject.SetActive(true);

            mGiftDresses[i].alpha = 0;
            mGiftDresses[i].spriteName = DressUpTemplate.Tem(gifts[i]).Icon;
            mGiftDresses[i].transform.localScale = Vector3.zero;
            HOTween.To(mGiftDresses[i].transform,
                               0.3f,
                               "localScale",
                               Vector3.one,
                               false,
                               EaseType.EaseOutBack,
                               i * 0.15f + 0.15f);

            HOTween.To(mGiftDresses[i],
                               0.15f,
                               "alpha",
                               1,
                               false,
                               EaseType.Linear,
                               i * 0.15f + 0.15f);
        }
    }

    /// <summary>
    /// Plays the open animation and subscribes OnBoxOpenCompleted, which reveals the dresses.
    /// Meanwhile it unlocks every gift dress, flags it as new and queues its icon in
    /// LastNeedShowIcons. Then it records the gift as taken for this dog and sets HasNewDressUp.
    /// </summary>
    protected void TakeGift()
    {
        Common.PlaySoundEffect("Main:009");

        mGiftBox.PlayAnimation("Open", 0.15f, 0.9f);
        mGiftBox.OnAnimationCompleted += this.OnBoxOpenCompleted;

        WJUtils.InstantiatePrefab("Particles/Gift_get/Gift_get", mGiftBox.gameObject, true);
        string[] gifts = null;

        gifts = DogTemplate.Tem(mDogKey.ToString()).AchievementGifts.Split(',');

        // Loops over every key in the list, not just four, so all listed dresses are granted even
        // though only four slots are displayed.
        for (int i = 0; i < gifts.Length; i++)
        {
            Singleton<GameManager>.Instance.OpenDress(gifts[i]);
            Singleton<GameManager>.Instance.SetIsNewDress(gifts[i], true);

            Singleton<GameManager>.Instance.LastNeedShowIcons.Add(DressUpTemplate.Tem(gifts[i]).Icon);
        }

        Singleton<GameManager>.Instance.TakeAchievementGift(mDogKey);
        Singleton<GameManager>.Instance.HasNewDressUp = true;


        mEnterIcon.Show(mDogKey);

        mGiftIdleFx.Stop();
    }

    protected void OnBoxOpenCompleted()
    {
        // Unsubscribes first, so a later animation end on the same box does not show the dresses
        // again.
        mGiftBox.OnAnimationCompleted -= this.OnBoxOpenCompleted;

        ShowDress();
        var g = WJUtils.FindGameObjectByNameInAllChildren(mGiftBox.gameObject, "PR_GiftBox");
        // Fades the gift box model's material to fully transparent after the dresses start
        // appearing.
        HOTween.To(g.renderer.material, 0.3f, "color", new Color(1, 1, 1, 0));
    }

    protected void OnClickClose()
    {
        // Kills the per-row tweens that RefreshItems may still be running (fills and Get-mark
        // scale-ins) before hiding.
        for (int i = 0; i < mGameIcons.Length; i++)
        {
            HOTween.Kill(mGameIcons[i]);
            HOTween.Kill(mGameGrayIcons[i]);
            HOTween.Kill(mGetIcons[i].transform);
        }
        mGiftIdleFx.Stop();
        Hide(mOnAchHide, true);
        Common.StopSoundEffect("Main:007");
        Common.StopSoundEffect("Main:006");
    }

    protected bool OnTouchGiftBox(DragObject sender)
    {
        // Turns off the box's collider so it can be tapped only once per showing, which keeps
        // TakeGift from granting the gift twice.
        sender.collider.enabled = false;
        TakeGift();

        return true;
    }
}

/// <summary>
/// Decides what OnBeginShow shows: Completed makes the gift box tappable and plays its idle effect;
/// UnCompletedNew shows the entry icon; CompleteAndTakeGift hides the box and shows the dresses.
/// </summary>
public enum AchievementState
{
    UnCompletedAndNotNew,
    UnCompletedNew,
    Completed,
    CompleteAndTakeGift
}
