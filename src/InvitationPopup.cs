using UnityEngine;

/// <summary>
/// Popup that invites the player to rate the game: Rate opens the rating prompt, Close shuts it.
/// </summary>
public class InvitationPopup : PopupBoxBase
{
	public static void Popup()
	{
		GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/InvitationPopup", GameObject.Find("UI Root/Screen_Center"), true);
		go.AddComponent<InvitationPopup>().Show(0f, null);
	}

	protected override void OnBeginShow()
	{
		base.OnBeginShow();
		WJUtils.FindComponent<UIButton>(gameObject, "Close").onClick.Add(new EventDelegate(this, "OnClickClose"));
		WJUtils.FindComponent<UIButton>(gameObject, "Rate").onClick.Add(new EventDelegate(this, "OnClickRate"));
	}

	protected void OnClickRate()
	{
		WJUtils.PromptForRating(Common.RATE_TITLE, Common.RATE_MESSAGE, Common.RATE_URL, Common.RATE_NEW_VERSION_RATE_AGAIN);
		OnClickClose();
	}

	protected void OnClickClose()
	{
		Hide(null, true);
	}
}
