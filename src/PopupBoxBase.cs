using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Base of the modal popups: Show fades in the dimming mask (a child "Mask") and pops the box in,
/// Hide does the reverse. PopupCount counts the popups on screen, so hint voices can keep quiet.
/// </summary>
public class PopupBoxBase : MonoBehaviour
{
	public delegate void EventPopupBoxBase();

	public static int PopupCount = 0;

	protected const float ANIMATION_TIME = 0.3f;
	protected const float MASK_ALPHA = 0.5f;

	protected bool mIsShowed = false;
	protected UISprite mMask;
	protected WJAction.DialogAnimationType mPopType = WJAction.DialogAnimationType.None;

	void Awake()
	{
		SuperAwake();
	}

	void Start()
	{
		SuperStart();
	}

	void OnDestroy()
	{
		if (mIsShowed)
		{
			PopupCount--;
		}
	}

	protected virtual void SuperAwake()
	{
		FindMask();
	}

	void FindMask()
	{
		if (mMask == null)
		{
			mMask = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Mask").GetComponent<UISprite>();
		}
	}

	protected virtual void SuperStart()
	{
	}

	/// <summary>Opens after delay; onShown runs once the box is fully shown.</summary>
	public void Show(float delay, EventPopupBoxBase onShown = null)
	{
		if (!mIsShowed)
		{
			PopupCount++;
		}
		mIsShowed = true;
		FindMask();
		mMask.alpha = 0f;
		if (mPopType == WJAction.DialogAnimationType.Scale)
		{
			transform.localScale = Vector3.one * 0.01f;
		}

		TweenParms parms = new TweenParms();
		parms.Prop("alpha", MASK_ALPHA);
		parms.Delay(delay);
		parms.OnComplete(delegate()
		{
			OnShowedOver();
			if (onShown != null)
			{
				onShown();
			}
		});
		HOTween.Kill(mMask);
		HOTween.To(mMask, ANIMATION_TIME, parms);

		if (delay > 0f)
		{
			Invoke("BeginShow", delay);
		}
		else
		{
			BeginShow();
		}
	}

	void BeginShow()
	{
		OnBeginShow();
		if (mPopType == WJAction.DialogAnimationType.Scale)
		{
			HOTween.To(transform, ANIMATION_TIME, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0f);
		}
	}

	/// <summary>Closes; onHidden runs once it is gone, and destroyAfterHide destroys the popup then.</summary>
	public void Hide(EventPopupBoxBase onHidden, bool destroyAfterHide)
	{
		CancelInvoke("BeginShow");
		FindMask();
		if (mPopType == WJAction.DialogAnimationType.Scale)
		{
			HOTween.To(transform, ANIMATION_TIME, "localScale", Vector3.one * 0.01f, false, EaseType.EaseInBack, 0f);
		}

		TweenParms parms = new TweenParms();
		parms.Prop("alpha", 0f);
		parms.OnComplete(delegate()
		{
			if (mIsShowed)
			{
				PopupCount--;
			}
			mIsShowed = false;
			OnHidedOver();
			if (onHidden != null)
			{
				onHidden();
			}
			if (destroyAfterHide)
			{
				Destroy(gameObject);
			}
		});
		HOTween.Kill(mMask);
		HOTween.To(mMask, ANIMATION_TIME, parms);
	}

	protected virtual void OnBeginShow()
	{
	}

	protected virtual void OnShowedOver()
	{
	}

	protected virtual void OnHidedOver()
	{
	}
}
