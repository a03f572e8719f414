using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pop-up button menu (one at a time): a menu button that opens and closes a column of
/// buttons. Every button click is sent as OnPopupMenuClick(this) to the scripts on the menu's
/// object, with UIButton.current naming the button.
/// </summary>
public class LBPopupMenu : MonoBehaviour
{
	public delegate void EventMenu();

	public event EventMenu OnOpenMenu;
	public event EventMenu OnCloseMenu;

	public static LBPopupMenu Current;

	public UIAtlas ButtonAtlas;
	public int ButtonDepth = 100;
	public int ButtonSize = 96;
	public int ButtonSpace = 110;
	public string MenuButtonName = "but_meue";
	public string[] ButtonNames = { "but_pic", "but_home", "but_store", "but_info", "but_mgame" };

	protected UIButton mMenuButton;
	protected List<UIButton> mButtons = new List<UIButton>();
	protected bool mIsOpen = false;

	void Awake()
	{
		Current = this;
		mMenuButton = CreateButton(MenuButtonName);
		foreach (string name in ButtonNames)
		{
			UIButton button = CreateButton(name);
			button.gameObject.SetActive(false);
			mButtons.Add(button);
		}
		Layout();
	}

	void OnDestroy()
	{
		if (Current == this)
		{
			Current = null;
		}
	}

	protected UIButton CreateButton(string name)
	{
		UISprite sprite = NGUITools.AddSprite(gameObject, ButtonAtlas, name);
		sprite.name = name;
		sprite.depth = ButtonDepth;
		sprite.SetDimensions(ButtonSize, ButtonSize);
		BoxCollider box = sprite.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(ButtonSize, ButtonSize, 0f);
		UIButton button = sprite.gameObject.AddComponent<UIButton>();
		button.normalSprite = name;
		button.onClick.Add(new EventDelegate(this, "OnButtonClick"));
		return button;
	}

	/// <summary>The buttons hang in a column under the menu button.</summary>
	protected void Layout()
	{
		for (int i = 0; i < mButtons.Count; i++)
		{
			mButtons[i].transform.localPosition = new Vector3(0f, -(i + 1) * ButtonSpace, 0f);
		}
	}

	protected void OnButtonClick()
	{
		if (UIButton.current == mMenuButton)
		{
			if (mIsOpen)
			{
				CloseMenu(true);
			}
			else
			{
				OpenMenu();
			}
		}
		gameObject.SendMessage("OnPopupMenuClick", this, SendMessageOptions.DontRequireReceiver);
	}

	public void OpenMenu()
	{
		mIsOpen = true;
		foreach (UIButton button in mButtons)
		{
			button.gameObject.SetActive(true);
		}
		if (OnOpenMenu != null)
		{
			OnOpenMenu();
		}
	}

	/// <summary>Folds the buttons away (at once, or over a short shrink when animated).</summary>
	public void CloseMenu(bool animated)
	{
		if (!mIsOpen)
		{
			return;
		}
		mIsOpen = false;
		foreach (UIButton button in mButtons)
		{
			GameObject go = button.gameObject;
			if (!animated)
			{
				go.SetActive(false);
				continue;
			}
			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
			parms.Prop("localScale", Vector3.one * 0.01f);
			parms.OnComplete(delegate()
			{
				go.SetActive(false);
				go.transform.localScale = Vector3.one;
			});
			Holoville.HOTween.HOTween.To(go.transform, 0.2f, parms);
		}
		if (OnCloseMenu != null)
		{
			OnCloseMenu();
		}
	}

	public void RemoveButton(string name)
	{
		UIButton button = mButtons.Find(b => b.name == name);
		if (button == null)
		{
			return;
		}
		mButtons.Remove(button);
		Destroy(button.gameObject);
		Layout();
	}
}
