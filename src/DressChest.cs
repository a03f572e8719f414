/*
 * Builds and drives a slide-in wardrobe panel for one Dog. Four category buttons each reveal a
 * scrolling list of dress items, and a rotating colored tape picks the hue of the dress worn in
 * the current category. Generate attaches the component, Awake builds the lists and the tape, and
 * Start slides the panel in, opens the Cloth category and starts polling lock states once a
 * second. mCurDressLocation is the shared state: category switches, item clicks and tape gestures
 * all act on the dress at that location. Depending on the item's state, a click wears or removes a
 * dress, opens the store, plays a reward video or shows a tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core;


public class DressChest : MonoBehaviour
{
    /// <summary>
    /// Raised after the visible category changes, once the new box has begun fading in.
    /// </summary>
    public ED_Void OnSwapDressLocation;
    /// <summary>
    /// Raised after a dress in the None or New state is clicked and applied, whether it was put on
    /// or taken off.
    /// </summary>
    public ED_Void OnSelectDress;

    /// <summary>
    /// Whether the one-time tape roll hint still has to play; it is read from UserData and written
    /// back under the same key.
    /// </summary>
    protected bool mIsNeedHint;
    /// <summary>
    /// Running angle of the hint roll, raised by 45 each time a roll tween completes.
    /// </summary>
    protected int mHintAngle;
    protected Dog mCurDog;
    /// <summary>
    /// Starts at Count, which no category uses, so the first SetDressLocation call always passes
    /// its change check.
    /// </summary>
    protected Dog.DressLocation mCurDressLocation = Dog.DressLocation.Count;
    protected Dictionary<Dog.DressLocation, DressTypeElements> mDressElements;



    /// <summary>
    /// Half of the 45-degree slot width; AngleToIndex adds it so an angle snaps to the nearest slot
    /// rather than the one below it.
    /// </summary>
    private const int colored_tape_angle_space_half = 22;
    /// <summary>
    /// Degrees of tape rotation per color slot; eight slots fill a full turn, matching the eight
    /// entries of mHueValue.
    /// </summary>
    private const int colored_tape_angle_space = 45;

    protected UIWidget mColoredTapeWidget;
    protected GameObject mColoredTapeBox;
    protected GameObject mColoredTape;

    /// <summary>
    /// Set once a drag moves the tape; at touch end it tells a drag, which snaps to its slot, from
    /// a tap, which picks the slot under the finger.
    /// </summary>
    private bool mIsMoved;
    /// <summary>
    /// Tape angle in degrees built up during a drag; it may leave 0..360, and AngleToIndex wraps it
    /// back.
    /// </summary>
    private float mAngle;
    /// <summary>
    /// Slot index last applied to the dress, so color and sound change only when the tape crosses
    /// into another slot.
    /// </summary>
    private int mLastIndex;
    /// <summary>
    /// Hue for each tape slot, indexed by slot; ChangeDressColor reads it forward and
    /// HueValueToIndex searches it backward.
    /// </summary>
    private int[] mHueValue = new int[] { -1, 0, 30, 310, 151, 184, 212, 288 };



    /// <summary>
    /// Instantiates the chest under the bottom-right anchor and binds it to the dog. mCurDog is set
    /// only after AddComponent returns, so the code that reads the dog runs in Start rather than
    /// Awake.
    /// </summary>
    public static DressChest Generate(Dog dog)
    {
        GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/DressChest", GameObject.Find("UI Root/Screen_BottomRight"), true);
        DressChest chest = go.AddComponent<DressChest>();
        chest.mCurDog = dog;
        return chest;
    }

    private void Awake()
    {
        mIsNeedHint = (bool)Singleton<UserData>.Instance.GetValue("[IsNeedHint]", true);

        // Starts 360 units right of its resting spot, so the tween in Start slides it in to zero.
        gameObject.transform.localPosition = new Vector3(360, 0, 0);

        InitDressElements();
        InitColoredTape();
    }

    private void Start()
    {
        HOTween.To(transform, 0.6f, "localPosition", Vector3.zero, false, EaseType.EaseInQuint, 0f);

        // Opens Cloth with a 0.9 s auto-scroll delay instead of the 0.3 s default, longer than the
        // 0.6 s slide-in.
        SetDressLocation(Dog.DressLocation.Cloth, 0.9f);

        // Runs after SetDressLocation, so RefreshDressItems sees Cloth as current; needFade is
        // false here, so no item fades on this first pass.
        RefreshAllDressItems();

        // Polls once a second after a one-second wait, so still-locked items in the current
        // category switch between Lock and GetFree as reward video readiness changes.
        InvokeRepeating("OnRefreshLockedDressItems", 1, 1);
    }

    public void RefreshAllDressItems()
    {
        RefreshDressItems(Dog.DressLocation.Cloth, false);
        RefreshDressItems(Dog.DressLocation.Collar, false);
        RefreshDressItems(Dog.DressLocation.Glass, false);
        RefreshDressItems(Dog.DressLocation.Hat, false);
    }


    protected void InitDressElements()
    {
        // One entry per category; SetDressLocation and RefreshDressItems index this dictionary by
        // location, so a category left out here would throw KeyNotFoundException.
        mDressElements = new Dictionary<Dog.DressLocation, DressTypeElements>();
        AddElementsToDic(Dog.DressLocation.Cloth, "ClothBox", "btn_cloth");
        AddElementsToDic(Dog.DressLocation.Hat, "HatBox", "btn_hat");
        AddElementsToDic(Dog.DressLocation.Collar, "CollarBox", "btn_collar");
        AddElementsToDic(Dog.DressLocation.Glass, "GlassBox", "btn_glass");
    }

    /// <summary>
    /// Finds the category's button and box by name and stores the location in the button's Tag, so
    /// OnTouchTypeBtnBegin can cast it back. Then fills the box with one item for each template of
    /// that location.
    /// </summary>
    protected void AddElementsToDic(Dog.DressLocation location, string boxName, string btnName)
    {
        Vector3 pos = new Vector3(-60f, 32f, 0f);
        DressTypeElements element = new DressTypeElements();
        element.Items = new List<DressChestItem>();
        element.TypeBtn = WJUtils.FindGameObjectByNameInAllChildren(gameObject, btnName).GetComponent<DragObject>();
        element.TypeBtnSpr = element.TypeBtn.GetComponent<UISprite>();
        element.BoxPanel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, boxName).GetComponent<UIPanel>();
        element.BoxScrollView = element.BoxPanel.GetComponent<UIScrollView>();
        element.TypeBtn.Tag = (int)location;
        element.IsScrolled = false;


        element.TypeBtn.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchTypeBtnBegin);


        List<DressUpTemplate> dressTemplates = DressUpTemplate.Lis(location.ToString());
        for (int i = 0; i < dressTemplates.Count; i++)
        {
            DressChestItem item = DressChestItem.Generate(element.BoxPanel.gameObject, dressTemplates[i].key, DressChestItem.State.None, false);
            // Stacks items downward 164 units apart, starting at (-60, 32); for example the third
            // item (i = 2) sits at y = 32 - 328 = -296.
            item.transform.localPosition = pos - Vector3.up * i * 164;

            // Items in every category report to OnDressSelected, which works on mCurDressLocation
            // rather than on the item's own category.
            item.OnSelectItem += new DressChestItem.EventChestItem(OnDressSelected);
            element.Items.Add(item);
        }

        element.BoxScrollView.Press(false);
        // Boxes start invisible; SetDressLocation fades in only the selected one.
        element.BoxPanel.alpha = 0;

        mDressElements.Add(location, element);
    }

    /// <summary>
    /// Does nothing if the location is already current. Otherwise it fades every other box out and
    /// its button back in, fades the chosen box in and hides its button. It auto-scrolls the chosen
    /// list only the first time, then notifies listeners and refreshes the tape for the new
    /// category.
    /// </summary>
    protected void SetDressLocation(Dog.DressLocation location, float scrollDelay = 0.3f)
    {
        if (location != mCurDressLocation)
        {
            mCurDressLocation = location;

            foreach (var item in mDressElements)
            {
                if (item.Key != location)
                {
                    // Killing first stops a half-done fade from fighting the new one; the tween is
                    // skipped when the value is already at its target.
                    HOTween.Kill(item.Value.BoxPanel);
                    if (item.Value.BoxPanel.alpha != 0)
                    {
                        HOTween.To(item.Value.BoxPanel, 0.3f, "alpha", 0);
                    }

                    HOTween.Kill(item.Value.TypeBtnSpr);
                    if (item.Value.TypeBtnSpr.alpha != 1)
                    {
                        HOTween.To(item.Value.TypeBtnSpr, 0.15f, "alpha", 1);
                    }
                }
            }

            DressTypeElements element = mDressElements[location];

            HOTween.Kill(element.BoxPanel);
            HOTween.To(element.BoxPanel, 0.3f, "alpha", 1);

            HOTween.Kill(element.TypeBtnSpr);
            HOTween.To(element.TypeBtnSpr, 0.15f, "alpha", 0);

            // IsScrolled limits the 3 s auto-scroll to one run per category for the chest's
            // lifetime.
            if (!element.IsScrolled)
            {
                WJNGUITools.ScrollViewAutoScroll(element.BoxScrollView, 3f, scrollDelay);
                element.IsScrolled = true;
            }

            if (OnSwapDressLocation != null)
            {
                OnSwapDressLocation();
            }

            RefreshColoredTape();
        }
    }


    /// <summary>
    /// An empty dress hides the tape. Otherwise the dress's stored hue is applied again and the
    /// tape turns to that hue's slot.
    /// </summary>
    protected void RefreshColoredTape()
    {
        string value = string.Empty;
        value = mCurDog.GetDress(mCurDressLocation);
        if (value == string.Empty)
        {
            HideColoredTape(0.3f);
        }
        else
        {
            mCurDog.SetDressHue(mCurDressLocation, value, mCurDog.GetDressHue(mCurDressLocation, value), true);
            ShowColoredTape(mCurDog.GetDressHue(mCurDressLocation, value));
        }
    }

    /// <summary>
    /// Prefixes the dress key; the same string is used both to check the free unlock and to play
    /// the video, so both must go through this method.
    /// </summary>
    protected string GetFreeKey(string dressKey)
    {
        return "GetFree_P001:" + dressKey;
    }


    /// <summary>
    /// Sets each item's selected flag and state from the dog's current dress and the unlock data.
    /// States are checked in order: a dress that is not open gives UnOpen. A locked dress with no
    /// unlock, purchase or free unlock gives GetFree when it allows that and a video is ready, else
    /// Lock. Any other dress gives New or None. Fading applies only to the category on screen.
    /// </summary>
    protected void RefreshDressItems(Dog.DressLocation location, bool needFade = true)
    {
        needFade = needFade && mCurDressLocation == location;
        List<DressChestItem> items;
        string dress = mCurDog.GetDress(location);

        items = mDressElements[location].Items;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].IsNeedFade = needFade;
            items[i].IsSelected = dress == items[i].DressKey;

            if (!Singleton<GameManager>.Instance.IsDressOpen(items[i].DressKey))
            {
                items[i].CurState = DressChestItem.State.UnOpen;
            }
            else if (
                DressUpTemplate.Tem(items[i].DressKey).IsLock
                && !Singleton<GameManager>.Instance.IsUnlockDress(items[i].DressKey)
                && !Common.IsDressesPurchased()
                && !WJUtils.IsGetFreeUnlocked(GetFreeKey(items[i].DressKey))
                )
            {
                if (DressUpTemplate.Tem(items[i].DressKey).IsGetByGetFree && WJUtils.IsGetFreeRewardVideoReady(true))
                    items[i].CurState = DressChestItem.State.GetFree;
                else
                    items[i].CurState = DressChestItem.State.Lock;
            }
            else
            {
                // An item moving from Lock or GetFree to unlocked is marked new; its sound and
                // lock particle play only when its category is on screen. Items are created in
                // State.None, so they skip this on their first refresh.
                if (items[i].CurState == DressChestItem.State.Lock || items[i].CurState == DressChestItem.State.GetFree)
                {
                    Singleton<GameManager>.Instance.SetIsNewDress(items[i].DressKey, true);
                    if (mCurDressLocation == location)
                    {
                        if (!Common.IsPlaySoundEffect("Common:027"))
                        {
                            Common.PlaySoundEffect("Common:027");
                        }
                        WJUtils.InstantiatePrefab("Particles/Lock/Lock", items[i].gameObject, true);
                    }
                }

                // OnDressSelected clears the new flag, so an item stays New until it is clicked.
                if (Singleton<GameManager>.Instance.IsNewDress(items[i].DressKey))
                {
                    items[i].CurState = DressChestItem.State.New;
                }
                else
                {
                    items[i].CurState = DressChestItem.State.None;
                }
            }
        }
    }

    /// <summary>
    /// Repeats only the locked branch of RefreshDressItems: still-locked items switch between Lock
    /// and GetFree as video readiness changes, and other items keep their state.
    /// </summary>
    protected void RefreshLockedDressItems(Dog.DressLocation location)
    {
        List<DressChestItem> items = mDressElements[location].Items;
        for (int i = 0; i < items.Count; i++)
        {
            if (DressUpTemplate.Tem(items[i].DressKey).IsLock && !Singleton<GameManager>.Instance.IsUnlockDress(items[i].DressKey) && !Common.IsDressesPurchased() && !WJUtils.IsGetFreeUnlocked(GetFreeKey(items[i].DressKey)))
            {
                if (DressUpTemplate.Tem(items[i].DressKey).IsGetByGetFree && WJUtils.IsGetFreeRewardVideoReady(true))
                    items[i].CurState = DressChestItem.State.GetFree;
                else
                    items[i].CurState = DressChestItem.State.Lock;
            }
        }
    }



    /// <summary>
    /// Finds the tape parts, hides the tape at once and turns the widget into a touch surface that
    /// does not move itself (CanDragMove off), leaving rotation to the three handlers.
    /// </summary>
    protected void InitColoredTape()
    {
        mColoredTapeWidget = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ColoredTapeWidget").GetComponent<UIWidget>();
        mColoredTapeBox = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ColoredTapeBox");
        mColoredTape = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ColoredTape");

        HideColoredTape(0);

        DragObject dragObj = mColoredTapeWidget.gameObject.AddComponent<DragObject>();
        dragObj.NoTouchEffect = true;
        dragObj.CanDragMove = false;
        dragObj.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchColoredTapeBegin);
        dragObj.OnMoving += new DragObject.EventMoving(OnColoredTapeMoving);
        dragObj.OnTouchEnd += new DragObject.EventTouchEnd(OnTouchColoredTapeEnd);
    }

    /// <summary>
    /// Slides the tape box in and turns the tape to the slot of the given hue. A hue missing from
    /// mHueValue maps to slot 0, giving z = 0; hue 30, for example, is slot 2, giving z = 90.
    /// </summary>
    protected void ShowColoredTape(int hue, float duration = 0.3f)
    {
        HOTween.Kill(mColoredTapeBox.transform);
        HOTween.To(mColoredTapeBox.transform, duration, "localPosition", Vector3.zero, false, EaseType.EaseOutBack, 0f);

        HOTween.Kill(mColoredTape.transform);
        HOTween.To(mColoredTape.transform, duration, "localRotation", new Vector3(0, -90, HueValueToIndex(hue) * colored_tape_angle_space), false, EaseType.Linear, 0f);

        mColoredTapeWidget.enabled = true;

        PlayColoredTapeRoll();
    }

    /// <summary>
    /// A zero duration puts the box at its hidden offset at once, as setup does. The widget is
    /// disabled in both cases, so it takes no touches while hidden.
    /// </summary>
    protected void HideColoredTape(float duration = 0.3f)
    {
        HOTween.Kill(mColoredTape.transform);
        HOTween.Kill(mColoredTapeBox.transform);

        if (duration == 0)
        {
            mColoredTapeBox.transform.localPosition = new Vector3(0.14f, 0, 0);
        }
        else
        {
            HOTween.To(mColoredTapeBox.transform, duration, "localPosition", new Vector3(0.14f, 0, 0), false, EaseType.EaseInBack, 0f);
        }

        mColoredTapeWidget.enabled = false;
    }

    /// <summary>
    /// Applies the hue of slot i to the dress at the current location; i must be in 0..7.
    /// </summary>
    protected void ChangeDressColor(int i)
    {
        mCurDog.SetDressHue(mCurDressLocation, mCurDog.GetDress(mCurDressLocation), mHueValue[i], true);
    }

    /// <summary>
    /// Returns the first slot that holds the hue, or 0 when none does.
    /// </summary>
    protected int HueValueToIndex(int hue)
    {
        int index = 0;
        for (int i = 0; i < mHueValue.Length; i++)
        {
            if (mHueValue[i] == hue)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Maps a tape angle to a slot 0..7: it shifts the angle by half a slot, wraps it into 0..359
    /// and divides by 45. For example 100 becomes 122, slot 2; -30 becomes -8, which wraps to 352,
    /// slot 7; 340 becomes 362, which wraps to 2, slot 0.
    /// </summary>
    protected int AngleToIndex(int angle)
    {
        angle += colored_tape_angle_space_half;
        if (angle >= 0)
        {
            angle %= 360;
        }
        else
        {
            // C# % keeps the sign of the dividend, so a negative remainder is raised by 360 and
            // wrapped again.
            angle = (angle % 360 + 360) % 360;
        }

        return angle / colored_tape_angle_space;
    }

    /// <summary>
    /// The hint plays only once ever, because the flag is cleared and saved first. The first tween
    /// holds the current rotation for 0.3 s, which acts as a pause before OnColoredTapeAutoRoll
    /// starts stepping.
    /// </summary>
    protected void PlayColoredTapeRoll()
    {
        if (mIsNeedHint)
        {
            mIsNeedHint = false;
            mHintAngle = 0;
            Singleton<UserData>.Instance.SetValue("[IsNeedHint]", false);

            HOTween.Kill(mColoredTape.transform);
            mColoredTape.transform.localRotation = Quaternion.Euler(0, -90, 0);
            TweenParms para = new TweenParms();
            para.Prop("localRotation", mColoredTape.transform.localRotation);
            para.OnComplete(OnColoredTapeAutoRoll);
            HOTween.To(mColoredTape.transform, 0.3f, para);
        }
    }




    /// <summary>
    /// Opens the category whose location AddElementsToDic stored in the button's Tag.
    /// </summary>
    protected bool OnTouchTypeBtnBegin(DragObject sender)
    {
        sender.RemoveEventFocus();
        SetDressLocation((Dog.DressLocation)sender.Tag);

        Common.StopSoundEffect("P001:011");
        Common.PlaySoundEffect("P001:011");
        return false;
    }

    /// <summary>
    /// Acts on the clicked item's state. None or New puts the dress on, or takes it off when it is
    /// already selected, then refreshes the items and the tape. Lock opens the dress store, GetFree
    /// plays the reward video for the item's free key, and UnOpen shows a tip. The current box's
    /// scroll view is released afterwards in every case.
    /// </summary>
    protected void OnDressSelected(DressChestItem sender)
    {
        switch (sender.CurState)
        {
            case DressChestItem.State.None:
            case DressChestItem.State.New:
                Singleton<GameManager>.Instance.SetIsNewDress(sender.DressKey, false);
                mCurDog.SetDress(mCurDressLocation, sender.IsSelected ? string.Empty : sender.DressKey, true, true);

                mCurDog.PlayAnimation(UnityEngine.Random.Range(0, 2) == 0 ? "ShowClt_01" : "ShowClt_02", WrapMode.Loop, 0.15f, 0.9f);
                RefreshDressItems(mCurDressLocation);
                RefreshColoredTape();

                // RefreshDressItems has already run, so IsSelected now tells whether the dress was
                // just put on; the sounds play only then, not when it is taken off.
                if (sender.IsSelected)
                {
                    if (!Common.IsPlaySoundEffect("P001:003"))
                    {
                        Common.PlaySoundEffect("P001:003");
                    }
                    if (mCurDressLocation == Dog.DressLocation.Cloth)
                    {
                        Common.StopSoundEffect("P001:009");
                        Common.PlaySoundEffect("P001:009");
                    }
                    else
                    {
                        Common.StopSoundEffect("P001:010");
                        Common.PlaySoundEffect("P001:010");
                    }
                }

                if (OnSelectDress != null)
                {
                    OnSelectDress();
                }
                break;
            case DressChestItem.State.Lock:
                Store.ShowMiniStore(Store.StoreType.Dresses, string.Empty);
                break;
            case DressChestItem.State.GetFree:
                WJUtils.PlayGetFreeRewardVideo(GetFreeKey(sender.DressKey), true);
                break;
            case DressChestItem.State.UnOpen:
                DressTipsPopup.Popup(sender.DressKey);
                break;
        }

        mDressElements[mCurDressLocation].BoxScrollView.Press(false);
    }

    /// <summary>
    /// Stops any roll tween, takes the tape's current z angle as the drag start and applies the
    /// slot under it at once, so even a tap sets the dress color before touch end.
    /// </summary>
    protected bool OnTouchColoredTapeBegin(DragObject sender)
    {
        mIsMoved = false;

        HOTween.Kill(mColoredTape.transform);

        mAngle = mColoredTape.transform.localRotation.eulerAngles.z;
        mLastIndex = AngleToIndex((int)mAngle);

        ChangeDressColor(mLastIndex);

        return false;
    }

    protected bool OnColoredTapeMoving(DragObject sender, Vector2 delta)
    {
        mIsMoved = true;
        // Three units of vertical drag turn the tape one degree; dragging 90 units up lowers the
        // angle by 30.
        mAngle -= delta.y / 3;

        HOTween.Kill(mColoredTape.transform);
        HOTween.To(mColoredTape.transform, 0.1f, "localRotation", Quaternion.Euler(0, -90, mAngle), false, EaseType.Linear, 0f);

        // Color and tick sound change only when the angle crosses into another 45-degree slot.
        int index = AngleToIndex((int)mAngle);
        if (index != mLastIndex)
        {
            mLastIndex = index;

            ChangeDressColor(mLastIndex);

            Common.PlaySoundEffectByInterval("P001:012", 0.06f);
        }

        return false;
    }

    /// <summary>
    /// A drag snaps the tape to the center of its slot. A tap casts a ray from the touch point with
    /// the widget's own collider switched off, so the ray reaches the slot collider behind it, and
    /// the tape turns to that slot with a bounce.
    /// </summary>
    protected bool OnTouchColoredTapeEnd(DragObject sender)
    {
        if (mIsMoved)
        {
            mLastIndex = AngleToIndex((int)mAngle);
            ChangeDressColor(mLastIndex);

            HOTween.Kill(mColoredTape.transform);
            HOTween.To(mColoredTape.transform, 0.2f, "localRotation", Quaternion.Euler(0, -90, mLastIndex * colored_tape_angle_space), false, EaseType.Linear, 0f);
        }
        else
        {
            Ray r = UICamera.mainCamera.ScreenPointToRay(UICamera.currentTouch.pos);
            sender.collider.enabled = false;
            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                // Slot collider names are read as 1-based integers; a collider named 3 gives slot
                // 2.
                int tapeIndex = int.Parse(hit.collider.name) - 1;
                if (tapeIndex != mLastIndex)
                {
                    mLastIndex = tapeIndex;

                    ChangeDressColor(mLastIndex);

                    Common.PlaySoundEffectByInterval("P001:012", 0.06f);
                }

                // mAngle is reset to the slot center, so a later drag starts from where the tape
                // ends up.
                mAngle = mLastIndex * colored_tape_angle_space;
                HOTween.Kill(mColoredTape.transform);
                HOTween.To(mColoredTape.transform, 0.3f, "localRotation", Quaternion.Euler(0, -90, mAngle), false, EaseType.EaseOutBack, 0f);
            }
            sender.collider.enabled = true;
        }


        return false;
    }

    /// <summary>
    /// Each completed 0.1 s tween raises the hint angle by 45, applies that slot's color and chains
    /// the next step. After the step to 360, which maps back to slot 0, the next call ends the
    /// chain.
    /// </summary>
    protected void OnColoredTapeAutoRoll()
    {
        if (mHintAngle >= 359)
        {
            return;
        }

        mHintAngle += colored_tape_angle_space;

        ChangeDressColor(AngleToIndex(mHintAngle));

        Common.PlaySoundEffectByInterval("P001:012", 0.06f);
        TweenParms para = new TweenParms();
        para.Prop("localRotation", new Vector3(0, -90, mHintAngle));
        para.Ease(EaseType.Linear);
        para.OnComplete(OnColoredTapeAutoRoll);
        HOTween.To(mColoredTape.transform, 0.1f, para);
    }

    /// <summary>
    /// Target of InvokeRepeating; only the category on screen is polled.
    /// </summary>
    protected void OnRefreshLockedDressItems()
    {
        RefreshLockedDressItems(mCurDressLocation);
    }

    /// <summary>
    /// Widgets and items of one dress category, built by AddElementsToDic.
    /// </summary>
    protected class DressTypeElements
    {
        public DragObject TypeBtn;          //控制显示各分类衣服列表
        public UISprite TypeBtnSpr;
        public UIScrollView BoxScrollView;
        public UIPanel BoxPanel;
        public List<DressChestItem> Items;
        public bool IsScrolled;   //记录是否已自动滚动过
    }
}
