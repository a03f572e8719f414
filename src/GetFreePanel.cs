/*
 * Popup that unlocks one dog once the player has watched enough reward videos. Popup builds it
 * from a prefab under UI Root and assigns the dog's template. Start wires the buttons, then
 * refreshes the view every second and listens for video closes. Watched videos are counted in one
 * PlayerPrefs value shared by all dogs. When the count reaches the template's GetfreeTimes the Get
 * button appears, and getting the dog spends that many views, stores a per-dog flag and raises
 * OnDogGetFreeCallback.
 */
using UnityEngine;
using DG.Tweening;

public class GetFreePanel : PopupBoxBase 
{	
	/// <summary>
	/// Lock key sent with each video request; only closes that report this key add to the count.
	/// </summary>
	private const string _get_free_key = "_getfreepanel_";
	protected UIButton mCloseBtn;
	protected UISprite mConnectSpr;
	protected UIButton mGetBtn;
	protected UIButton mWatch;
	protected UILabel mScheduleLab;
	protected UISprite mScheduleSpr;
	
	public DogTemplate Template;
	
	public static void Popup(string dogKey)
	{
		GetFreePanel freePanel = WJUtils.InstantiatePrefab("UI/GetFree/Prefabs/GetFreePanel", GameObject.Find("UI Root"), true).AddComponent<GetFreePanel>();
		freePanel.Template = DogTemplate.Tem(dogKey);
		freePanel.Show(0f, null);
	}
	
	public static event ED_Void OnDogGetFreeCallback;
	
	// Use this for initialization
	void Start () 
	{
		mCloseBtn = WJUtils.FindComponent<UIButton>(gameObject, "Close");
		mCloseBtn.onClick.Add(new EventDelegate(this, "OnClickClose"));
		
		mConnectSpr = WJUtils.FindComponent<UISprite>(gameObject, "connecting");
		
		mGetBtn = WJUtils.FindComponent<UIButton>(gameObject, "get");
		mGetBtn.onClick.Add(new EventDelegate(this, "OnClickGet"));
		
		mWatch = WJUtils.FindComponent<UIButton>(gameObject, "watch");
		mWatch.onClick.Add(new EventDelegate(this, "OnClickWatch"));
		
		WJUtils.FindComponent<UILabel>(gameObject, "Label01").text = StringsTemplate.Tem("1001").text;
		WJUtils.FindComponent<UILabel>(gameObject, "Label02").text = StringsTemplate.Tem("1002").text;
		
		mScheduleLab = WJUtils.FindComponent<UILabel>(gameObject, "Times");
		mScheduleSpr = WJUtils.FindComponent<UISprite>(gameObject, "schedule");
		
		WJUtils.FindComponent<UISprite>(gameObject, "HeadIcon").spriteName = Template.Icon;
		
		OnRefreshUI();
		InvokeRepeating("OnRefreshUI", 1f, 1f);
		
		WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
	}
	
	void OnDestroy()
	{
		// Balances the popup counter in the base class, but only when the panel was shown.
		if(mIsShowed)
			PopupBoxBase.PopupCount--;
		
		WJUtils.OnGetFreeRewardVideoClose -= OnNotityGetFree;
	}
	
	void OnNotityGetFree(string getFreeLockKey, int rewarded)
	{
		if(_get_free_key == getFreeLockKey && WJUtils.IsGetFreeUnlocked(getFreeLockKey)) {
			AddVideoTimes();
		}
		
		OnRefreshUI();
		CancelInvoke("OnRefreshUI");
		InvokeRepeating("OnRefreshUI", 1f, 1f);
	}
	
	void OnRefreshUI()
	{
		int times = GetVideoTimes();
		int max = Template.GetfreeTimes;
		// The progress bar fill is the unclamped ratio, while the label is clamped: 5 views of 3
		// shows "3/3".
		float v = (float)times / (float)max;
		DOTween.Kill(mScheduleSpr);
		DOTween.To(()=>mScheduleSpr.fillAmount, f=>mScheduleSpr.fillAmount=f, v, 0.3f).SetId(mScheduleSpr).SetEase(Ease.Linear);
		times = Mathf.Min(times, max);
		mScheduleLab.text = times.ToString() + "/" + max.ToString();
		
		// Exactly one of Get, Watch or the connecting sprite is shown: Get once enough views
		// exist, Watch when a video is ready, otherwise connecting.
		if(times >= max) {
			SetActive(mConnectSpr.gameObject, false);
			SetActive(mWatch.gameObject, false);
			SetActive(mGetBtn.gameObject, true);
		}
		else if(WJUtils.IsGetFreeRewardVideoReady(false)) {
			SetActive(mConnectSpr.gameObject, false);
			SetActive(mGetBtn.gameObject, false);
			SetActive(mWatch.gameObject, true);
		}
		else {
			SetActive(mWatch.gameObject, false);
			SetActive(mGetBtn.gameObject, false);
			SetActive(mConnectSpr.gameObject, true);
		}
	}
	
	void SetActive(GameObject go, bool enable)
	{
		if(go.activeSelf != enable)
			go.SetActive(enable);
	}
	
	void OnClickClose()
	{
		Hide(null, true);
	}
	
	void OnClickWatch()
	{
		// Refreshing stops while the video plays; OnNotityGetFree restarts it.
		CancelInvoke("OnRefreshUI");
		WJUtils.PlayGetFreeRewardVideo(_get_free_key, true);
	}
	
	void OnClickGet()
	{
		GetDog();
		CancelInvoke("OnRefreshUI");
		OnClickClose();
		
		if (OnDogGetFreeCallback != null) {
			OnDogGetFreeCallback();
		}
	}
	
	int GetVideoTimes()
	{
		return PlayerPrefs.GetInt("DOG_VIDEO_TIMES", 0);
	}
	
	void AddVideoTimes()
	{
		PlayerPrefs.SetInt("DOG_VIDEO_TIMES", GetVideoTimes() + 1);
		PlayerPrefs.Save();
	}
	
	void GetDog()
	{
		// Extra views carry over to the next dog: 7 views with 5 required leave 2.
		PlayerPrefs.SetInt("DOG_VIDEO_TIMES", Mathf.Max(0, GetVideoTimes() - Template.GetfreeTimes));
		// IsGetfreeDog and Common.IsDogsPurchased read this flag.
		PlayerPrefs.SetInt("DOG_" + Template.key + "_GetFree", 1);
		PlayerPrefs.Save();
	}
	
	public static bool IsGetfreeDog(string dogKey)
	{
		return (PlayerPrefs.GetInt("DOG_" + dogKey + "_GetFree", 0) == 1);
	}
}
