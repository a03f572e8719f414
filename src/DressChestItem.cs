/*
 * Draws one slot of the dress chest: the dress icon, at most one status badge (new, locked or
 * get-free) and a selection frame, and raises OnSelectItem when the slot is tapped or swiped left.
 * Generate builds the slot from a prefab and sets its key, state and selection. Awake binds the
 * child sprites and the DragObject touch events, and Start moves the Split sprite up to the parent
 * and loads the icon. Refresh redraws the slot from CurState and IsSelected. It snaps to the final
 * look on its first call or when IsNeedFade is false, and tweens otherwise.
 */
using UnityEngine;

public class DressChestItem : DirtyObject
{
	public enum State
	{
		None,
		New,
		Lock,
		GetFree,
		UnOpen
	}

	public delegate void
		EventChestItem(DressChestItem sender);

	/// <summary>
	/// Chooses what Refresh shows. Lock, GetFree and New each show their own badge, UnOpen swaps
	/// the icon for the unopened one, and None shows no badge.
	/// </summary>
	protected DressChestItem.State mCurState;

	public bool IsNeedFade;

	protected bool mIsSelected;

	protected UISprite mNew; 
	protected UISprite mLock;
    protected UISprite mGetFree;
    protected UISprite mSelect;
    protected UISprite mSplit;
    protected UISprite mIcon;

	protected bool mIsMoved;

	protected string mDressKey = string.Empty;

    /// <summary>
    /// Stays true until the first Refresh. That first call always snaps, even with IsNeedFade set,
    /// so a new slot never animates in.
    /// </summary>
    protected bool mIsFirst = true;

    /// <summary>
    /// Screen position where the current touch began; OnItemMoving compares against it to detect a
    /// swipe.
    /// </summary>
    protected Vector2 mTouchPos = Vector2.zero;

    public event EventChestItem OnSelectItem;

	public static DressChestItem Generate(GameObject parent, string dressKey, DressChestItem.State state, bool isSelected)
	{
		// The prefab must already carry a DragObject and children named New, Lock, GetFree,
		// Selected, Split and Icon, because Awake uses them without null checks.
		DressChestItem dressChestItem = WJUtils.InstantiatePrefab("UI/Game/Prefabs/DressChestItem", parent, true).AddComponent<DressChestItem>();
		dressChestItem.DressKey = dressKey;
		dressChestItem.CurState = state;
		dressChestItem.name = "Item";
	    dressChestItem.IsSelected = isSelected;
        return dressChestItem;
	}

	public DressChestItem.State CurState
	{
		get
		{
			return this.mCurState;
		}
		set
		{
			// Each setter calls Dirty only when the value actually changes, so assigning the
			// current value again does nothing.
			if (this.mCurState != value)
			{
				this.mCurState = value;
				base.Dirty();
			}
		}
	}

	public string DressKey
	{
		get
		{
			return this.mDressKey;
		}
		set
		{
			if (this.mDressKey != value)
			{
				this.mDressKey = value;
				base.Dirty();
			}
		}
	}

	public bool IsSelected
	{
		get
		{
			return this.mIsSelected;
		}
		set
		{
			if (this.mIsSelected != value)
			{
				this.mIsSelected = value;
				base.Dirty();
			}
		}
	}

    private void Awake()
    {
        DragObject component = base.gameObject.GetComponent<DragObject>();
        component.OnTouchBegin += new DragObject.EventTouchBegin(this.OnTouchItemBegin);
        component.OnTouchEnd += new DragObject.EventTouchEnd(this.OnTouchItemEnd);
        component.OnMoving += new DragObject.EventMoving(this.OnItemMoving);
        this.mNew = this.BindSprite("New");
        this.mLock = this.BindSprite("Lock");
        this.mGetFree = this.BindSprite("GetFree");
        this.mSelect = this.BindSprite("Selected");
        this.mSplit = this.BindSprite("Split");
        this.mIcon = this.BindSprite("Icon");
        this.mNew.alpha = 0.0f;
        this.mSelect.alpha = 0.0f;
        this.mLock.alpha = 0.0f;
        this.mGetFree.alpha = 0.0f;
    }

    private void Start()
    {
        // Split is reparented to the slot's parent, so it no longer moves, hides or is destroyed
        // together with this slot.
        this.mSplit.transform.parent = base.gameObject.transform.parent;
        this.mIcon.spriteName = DressUpTemplate.Tem(new object[] { this.DressKey }).Icon;
        this.mIcon.MakePixelPerfect();
    }

