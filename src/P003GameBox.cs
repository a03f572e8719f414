/*
 * Runs a bottom-of-screen tray of eight food items that the player taps or pulls upward to select,
 * built on NGUI widgets and HOTween tweens. Generate instantiates the tray prefab and adds this
 * component, whose Awake finds the child controls, sizes the scroll view to the screen, hides the
 * scene objects Food001 to Food008 and spawns animated clones of them. Touch callbacks on the
 * clones raise OnItemSelected. Swap raises or lowers the background and blocks input until that
 * tween ends, and Show and Hide chain a slide of the swap button with Swap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P003GameBox : MonoBehaviour
{
	public delegate void EventSelected (DragObject sender);

	/// <summary>
	/// Hidden scene originals used only as templates; CloneItems finds one by its Tag.
	/// </summary>
	public List<DragObject> mGameItems = new List<DragObject> ();

	public event EventSelected OnItemSelected;

	protected UIButton mSwapBtn;

	protected GameObject mGameTem;

	protected GameObject mBackground;

	protected ParticleEmitter mFirstGameFx;

	/// <summary>
	/// True while the background is raised at local y 0, false while lowered to y -160.
	/// </summary>
	protected bool mSwapShowed;

	protected UIWidget mTouchWidget;

	/// <summary>
	/// Reset on each touch begin and set by the first move, so touch end can tell a tap from a
	/// drag.
	/// </summary>
	protected bool mIsMoved;

	/// <summary>
	/// Visible clones, where index i holds the clone whose Tag is i + 1.
	/// </summary>
	protected GameObject[] mDeskItems;

	protected List<int> mSelectedItems;

	protected Vector2 mLastTouchPos = Vector2.zero;

	public static P003GameBox Generate ()
	{
		GameObject box = WJUtils.InstantiatePrefab ("UI/Game/Prefabs/P003GameBox", GameObject.Find ("Screen_BottomLeft"), true);
		box.transform.localPosition = new Vector3 (0, 0, 200);
		return box.AddComponent<P003GameBox> ();
	}

	public UIPanel mScrollViewPanel { get ; set ;}

	void Awake ()
	{
		BindInitGameObject ();
	}

	protected void BindInitGameObject ()
	{
		mSwapBtn = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "SwapButton").GetComponent<UIButton> ();
		mBackground = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "Background");

		mScrollViewPanel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "ScrollView").GetComponent<UIPanel> ();
		mSwapBtn.onClick.Add (new EventDelegate (this, "OnClickSwap"));

		GameObject widget;
		int viewWidth = 0;
		// The scroll view spans the full screen width in NGUI units. For example, sw = 1136 gives
		// offset 568, so the rect's x is 728.
		int sw = (int)WJUtils.Pixel2Ngui (Screen.width);
		viewWidth = sw;
		WJUtils.FindGameObjectByNameInAllChildren (gameObject, "Back").GetComponent<UISprite> ().width = (int)sw;

		int offset;
		int realWidth;
		realWidth = (int)((sw - viewWidth) >> 1);
		offset = (int)(sw >> 1);
		mScrollViewPanel.SetRect (offset + 160, 0, viewWidth, 274);
		mScrollViewPanel.clipOffset = Vector2.zero;

		// From here viewWidth is only the width of the drag-catching widget below.
		viewWidth =  1900;

		InitItems ();

		// This collider-backed widget carries UIDragScrollView, so drags on empty tray space still
		// scroll the view. Its collider is switched off during Swap.
		widget = new GameObject ("widget");
		WJUtils.AddChild (mScrollViewPanel.gameObject, widget, true);
		UIWidget touchWidget = widget.AddComponent<UIWidget> ();
		touchWidget.gameObject.AddComponent<UIDragScrollView> ();
		touchWidget.autoResizeBoxCollider = true;
		touchWidget.gameObject.AddComponent<BoxCollider> ();
		touchWidget.depth = 1;
		touchWidget.pivot = UIWidget.Pivot.BottomLeft;
		touchWidget.width = viewWidth;
		touchWidget.height = 96;
		touchWidget.transform.localPosition = new Vector3 (160, 0, 0);
		mTouchWidget = touchWidget;
	}

	public void InitItems ()
	{
		DragObject item;
		for (int i=1; i<=8; i++) {
			// GameObject.Find returns only active objects, so each Food object must be active when
			// this runs. It is deactivated at the end of the loop.
			item = GameObject.Find ("Food00" + i).AddComponent<DragObject> ();
			item.CanDragMove = false;
			// Items 1 to 4 keep their position in the touch effect, while items 5 to 8 shift 150
			// units back along z.
			if (i <= 4) {
				item.TouchEffectPositionBy = new Vector3 (0, 0, 0);
			} else {
				item.TouchEffectPositionBy = new Vector3 (0, 0, -150);
			}
			item.TouchEffectRotationBy = Vector3.zero;
			item.TouchEffectScaleBy = Vector3.one * 0.1f;

			item.Tag = i;
			item.IsSmoothMove = true;

			mGameItems.Add (item);
			item.gameObject.SetActive (false);
		}

		mSelectedItems = new List<int> ();

		mDeskItems = new GameObject[8];
		for (int i=1; i<=8; i++) {
			item = CloneItems (i).GetComponent<DragObject> ();
			mDeskItems [i - 1] = item.gameObject;
		}
	}

	/// <summary>
	/// Returns the clone of the first template whose Tag matches, or null if none matches. The
	/// clone keeps the template's parent and position, then tweens over 0.6 s from a random roll
	/// and 0.01 scale to upright, full size. Only clones get the touch handlers.
	/// </summary>
	public DragObject CloneItems (int tag)
	{
		DragObject item = null;

		for (int i=0; i<mGameItems.Count; i++) {
			if (mGameItems [i].GetComponent<DragObject> ().Tag == tag) {
				item= GameObject.Instantiate (mGameItems [i]) as DragObject;
				item.transform.parent = mGameItems [i].transform.parent;
				item.transform.localPosition = mGameItems [i].transform.localPosition;
				item.transform.localRotation = Quaternion.Euler (0, 0, UnityEngine.Random.Range (-180f, 180f));
				item.transform.localScale = Vector3.one * 0.01f;
				item.gameObject.SetActive (true);
				DragObject dm = item.GetComponent<DragObject> ();
				dm.OnTouchBegin += OnTouchItemBegin;
				dm.OnTouchEnd += OnTouchItemEnd;
				dm.OnMoving += OnItemMoving;

				TweenParms parms = new TweenParms ();
				parms.Prop ("localRotation", Vector3.zero);
				parms.Prop ("localScale", Vector3.one);
				parms.Ease (EaseType.EaseOutBack);

				HOTween.To (item.transform, 0.6f, parms);
				break;
			}
		}

		return item;
	}

	protected void OnClickSwap ()
	{
		Swap (null);
	}

	protected bool OnTouchItemBegin (DragObject sender)
	{
		mIsMoved = false;

		mLastTouchPos = UICamera.currentTouch.pos;
		return false;
	}

	protected bool OnItemMoving (DragObject sender, Vector2 delta)
	{
		if (!mIsMoved) {
			mIsMoved = true;
		}

		// An upward pull of more than 100 NGUI units since touch begin counts as taking the item
		// out. The item snaps back, the selection is raised and the scroll view's press is
		// released. Each further move past the threshold repeats this.
		if (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mLastTouchPos.y) > 100) {
			sender.GoBack (true);
			OnSelectItem (sender);
			mScrollViewPanel.GetComponent<UIScrollView> ().Press (false);
		}
		return false;
	}

	protected bool OnTouchItemEnd (DragObject sender)
	{
		// A drag that stays under the pull threshold selects nothing.
		if (!mIsMoved) {
			OnSelectItem (sender);
		}
		return false;
	}

	protected void OnSelectItem (DragObject sender)
	{
		if (OnItemSelected != null) {
			OnItemSelected (sender);
		}
	}


	protected void SetGameIconsTouchAble (bool b)
	{
		for (int i=0; i<mDeskItems.Length; i++) {
			mDeskItems [i].collider.enabled = b;
		}
		mTouchWidget.collider.enabled = b;
	}

	protected void Swap (ED_Void callback)
	{
		Swap (!mSwapShowed, callback);
	}

	/// <summary>
	/// When the tray is already in state b, the callback runs at once without animating. Killing
	/// the running tweens lets a new swap replace a half-finished one. Colliders stay off until the
	/// 0.3 s background tween completes, even though the button's rotation runs 0.6 s.
	/// </summary>
	public void Swap (bool b, ED_Void callback)
	{
		if (mSwapShowed == b) {
			if (callback != null) {
				callback ();
			}
			return;
		}
		mSwapShowed = b;

		HOTween.Kill (mBackground.transform);

		HOTween.Kill (mSwapBtn.transform);

		SetGameIconsTouchAble (false);

		TweenParms parms = new TweenParms ();

		if (b) {
			parms.Prop ("localPosition", new Vector3 (0, 0, 0));
			parms.Ease (EaseType.EaseOutBack);

			parms.OnComplete (
				delegate() {
					SetGameIconsTouchAble (true);
					if (callback != null) {
						callback ();
					}
				}
			);
			HOTween.To (mBackground.transform, 0.3f, parms);
			HOTween.To (mSwapBtn.transform, 0.3f, "localPosition", new Vector3 (52, 96, -200), false, EaseType.EaseOutBack, 0.0f);
			HOTween.To (mSwapBtn.transform, 0.6f, "localRotation", new Vector3 (0, 0, 180), false, EaseType.EaseOutBack, 0.0f);
		} else {
			parms.Prop ("localPosition", new Vector3 (0, -160, 0));
			parms.Ease (EaseType.EaseInBack);

			parms.OnComplete (
				delegate() {
					SetGameIconsTouchAble (true);
					if (callback != null) {
						callback ();
					}
				}
			);
			HOTween.To (mBackground.transform, 0.3f, parms);
			HOTween.To (mSwapBtn.transform, 0.3f, "localPosition", new Vector3 (52, 52, -200), false, EaseType.EaseInBack, 0.0f);
			HOTween.To (mSwapBtn.transform, 0.6f, "localRotation", new Vector3 (0, 0, 0), false, EaseType.EaseOutBack, 0.0f);
		}
	}

	/// <summary>
	/// Starts lowered with the button off to the left at x -52. The button then slides in, and on
	/// completion Swap(true) raises the tray, which animates because mSwapShowed was set false
	/// here.
	/// </summary>
	public void Show (TweenDelegate.TweenCallback call)
	{
		mBackground.transform.localPosition = new Vector3 (0, -160, 0);
		mSwapBtn.transform.localPosition = new Vector3 (-52, 52, -200);
		mSwapShowed = false;
		mSwapBtn.enabled = false;
		TweenParms tp = new TweenParms ();
		tp.Prop ("localPosition", new Vector3 (52, 52, -100));
		tp.Ease (EaseType.EaseOutBack);
		tp.OnComplete (
			delegate {
				mSwapBtn.enabled = true;
				Swap (true, null);
				if (call != null) {
					call ();
				}
			}
		);
		HOTween.To (mSwapBtn.transform, 0.3f, tp);
		mSwapBtn.enabled = false;
	}

	/// <summary>
	/// Lowers the tray first, then slides the button back off to x -52. The button is re-enabled
	/// only after that slide ends.
	/// </summary>
	public void Hide ()
	{
		mSwapBtn.enabled = false;
		Swap (false, delegate {
			TweenParms tp = new TweenParms ();
			tp.Prop ("localPosition", new Vector3 (-52, 52, -200));
			tp.Ease (EaseType.EaseInBack);
			tp.OnComplete (
			delegate {
				mSwapBtn.enabled = true;
			}
		);
			HOTween.To (mSwapBtn.transform, 0.3f, tp);
		});
	}
}
