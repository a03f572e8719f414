using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The yard's corner buttons for the selected dog: its achievement (the icon tells the dog's
/// AchievementState) and the photo page, offered while the photo cooldown is over. Hidden at
/// x = 148, shown at x = 0.
/// </summary>
public class AchievementEnter : MonoBehaviour
{
	public event ED_Void OnClickAchievement;
	public event ED_Void OnClickTakePhoto;

	protected UIButton mAchievementBtn;
	protected UISprite mStateIcon;
	protected UIButton mTakePhotoBtn;

	protected int mDogKey = 0;
	protected bool mIsShowed = false;
	protected AchievementState mState = AchievementState.UnCompletedAndNotNew;

	public AchievementState CurAchievementState
	{
		get { return mState; }
	}

	public static AchievementEnter Generate()
	{
		GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/AchievementEnter", GameObject.Find("UI Root/Screen_TopRight"), true);
		return go.AddComponent<AchievementEnter>();
	}

	void Awake()
	{
		mAchievementBtn = WJUtils.FindComponent<UIButton>(gameObject, "Achievement");
		mAchievementBtn.onClick.Add(new EventDelegate(this, "OnClickAchievementBtn"));
		mStateIcon = WJUtils.FindComponent<UISprite>(gameObject, "State");
		mTakePhotoBtn = WJUtils.FindComponent<UIButton>(gameObject, "TakePhoto");
		mTakePhotoBtn.onClick.Add(new EventDelegate(this, "OnClickTakePhotoBtn"));
		transform.localPosition = new Vector3(148, 0, 0);
	}

	/// <summary>The dog's state from its achievement games and its gift.</summary>
	public static AchievementState QueryState(int dogKey)
	{
		GameManager gm = GameManager.Instance;
		if (gm.IsAchievementGiftTaken(dogKey))
		{
			return AchievementState.CompleteAndTakeGift;
		}
		if (gm.IsAchievementCompleted(dogKey))
		{
			return AchievementState.Completed;
		}
		foreach (GameTemplate game in GameTemplate.Lis())
		{
			if (game.IsAchievement && gm.QueryGameCompletedTimes(dogKey, game.key) == game.AchievementTimes
				&& !gm.IsAchievementEffectShowed(dogKey, game.key))
			{
				return AchievementState.UnCompletedNew;
			}
		}
		return AchievementState.UnCompletedAndNotNew;
	}

	/// <summary>Slides in for the dog; true when that changed what it shows (it was hidden, or another dog or state).</summary>
	public bool Show(int dogKey)
	{
		AchievementState state = QueryState(dogKey);
		bool changed = !mIsShowed || dogKey != mDogKey || state != mState;
		mDogKey = dogKey;
		mState = state;
		mIsShowed = true;
		mStateIcon.spriteName = "achievement_" + state.ToString();
		mTakePhotoBtn.gameObject.SetActive(GameManager.Instance.QueryTakePhotoCD() <= 0);
		HOTween.Kill(transform);
		HOTween.To(transform, 0.3f, "localPosition", Vector3.zero, false, EaseType.EaseOutBack, 0f);
		return changed;
	}

	public void Hide()
	{
		mIsShowed = false;
		HOTween.Kill(transform);
		HOTween.To(transform, 0.3f, "localPosition", new Vector3(148, 0, 0), false, EaseType.EaseInBack, 0f);
	}

	protected void OnClickAchievementBtn()
	{
		if (mIsShowed && OnClickAchievement != null)
		{
			OnClickAchievement();
		}
	}

	protected void OnClickTakePhotoBtn()
	{
		if (mIsShowed && OnClickTakePhoto != null)
		{
			OnClickTakePhoto();
		}
	}
}
