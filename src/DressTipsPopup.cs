/*
 * Shows a popup describing one dress. Popup creates it under the center screen anchor, and Show
 * stores the dress key that OnBeginShow uses to fill the description, dress icon and dog icon from
 * DressUpTemplate. Once shown, it stops sound P001:004 and plays P001:005; closing stops P001:005
 * and hides the popup.
 */
using UnityEngine;

public class DressTipsPopup : PopupBoxBase
{
	protected string mDressKey = string.Empty;

	public static void Popup(string dressKey)
	{
	    GameObject gameObject = WJUtils.InstantiatePrefab("UI/Game/Prefabs/DressTipsPopup", GameObject.Find("UI Root/Screen_Center"), true);
        DressTipsPopup DressTipsPopup = gameObject.AddComponent<DressTipsPopup>();
		DressTipsPopup.Show(dressKey, null);
	}

	public void Show(string dressKey, PopupBoxBase.EventPopupBoxBase callback)
	{
		// The key is stored before base.Show so that it is already set when OnBeginShow reads it.
		this.mDressKey = dressKey;
		base.Show(0.0f, callback);
	}

	protected override void OnShowedOver()
	{
		base.OnShowedOver();
		// P001:004 is the hint sound that P001Scene replays, so any hint in progress is cut off.
		Common.StopSoundEffect("P001:004");
		Common.PlaySoundEffect("P001:005");
	}

	protected override void OnBeginShow()
	{
		base.OnBeginShow();
		UIButton component = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "Close").GetComponent<UIButton>();
		component.onClick.Add(new EventDelegate(this, "OnClickClose"));
		UILabel component2 = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "DressDescription").GetComponent<UILabel>();
		component2.text = DressUpTemplate.Tem(new object[]
		{
			this.mDressKey
		}).Description;
		UISprite component3 = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "DressIcon").GetComponent<UISprite>();
		component3.spriteName = DressUpTemplate.Tem(new object[]
		{
			this.mDressKey
		}).Icon;
		component3 = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "DogIcon").GetComponent<UISprite>();
		component3.spriteName = DressUpTemplate.Tem(new object[]
		{
			this.mDressKey
		}).DogIcon;
	}

	protected void OnClickClose()
	{
		base.Hide(null, true);
		Common.StopSoundEffect("P001:005");
	}
}