    protected UISprite BindSprite(string name)
    {
        return WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, name).GetComponent<UISprite>();
    }

    /// <summary>
    /// Kills any running alpha and scale tweens on the sprite first, so a hide started during a
    /// show takes over instead of fighting it. The sprite then fades out over 0.3 s and shrinks to
    /// zero over 0.2 s.
    /// </summary>
    protected void HideIcon(UISprite sprite)
    {
        Holoville.HOTween.HOTween.Kill(sprite);
        Holoville.HOTween.HOTween.To(sprite, 0.3f, "alpha", 0);

        Holoville.HOTween.HOTween.Kill(sprite.transform);
        Holoville.HOTween.HOTween.To(sprite.transform, 0.2f, "localScale", Vector3.zero, false, Holoville.HOTween.EaseType.EaseInBack, 0);
    }

    /// <summary>
    /// Fades in over 0.15 s and grows to full size over 0.3 s with an overshoot. Because it kills
    /// the sprite's tweens, calling it right after HideIcon on the same sprite cancels that hide.
    /// </summary>
    protected void ShowIcon(UISprite sprite)
    {
        Holoville.HOTween.HOTween.Kill(sprite);
        Holoville.HOTween.HOTween.To(sprite, 0.15f, "alpha", 1);

        Holoville.HOTween.HOTween.Kill(sprite.transform);
        Holoville.HOTween.HOTween.To(sprite.transform, 0.3f, "localScale", Vector3.one, false, Holoville.HOTween.EaseType.EaseOutBack, 0);
    }

    protected override void Refresh()
	{
	    // Every state but UnOpen shows the dress's own icon; UnOpen swaps it below.
	    this.mIcon.spriteName = DressUpTemplate.Tem(new object[] { this.DressKey }).Icon;
	    this.mIcon.MakePixelPerfect();
	    // Snap path: every badge is reset, then the icon scale (1.1 when selected, 1 otherwise)
	    // and the state's badge are set directly, without tweens.
	    if (!IsNeedFade || mIsFirst)
	    {
            this.mGetFree.alpha = 0.0f; this.mLock.alpha = 0.0f; this.mNew.alpha = 0.0f; this.mSelect.alpha = 0.0f;
            if (this.mIsSelected)
            {
                this.mIcon.alpha = 1.0f;
                this.mIcon.transform.localScale = 1.1f * Vector3.one;
                this.mSelect.alpha = 1.0f;
                this.mSelect.transform.localScale = Vector3.one;
            }
            else
            {
                this.mIcon.alpha = 1.0f;
                this.mIcon.transform.localScale = Vector3.one;
            }

            switch (this.CurState)
            {
                case State.Lock:
                    this.mLock.alpha = 1.0f;
                    this.mLock.transform.localScale = Vector3.one;
                    break;
                case State.GetFree:
                    this.mGetFree.alpha = 1.0f;
                    this.mGetFree.transform.localScale = Vector3.one;
                    break;
                case State.New:
                    this.mNew.alpha = 1.0f;
                    this.mNew.transform.localScale = Vector3.one;
                    break;
                case State.UnOpen:
                    this.mIcon.spriteName = DressUpTemplate.Tem(new object[] { this.DressKey }).UnopenIcon;
                    this.mIcon.MakePixelPerfect();
                    break;
            }

            mIsFirst = false;
	        return;
	    }

        // Animated path: all four badges start hiding, then ShowIcon restarts the ones that should
        // stay. For example, with state Lock and selected, Lock and Selected fade back in over
        // 0.15 s while New and GetFree fade out over 0.3 s.
        HideIcon(this.mGetFree); 
        HideIcon(this.mLock); 
        HideIcon(this.mNew);
        HideIcon(this.mSelect);

        if (this.mIsSelected)
        {
            Holoville.HOTween.HOTween.Kill(this.mIcon.transform);
            Holoville.HOTween.HOTween.To(this.mIcon.transform, 0.2f, "localScale", (1.1f * Vector3.one), false, Holoville.HOTween.EaseType.EaseOutBack, 0);
            ShowIcon(this.mSelect);
        }
        else
        {
            Holoville.HOTween.HOTween.Kill(this.mIcon.transform);
            Holoville.HOTween.HOTween.To(this.mIcon.transform, 0.15f, "localScale", Vector3.one);
        }
        
        switch (this.CurState)
        {
            case State.None:
                break;
            case State.Lock:
                ShowIcon(this.mLock);
                break;
            case State.GetFree:
                ShowIcon(this.mGetFree);
                break;
            case State.New:
                ShowIcon(this.mNew);
                break;
            case State.UnOpen:
                this.mIcon.spriteName = DressUpTemplate.Tem(new object[] { this.DressKey }).UnopenIcon;
                this.mIcon.MakePixelPerfect();
                break;
        }
	}

	protected bool OnTouchItemBegin(DragObject sender)
	{
		this.mIsMoved = false;
        mTouchPos = UICamera.currentTouch.pos;
		return false;
	}

	protected bool OnTouchItemEnd(DragObject sender)
	{
		// A touch that ends with no OnItemMoving call since it began counts as a tap and selects
		// the item.
		if (!this.mIsMoved)
		{
			this.DoSelectItem();
		}
		return false;
	}

	protected bool OnItemMoving(DragObject sender, Vector2 delta)
	{
		this.mIsMoved = true;
        // The start x minus the current x, after Pixel2Ngui converts it, must exceed 100, so only
        // a leftward drag counts. A touch starting at x 500 and now at 350 gives 150 before
        // conversion. If the converted value is over 100, the slot is sent back with GoBack and
        // selected without waiting for the touch to end.
        if (WJUtils.Pixel2Ngui(mTouchPos.x - UICamera.currentTouch.pos.x) > 100)
        {
            sender.GoBack(true);
            this.DoSelectItem();
            return true;
        }
        return false;
	}

	protected void DoSelectItem()
	{
        if (this.OnSelectItem != null)
        {
            this.OnSelectItem(this);
        }
	}
}
