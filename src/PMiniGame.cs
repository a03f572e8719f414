using UnityEngine;

/// <summary>
/// Base of the mini-game scenes: a home button at the top left, a mask that can block the scene's
/// touches, top anchors kept clear of the banner, purchase and reward-video notices, and
/// CompleteGame, which records the game for the selected dog and goes back to Main.
/// </summary>
public class PMiniGame : PBase
{
	protected UIButton mBtnHome;
	protected GameObject mEventMask;

	protected static string[] TOP_ANCHORS = { "Screen_Top", "Screen_TopLeft", "Screen_TopRight" };

	protected override void SuperAwake()
	{
		CloseTheMultiTouch();
		AutoInitLeftTopButton();
		AutoInitEventMask();
		AutoInitTopAnchor();

		WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
		Store.OnStorePurchasedCallback += OnNotityPurchased;
	}

	protected override void SuperDestroy()
	{
		WJUtils.OnGetFreeRewardVideoClose -= OnNotityGetFree;
		Store.OnStorePurchasedCallback -= OnNotityPurchased;
	}

	protected void CloseTheMultiTouch()
	{
		Input.multiTouchEnabled = false;
	}

	/// <summary>The home button at the top left; it leaves the game through OnClickGoback.</summary>
	protected void AutoInitLeftTopButton()
	{
		GameObject go = WJUtils.InstantiatePrefab("UI/Base/Prefabs/HomeButton", GameObject.Find("UI Root/Screen_TopLeft"), true);
		go.name = "but_home";
		mBtnHome = go.GetComponent<UIButton>();
		mBtnHome.onClick.Add(new EventDelegate(this, "OnClickGoback"));
	}

	/// <summary>A full-screen collider above the scene, off until SetSceneTouchEnable(false).</summary>
	protected void AutoInitEventMask()
	{
		mEventMask = new GameObject("EventMask");
		WJUtils.AddChild(GameObject.Find("UI Root"), mEventMask, true);
		UIWidget widget = mEventMask.AddComponent<UIWidget>();
		widget.SetDimensions(4096, 4096);
		widget.depth = 1000;
		BoxCollider box = mEventMask.AddComponent<BoxCollider>();
		box.size = new Vector3(widget.width, widget.height, 0f);
		mEventMask.SetActive(false);
	}

	/// <summary>Keeps the top anchors clear of a banner shown at the top.</summary>
	protected void AutoInitTopAnchor()
	{
		InvokeRepeating("UpdateTopAnchor", 0f, 0.1f);
	}

	protected void UpdateTopAnchor()
	{
		Common.SetUIAnchorOffsetByAds(TOP_ANCHORS);
	}

	protected void SetSceneTouchEnable(bool enable)
	{
		mEventMask.SetActive(!enable);
	}

	protected void ShowAds()
	{
		Common.ShowAdsLastPos();
	}

	/// <summary>The game is done: counts it for the selected dog and goes back to Main.</summary>
	protected void CompleteGame()
	{
		GameManager.Instance.CompleteGame(GameManager.Instance.SelectedDogKey, GetPageNum());
		GotoScene(PageNumber.Main.ToString(), "LoadingScene");
	}

	protected virtual void OnClickGoback()
	{
		Common.PlaySoundEffect("Common:button");
		GotoScene(PageNumber.Main.ToString(), "LoadingScene");
	}

	protected virtual void OnNotityGetFree(string getFreeLockKey, int rewarded)
	{
	}

	protected virtual void OnNotityPurchased()
	{
	}
}
