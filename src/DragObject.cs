using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Touch handling for one object from NGUI's press and drag events: it raises touch, move, click
/// and go-back events, follows the finger when it may be dragged, and plays a small press effect
/// (scale, rotation and position offsets). A handler that returns true has dealt with the touch
/// itself; false lets DragObject go on with its own behaviour.
/// </summary>
public class DragObject : MonoBehaviour
{
	public delegate bool EventTouchBegin(DragObject sender);
	public delegate bool EventMoving(DragObject sender, Vector2 delta);
	public delegate bool EventTouchEnd(DragObject sender);
	public delegate bool EventMoveBegin(DragObject sender);
	public delegate bool EventMoveEnd(DragObject sender);
	public delegate bool EventGoBack(DragObject sender);
	public delegate bool EventClick(DragObject sender);

	public event EventTouchBegin OnTouchBegin;
	public event EventMoving OnMoving;
	public event EventTouchEnd OnTouchEnd;
	public event EventMoveBegin OnMoveBegin;
	public event EventMoveEnd OnMoveEnd;
	public event EventGoBack OnGoBack;
	public event EventClick OnClick;

	/// <summary>The object follows the finger; false makes it button-like.</summary>
	public bool CanDragMove = true;
	public bool NoTouchEffect = false;
	/// <summary>Eases toward the finger instead of jumping to it.</summary>
	public bool IsSmoothMove = false;
	public float EffectDuration = 0.1f;
	/// <summary>Widget depth added while touched.</summary>
	public int TouchIncreaseZorder = 10;
	public int Tag = 0;
	public Vector3 TouchEffectPositionBy = Vector3.zero;
	public Vector3 TouchEffectRotationBy = new Vector3(0f, 0f, 10f);
	public Vector3 TouchEffectScaleBy = Vector3.one * 0.1f;

	protected Vector3 mStartPos = Vector3.zero;
	protected Vector3 mStartScale = Vector3.one;
	protected bool mTouching = false;
	protected bool mMoved = false;
	protected bool mFocusRemoved = false;
	protected bool mEffectShown = false;
	protected bool mHasTarget = false;
	protected Vector3 mTargetPos = Vector3.zero;

	/// <summary>Where the object rested when the touch began.</summary>
	public Vector3 StartPos
	{
		get { return mStartPos; }
	}

	/// <summary>The scale the press effect starts from (taken when the touch begins).</summary>
	public Vector3 StartScale
	{
		get { return mStartScale; }
		set { mStartScale = value; }
	}

	void Start()
	{
		mStartPos = transform.localPosition;
		mStartScale = transform.localScale;
	}

	void Update()
	{
		if (!mHasTarget)
		{
			return;
		}
		transform.position = Vector3.Lerp(transform.position, mTargetPos, 1f - Mathf.Pow(0.5f, Time.deltaTime * 20f));
		if ((transform.position - mTargetPos).sqrMagnitude < 1E-8f || !mTouching)
		{
			mHasTarget = false;
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			TouchBegin();
		}
		else
		{
			TouchEnd();
		}
	}

	protected void TouchBegin()
	{
		if (!enabled)
		{
			return;
		}
		mTouching = true;
		mMoved = false;
		mFocusRemoved = false;
		mStartPos = transform.localPosition;
		mStartScale = transform.localScale;

		bool handled = OnTouchBegin != null && OnTouchBegin(this);
		if (mFocusRemoved || handled)
		{
			return;
		}
		ShowTouchEffect(true);
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mTouching || mFocusRemoved)
		{
			return;
		}
		if (!mMoved)
		{
			mMoved = true;
			if (OnMoveBegin != null)
			{
				OnMoveBegin(this);
			}
			if (mFocusRemoved)
			{
				return;
			}
		}
		bool handled = OnMoving != null && OnMoving(this, delta);
		if (!handled && !mFocusRemoved && CanDragMove)
		{
			Follow(delta);
		}
	}

	protected void TouchEnd()
	{
		if (!mTouching)
		{
			return;
		}
		mTouching = false;
		if (mFocusRemoved)
		{
			return;
		}
		ShowTouchEffect(false);
		if (mMoved && OnMoveEnd != null)
		{
			OnMoveEnd(this);
		}
		bool handled = OnTouchEnd != null && OnTouchEnd(this);
		if (!mMoved && OnClick != null)
		{
			handled = OnClick(this) || handled;
		}
		if (!handled && mMoved && CanDragMove)
		{
			GoBack(true);
		}
	}

	/// <summary>Lets go of the current touch: its further moves and its end are not delivered.</summary>
	public void RemoveEventFocus()
	{
		if (!mTouching)
		{
			return;
		}
		mFocusRemoved = true;
		mHasTarget = false;
		ShowTouchEffect(false);
	}

	/// <summary>Lets go of a touch under way, returns to where it began, then raises OnGoBack.</summary>
	public void GoBack(bool animated)
	{
		RemoveEventFocus();
		mHasTarget = false;
		if (!animated)
		{
			transform.localPosition = mStartPos;
			if (OnGoBack != null)
			{
				OnGoBack(this);
			}
			return;
		}
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", mStartPos);
		parms.Ease(EaseType.EaseOutCubic);
		parms.OnComplete(delegate()
		{
			if (OnGoBack != null)
			{
				OnGoBack(this);
			}
		});
		HOTween.To(transform, 0.3f, parms);
	}

	/// <summary>Moves with the finger by a screen delta, in the camera that shows the object.</summary>
	protected void Follow(Vector2 delta)
	{
		bool ui = NGUITools.FindInParents<UIRect>(gameObject) != null || NGUITools.FindInParents<UIRoot>(gameObject) != null;
		Camera cam = ui ? UICamera.mainCamera : Camera.main;
		if (cam == null)
		{
			return;
		}
		Vector3 from = mHasTarget ? mTargetPos : transform.position;
		Vector3 screen = cam.WorldToScreenPoint(from);
		Vector3 to = cam.ScreenToWorldPoint(new Vector3(screen.x + delta.x, screen.y + delta.y, screen.z));
		if (IsSmoothMove)
		{
			mTargetPos = to;
			mHasTarget = true;
		}
		else
		{
			transform.position = to;
		}
	}

	/// <summary>Adds the press offsets when pressed and takes them away when released.</summary>
	protected void ShowTouchEffect(bool pressed)
	{
		if (mEffectShown == pressed)
		{
			return;
		}
		mEffectShown = pressed;
		UIWidget[] widgets = GetComponents<UIWidget>();
		if (widgets.Length > 0 && TouchIncreaseZorder != 0)
		{
			widgets[0].depth += pressed ? TouchIncreaseZorder : -TouchIncreaseZorder;
		}
		if (NoTouchEffect)
		{
			return;
		}
		float sign = pressed ? 1f : -1f;
		TweenParms parms = new TweenParms();
		if (pressed)
		{
			parms.Prop("localScale", mStartScale + TouchEffectScaleBy);
		}
		else
		{
			parms.Prop("localScale", mStartScale);
		}
		if (TouchEffectRotationBy != Vector3.zero)
		{
			parms.Prop("localRotation", TouchEffectRotationBy * sign, true);
		}
		if (TouchEffectPositionBy != Vector3.zero)
		{
			parms.Prop("localPosition", TouchEffectPositionBy * sign, true);
		}
		parms.Ease(EaseType.EaseOutBack);
		HOTween.To(transform, EffectDuration, parms);
	}
}
