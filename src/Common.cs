/*
 * Static helpers shared across the game for in-app purchase status and prices, banner and
 * interstitial ads, and 2D and 3D sound effects. Purchase checks look up product ids in
 * StoreTemplate and ask WJUtils, and the GetAll bundle can satisfy every category on its own. Ad
 * calls remember the last banner side so UI anchors can later be moved away from the banner. Sound
 * calls resolve a key through SoundTemplate and pick one of its ':'-separated clip names at
 * random. For 2D sounds they also remember the latest playing id per key, so the key-based stop,
 * pause, resume and lookup methods can find it. All state lives in static fields, so it persists
 * across scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Common
{
	public const string URL_TWITTER = "http://twitter.com/libiitech";
	public const string URL_FACEBOOK = "http://torvilor.com/t+wxhp";
	public const string URL_FOR_PARENTS = "http://torvilor.com/for_parents.html";
	public const string MESSAGE_RESET = "Reset?|Are you sure you want to reset?";
	public const string MESSAGE_GOHOME = "Are you sure you want to start over? All changes will be lost.";
	public const string FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
	public const string FACEBOOK_SHARE = "";
	public const string SAVETO_ALBUM_FOLDER = "RoyalPuppy";
	public const string PACKAGE_NAME = "com.torvilor.royalpuppy";
	public const string DESCRIPTION_NAME = "公主宠物城堡皇家小狗";
	public const string THIS_APP_ID = "YOUR_APP_ID";
	public const string THIS_APP_STORE_URL = "market://details?id=com.torvilor.royalpuppy";
	public const string THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=com.torvilor.royalpuppy";
	public const string GOOGLE_ADS_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
	public const string GOODLE_ADS_ID_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public const string EMAIL_FEEDBACK = "contact@torvilor.com|关于 公主宠物城堡皇家小狗 的反馈!(Android) V";
	public const string EMAIL_SHARE = "|公主宠物城堡皇家小狗!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: https://play.google.com/store/apps/details?id=com.torvilor.royalpuppy|";
	public const string RATE_TITLE = "";
	public const string RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
	public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.torvilor.royalpuppy";
	public const bool RATE_NEW_VERSION_RATE_AGAIN = false;
	
	public const string URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";

	public static bool IsInAppPurchased()
	{
		// True when the bundle product is owned, or when every category check below holds by
		// itself.
		return WJUtils.IsInAppPurchased (StoreTemplate.Tem ("GetAll").IapId, null) ||
					(IsGamesPurchased() && IsItemsPurchased() && IsDressesPurchased() && IsDogsPurchased());
	}
	
	public static bool IsGamesPurchased()
	{
		return WJUtils.IsInAppPurchased (StoreTemplate.Tem ("Games").IapId, StoreTemplate.Tem ("GetAll").IapId);
	}

	public static bool IsItemsPurchased ()
	{
		return WJUtils.IsInAppPurchased (StoreTemplate.Tem ("Items").IapId, StoreTemplate.Tem ("GetAll").IapId);
	}

	public static bool IsDressesPurchased()
	{
		return WJUtils.IsInAppPurchased (StoreTemplate.Tem ("Dresses").IapId, StoreTemplate.Tem ("GetAll").IapId);
	}

	public static bool IsDogsPurchased()
	{
		bool bPurchaseSucceed = true;
		Dictionary<string, DogTemplate> dicDog = DogTemplate.Dic ();
		foreach(KeyValuePair<string, DogTemplate> dog in dicDog)
		{
			// A dog counts as available when it isn't locked or was unlocked through GetFreePanel.
			// With no dogs at all the flag stays true. If every dog is available this way, the
			// category counts as bought even without the Dogs product.
			bPurchaseSucceed &= (!dog.Value.IsLock) || (GetFreePanel.IsGetfreeDog(dog.Value.key));
		}
		
		return WJUtils.IsInAppPurchased (StoreTemplate.Tem ("Dogs").IapId, StoreTemplate.Tem ("GetAll").IapId) || bPurchaseSucceed;
	}

	/// <summary>
	/// Each price getter below returns the store's price string for one StoreTemplate entry, or
	/// "unknown" when the product list has no matching id.
	/// </summary>
	public static string GetIapGetAllPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("GetAll").IapId);
	}

	public static string GetIapGamesPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("Games").IapId);
	}
	
	public static string GetIapItemsPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("Items").IapId);
	}

	public static string GetIapNoAdsPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("NoAds").IapId);
	}
	
	public static string GetIapDressesPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("Dresses").IapId);
	}

	public static string GetIapDogsPrice ()
	{
		return GetProductPriceByIapId (StoreTemplate.Tem ("Dogs").IapId);
	}

	#region Ads

	public enum AdsPosition
	{
		Top,
		Bottom
	};

	/// <summary>
	/// Remembered so ShowAdsLastPos and SetUIAnchorOffsetByAds reuse the side last requested; it
	/// starts at Bottom and is left unchanged when ads are removed.
	/// </summary>
	private static AdsPosition s_lastAdPos = AdsPosition.Bottom;

	public static void ShowAds(AdsPosition adPos)
	{
		if(IsAdsRemoved())
			return;
		
		s_lastAdPos = adPos;
		// Top is sent as -1 and Bottom as -2; the other arguments are passed as they stand.
		int nPos = (adPos == AdsPosition.Top) ? -1 : -2;
		
		WJUtils.ShowAds(GOOGLE_ADS_ID, '5', -2, nPos);
	}
	
	public static AdsPosition GetAdsLastPos()
	{
		return s_lastAdPos;
	}
	
	public static void ShowAdsLastPos()
	{
		ShowAds(s_lastAdPos);
	}
	
	public static Vector2 GetAdsRealSize ()
	{
		// Returns zero when ads are removed, so the NGUI size and every offset computed from it
		// are zero too.
		if(IsAdsRemoved())
			return Vector2.zero; 
		
		return WJUtils.GetAdsRealSize('5');
	}
	
	public static Vector2 GetAdsRealSizeNgui()
	{
		Vector2 size = WJUtils.Pixel2Ngui(GetAdsRealSize());
		return size;
	}
	
	public static bool IsAdsRemoved ()
	{
		return WJUtils.IsAdsRemoved();
	}

	public static bool IsAdsReallyVisible()
	{
		return WJUtils.IsAdsReallyVisible();
	}
	
	
	/// <summary>
	/// Sets the UI anchor offset.
	/// Every 2D-Game scene should had its prefab "AdsMask" as a child of "UIRoot".
	/// </summary>
	public static void SetUIAnchorOffsetByAds ( string[] anchorGoPaths)
	{
		// Moves the listed UI anchors away from the banner and sizes a mask behind it. Both
		// changes go only 40% of the way to their target per call, so repeated calls ease toward
		// it.
		bool adsVisible = IsAdsReallyVisible();
		// Needs an object named "UI Root"; its transform is the base for the "AdsMask" child and
		// for every path in anchorGoPaths.
		GameObject go = GameObject.Find("UI Root");
		Transform uiRootTransform = go.transform;
		
		GameObject goMask = null;
		Transform trans = uiRootTransform.Find("AdsMask");
		if(trans)
			goMask = trans.gameObject;
		
		float offsetY = 0f;
		if(adsVisible) {
			AdsPosition adPos = GetAdsLastPos();
			Vector2 size = GetAdsRealSizeNgui();
			if( ! goMask) {
				// The mask is built from the prefab only the first time a visible banner needs it,
				// and it is pushed back 400 units in z.
				goMask = NGUITools.AddChild(go, Resources.Load("UI/Base/Prefabs/AdsMask") as GameObject);
				goMask.transform.localPosition -= new Vector3(0, 0, 400);
				goMask.name = "AdsMask";
			}
			
			UIAnchor adsAnchor = goMask.GetComponent<UIAnchor>();
			UISprite maskSprite = goMask.GetComponent<UISprite>();
			// Height blends 60% of the current height with 40% of the banner's NGUI height: from
			// 100 with a banner of 200 it becomes 60 + 80 = 140, then 164, approaching 200. The
			// width stays 1536.
			maskSprite.SetDimensions(1536, (int)(maskSprite.height * 0.6f + 0.4f * size.y ));
			// The mask sits on the same side as the banner, pinned by its bottom or top edge.
			if(adPos == AdsPosition.Bottom) {
				adsAnchor.side = UIAnchor.Side.Bottom;
				maskSprite.pivot = UIWidget.Pivot.Bottom;
			}
			else {
				adsAnchor.side = UIAnchor.Side.Top;
				maskSprite.pivot = UIWidget.Pivot.Top;
			}
			goMask.SetActive(true);
			adsAnchor.enabled = true;
			
			// Offsets use the pixel size, not the NGUI size used for the mask: a 90-pixel banner
			// gives -90 at the top and +90 at the bottom.
			Vector2 adRealSize = GetAdsRealSize();
			offsetY = -adRealSize.y;
			if(adPos == AdsPosition.Bottom) 
				offsetY = -offsetY;
		}
		else {
			if(goMask) {
				UISprite maskSprite = goMask.GetComponent<UISprite>();
				UIAnchor adsAnchor = goMask.GetComponent<UIAnchor>();
				// With no banner the mask stays active, and its height shrinks by 40% per call
				// instead, e.g. 100, 60, 36.
				maskSprite.SetDimensions(1536, (int)(maskSprite.height * 0.6f ));
				adsAnchor.enabled = true;
			}
		}
		
		foreach(string path in anchorGoPaths) {
			
			// Paths not found under UI Root are skipped, so one list can serve scenes that lack
			// some anchors.
			if(uiRootTransform.Find(path) == null)
				continue;
			
			UIAnchor anchor = uiRootTransform.Find(path).GetComponent<UIAnchor>();
			
			// Each offset moves 40% toward offsetY: from 0 toward 90 it goes to 36, then 57.6, and
			// the anchor is re-enabled each time it changes.
			if(anchor.pixelOffset.y != offsetY)
			{
				anchor.pixelOffset.y = anchor.pixelOffset.y * 0.6f + 0.4f * offsetY;
				anchor.enabled = true;
			}
		}
	}
	
	#endregion


	#region Chart Boost

	public static void ShowChartBoost(bool forceCount = false, bool forceShow = false,
		WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
		// Counts the call, then decides whether to show an interstitial.
		ChartBoostAddCounter();
		ChartBoostCheckCounterAndShow(forceCount, forceShow, location);
	}
	
	/// <summary>
	/// Counts calls since the last interstitial and is reset to 0 each time one is shown.
	/// </summary>
	private static int s_chartBoostCount = 0;

	public static void ChartBoostAddCounter()
	{
		s_chartBoostCount++;
	}

	public static void ChartBoostCheckCounterAndShow(bool forceCount = false, bool forceShow = false, WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
		// forceShow overrides removed ads; forceCount does not.
		if(WJUtils.IsAdsRemoved() && ! forceShow)
			return;
		
		// On the third counted call the interstitial is shown through action 31 and the count is
		// reset. On calls 1 and 2 the reward video plays instead, if one is ready.
		if(s_chartBoostCount == 3 || forceCount || forceShow) {
			Debug.Log("show chart boost integration.");
			WJUtils.CallAction_Void (31, string.Empty);
			s_chartBoostCount = 0;
		}
		else if(WJUtils.IsGetFreeRewardVideoReady(true)) {
			WJUtils.PlayGetFreeRewardVideo("Play", true);
		}
	}
	
	#endregion
	
	public static string GetProductPriceByIapId(List<System.Object> productInfoList, string iapId)
	{
		// Each entry is cast to a string-keyed dictionary and read for "productID" and
		// "productPrice". An entry of another type makes the cast throw, and a missing key throws
		// as well. The first matching id wins, and no match gives "unknown".
		foreach(System.Object obj in productInfoList) {
			Dictionary<string, System.Object> dicProduct = (Dictionary<string, System.Object>) obj;
			if((string)dicProduct["productID"] == iapId)
				return (string)dicProduct["productPrice"];
		}
		return "unknown";
	}

	public static string GetProductDescription(List<System.Object> productInfoList, string iapId)
	{
		foreach(System.Object obj in productInfoList) {
			Dictionary<string, System.Object> dicProduct = (Dictionary<string, System.Object>) obj;
			if((string)dicProduct["productID"] == iapId) {
				// A matching product without a description yields an empty string, while no match
				// at all yields "unknown", so callers can tell the two apart.
				if(dicProduct.ContainsKey("productDescription"))
					return (string)dicProduct["productDescription"];
				return string.Empty;
			}
		}
		return "unknown";
	}

	public static string GetProductPriceByIapId(string iapId)
	{
		// Overloads that take only an id read the current list from WJUtils on every call.
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), iapId);
	}
	
	public static string GetProductDescription(string iapId)
	{
		return GetProductDescription(WJUtils.GetProductInfoList(), iapId);
	}

	#region Sound 3D

	public static void PlaySoundEffect3D (GameObject go, string soundKey, bool isloop, float minDis, float maxDis, float volume, float delay, int audioSourceIndex = 0)
	{
		AudioSource audioSource;
		AudioSource[] audios = go.GetComponents<AudioSource>();
		// Reuses the AudioSource at audioSourceIndex. When the object has too few sources, one new
		// source is added, and it lands at the next free index rather than at audioSourceIndex:
		// asking for index 2 on an object with none adds the source at index 0.
		if(audios.Length <= audioSourceIndex) {
			audioSource = go.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
		}
		else {
			audioSource = audios[audioSourceIndex];
		}
		
		SoundTemplate st;
		if ( ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return;
		}
		
		string[] eff = st.Name.Split(':');
		
		// The template name may list several clips separated by ':'; one is chosen through
		// WJUtils.RandomInt and loaded from Resources under "Audio/".
		audioSource.clip = Resources.Load<AudioClip>("Audio/" + eff[WJUtils.RandomInt(eff.Length)]);
		audioSource.loop = isloop;
		audioSource.volume = volume;
		// With linear rolloff the volume falls from minDis to silence at maxDis.
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.minDistance = minDis;
		audioSource.maxDistance = maxDis;
		audioSource.PlayDelayed(delay);
	}
	
	public static void PlaySoundEffect3D ( GameObject go, string soundKey, int audioSourceIndex = 0)
	{
		SoundTemplate st;
		if ( ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return;
		}
		
		// Uses fixed distances of 1 and 500 with the template's loop, volume and delay; the longer
		// overload looks the key up again.
		PlaySoundEffect3D(go, soundKey, st.IsLoop, 1f, 500f, st.Volume, st.Delay, audioSourceIndex);
	}
	
	public static void StopSoundEffect3D (GameObject go, int audioSourceIndex = -1)
	{
		AudioSource[] audios = go.GetComponents<AudioSource>();
		
		// -1 stops every source on the object; an index past the end is ignored.
		if(audioSourceIndex == -1) {
			foreach(AudioSource audio in audios) {
				audio.Stop();
			}
		}
		else {
			if(audioSourceIndex < audios.Length)
				audios[audioSourceIndex].Stop();
		}
	}
	#endregion
	
	#region Sound 2D
	
	/// <summary>
	/// Latest playing id per sound key. A new play of the same key overwrites it, so the key-based
	/// stop, pause, resume and lookup act only on the most recent instance.
	/// </summary>
	private static Dictionary<string, int> s_soundIds = new Dictionary<string, int>();
	
	public static int PlaySoundEffect(string soundKey)
	{
		SoundTemplate st;
		if ( ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		return PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, false, st);
	}
	
	public static void PlaySoundEffectOneShot(string soundKey)
	{
		SoundTemplate st;
		if ( ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return;
		}
		
		PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, true, st);
	}
	
	public static int PlaySoundEffect(string soundKey, float delay, bool isLoop = false, float volume = 1f, bool bOneShot = false, SoundTemplate st = null)
	{
		int soundId = -1;
		
		// Passing a template skips the lookup, which lets the two wrappers above avoid a second
		// search.
		if (st == null && ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		string[] eff = st.Name.Split(':');
		if(eff.Length == 0)
			return -1;
		// Random.Range with ints leaves out the upper bound, so every listed name can be picked.
		// An empty name, such as from a blank template, returns -1 without playing anything.
		string path = eff[Random.Range(0, eff.Length)];
		if(path == string.Empty)
			return -1;
		
		// One-shot plays return -1 and aren't recorded, so they can't be stopped by key or by id.
		if(bOneShot) {
			WJSound2D.PlayEffectOneShot("Audio/" + path, volume);
		}
		else {
			soundId = WJSound2D.PlayEffect("Audio/" + path, isLoop, volume, delay);
			// Only a valid id from WJSound2D is stored.
			if(soundId != -1) {
				if(s_soundIds.ContainsKey(soundKey))
					s_soundIds[soundKey] = soundId;
				else
					s_soundIds.Add(soundKey, soundId);
			}
		}
		return soundId;
	}
	
	/// <summary>
	/// Time of the last accepted play per key, in real seconds since startup, so the time scale
	/// doesn't affect it.
	/// </summary>
	protected static Dictionary<string, float> mSoundLastPlayTime = new Dictionary<string, float>();
	
	public static int PlaySoundEffectByInterval(string soundKey, float interval)
	{
		SoundTemplate st;
		if ( ! SoundTemplate.Dic().TryGetValue(soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		return PlaySoundEffectByInterval(soundKey, interval, st.Delay, st.IsLoop, st.Volume);
	}
	
	public static int PlaySoundEffectByInterval(string soundKey, float interval, float delay, bool isLoop, float volume)
	{
		// The first request for a key always plays. Later requests play only when more than
		// interval seconds have passed since the last accepted play, and only then does the
		// timestamp move. With interval 0.5 and a play at 10.0, a call at 10.4 returns -1 and a
		// call at 10.6 plays.
		if(mSoundLastPlayTime.ContainsKey(soundKey)) {
			if(mSoundLastPlayTime[soundKey] + interval < Time.realtimeSinceStartup) {
				mSoundLastPlayTime[soundKey] = Time.realtimeSinceStartup;
				return PlaySoundEffect(soundKey, delay, isLoop, volume);
			}
		} 
		else {
			mSoundLastPlayTime.Add(soundKey, Time.realtimeSinceStartup);
			return PlaySoundEffect(soundKey, delay, isLoop, volume);
		}
		
		return -1;
	}
	
	public static void StopSoundEffect(string soundKey)
	{
		// Unknown keys are ignored here and in the other key-based methods below; a stored id can
		// belong to a sound that has already finished.
		if(s_soundIds.ContainsKey(soundKey)) {
			StopSoundEffect(s_soundIds[soundKey]);
		}
	}
	
	public static void StopSoundEffect(int soundId)
	{
		WJSound2D.StopEffect(soundId);
	}
	
	public static WJSound2D.PlayingEffectInfo FindSound(string soundKey)
	{
		WJSound2D.PlayingEffectInfo result = null;
		if(s_soundIds.ContainsKey(soundKey)) {
			result = FindSound(s_soundIds[soundKey]);
		}
		return result;
	}
	
	public static WJSound2D.PlayingEffectInfo FindSound(int soundId)
	{
		return WJSound2D.FindEffect(soundId);
	}
	
	public static bool IsPlaySoundEffect(string soundKey)
	{
		bool bPlaying = false;
		if(s_soundIds.ContainsKey(soundKey)) {
			bPlaying = IsPlaySoundEffect(s_soundIds[soundKey]);
		}
		return bPlaying;
	}
	
	public static bool IsPlaySoundEffect(int soundId)
	{
		return WJSound2D.IsPlaying(soundId);
	}
	
	public static void PauseEffect(int soundId)
	{
		WJSound2D.PauseEffect(soundId);
	}
	
	public static void PauseEffect(string soundKey)
	{
		if(s_soundIds.ContainsKey(soundKey)) {
			PauseEffect(s_soundIds[soundKey]);
		}
	}
	
	public static void ResumeEffect(int soundId)
	{
		WJSound2D.ResumeEffect(soundId);
	}
	
	public static void ResumeEffect(string soundKey)
	{
		if(s_soundIds.ContainsKey(soundKey)) {
			ResumeEffect(s_soundIds[soundKey]);
		}
	}
	#endregion
}
