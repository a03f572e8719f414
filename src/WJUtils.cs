/*
 * Static helpers that mostly pass calls on to PhonePlatform unchanged. The scene-graph part
 * searches descendants recursively, puts objects under a parent with a chosen local transform, and
 * loads and copies prefabs from Resources. The NGUI part converts between pixels and NGUI units
 * using the UI Root's pixel size adjustment. Hue2RGB builds a colour from a hue. IsAdsRemoved
 * links billing to the store entries named NoAds and GetAll. The only state the class keeps is the
 * reward-video hook flag and its close event, which connect PhonePlatform's close event to this
 * class once, on the first video played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The framework's utility hub: scene-graph lookups, prefabs, NGUI units and the phone platform's
/// services (billing, ads, reward videos, sharing), which it hands on to the platform.
/// </summary>
public static class WJUtils
{
	public enum ChartboostLocation
	{
		LevelComplete,
	}

	#region scene graph
	/// <summary>
	/// Depth-first search of every descendant of parent for the first object of that name; null when
	/// there is none (a blank placeholder answers with a blank child of that name).
	/// </summary>
	public static GameObject FindGameObjectByNameInAllChildren(this GameObject parent, string name)
	{
		// A null parent gives null before any transform is touched.
		if (parent == null)
		{
			return null;
		}
		// The recursive search wins over every other lookup. Example: if the first child A holds a
		// grandchild named X, and a later direct child is also named X, A's grandchild is
		// returned.
		GameObject found = FindInChildren(parent.transform, name);
		if (found != null)
		{
			return found;
		}
		Transform t = parent.transform.FindChild(name);
		return t != null ? t.gameObject : null;
	}

	static GameObject FindInChildren(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			// The name comparison is exact and case-sensitive. A child is tested before its own
			// subtree, and its subtree is searched before its next sibling.
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = FindInChildren(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static GameObject FindGameObjectByName(GameObject parent, string name)
	{
		return FindGameObjectByNameInAllChildren(parent, name);
	}

	/// <summary>
	/// Gives null both when no object has the name and when the found object lacks a T.
	/// </summary>
	public static T FindComponent<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = FindGameObjectByNameInAllChildren(parent, name);
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>
	/// Puts child under parent with an identity local transform; setLayer also gives the child's
	/// whole hierarchy the parent's layer.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child, bool setLayer)
	{
		// Setting transform.parent keeps the world pose, so the three lines that follow must come
		// after it to reset the child to an identity pose relative to the parent.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		if (setLayer)
		{
			// The layer reaches every descendant, not only the child itself.
			SetLayer(child, parent.layer);
		}
	}

	public static void AddChild(GameObject parent, GameObject child)
	{
		AddChild(parent, child, false);
	}

	static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		// Enumerating a Transform yields only its direct children, so the recursion is what
		// carries the layer down every level.
		foreach (Transform t in go.transform)
		{
			SetLayer(t.gameObject, layer);
		}
	}

	/// <summary>
	/// Copies the Resources prefab at path; under a parent it keeps the prefab's local transform
	/// (keepLocal) or its world pose.
	/// </summary>
	public static GameObject InstantiatePrefab(string path, GameObject parent, bool keepLocal)
	{
		// The "as" cast also gives null when the asset at path exists but is not a GameObject, so
		// that case is logged the same way.
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("InstantiatePrefab: no prefab " + path);
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (parent != null)
		{
			// Parenting through transform.parent keeps the copy's world pose, which it takes from
			// the prefab. keepLocal then overwrites that pose with the prefab's own local values,
			// so the copy sits relative to parent as the prefab sat at the root.
			go.transform.parent = parent.transform;
			if (keepLocal)
			{
				go.transform.localPosition = prefab.transform.localPosition;
				go.transform.localRotation = prefab.transform.localRotation;
				go.transform.localScale = prefab.transform.localScale;
			}
		}
		return go;
	}

	/// <summary>
	/// Without a keepLocal argument the copy keeps the prefab's local transform.
	/// </summary>
	public static GameObject InstantiatePrefab(string path, GameObject parent)
	{
		return InstantiatePrefab(path, parent, true);
	}

	public static GameObject InstantiatePrefab(string path)
	{
		return InstantiatePrefab(path, null, true);
	}
	#endregion

	#region NGUI units
	static float PixelSizeAdjustment()
	{
		// The UI Root is searched by name on every call. When it is missing, or has no UIRoot, the
		// factor is 1 and pixels equal NGUI units.
		GameObject root = GameObject.Find("UI Root");
		UIRoot uiRoot = root != null ? root.GetComponent<UIRoot>() : null;
		return uiRoot != null ? uiRoot.pixelSizeAdjustment : 1f;
	}

	public static float Pixel2Ngui(float pixel)
	{
		// Example: with an adjustment of 2, 100 pixels become 200 NGUI units, and Ngui2Pixel turns
		// 200 back into 100.
		return pixel * PixelSizeAdjustment();
	}

	public static Vector2 Pixel2Ngui(Vector2 pixel)
	{
		return pixel * PixelSizeAdjustment();
	}

	public static float Ngui2Pixel(float ngui)
	{
		return ngui / PixelSizeAdjustment();
	}
	#endregion

	#region maths
	public static int RandomInt(int max)
	{
		// Unity's integer Range excludes its upper bound, so the result lies from 0 to max minus
		// 1.
		return UnityEngine.Random.Range(0, max);
	}

	/// <summary>
	/// Full-saturation colour of a hue (degrees) at brightness v; a negative hue means no tint
	/// (white at that brightness).
	/// </summary>
	public static Color Hue2RGB(int hue, float v)
	{
		if (hue < 0)
		{
			return new Color(v, v, v, 1f);
		}
		// h lies from 0 up to, but not including, 6, and each whole step is a 60 degree sector.
		// Example: hue 90 with v 1 gives h 1.5, sector 1, f 0.5 and q 0.5, which is the colour
		// (0.5, 1, 0). Hue 360 wraps to red.
		float h = (hue % 360) / 60f;
		int sector = (int)h;
		float f = h - sector;
		float q = v * (1f - f);
		float t = v * f;
		switch (sector)
		{
			case 0: return new Color(v, t, 0f, 1f);
			case 1: return new Color(q, v, 0f, 1f);
			case 2: return new Color(0f, v, t, 1f);
			case 3: return new Color(0f, q, v, 1f);
			case 4: return new Color(t, 0f, v, 1f);
			// Sector 5, from 300 to 359 degrees, falls here.
			default: return new Color(v, 0f, q, 1f);
		}
	}
	#endregion

	#region billing
	/// <summary>True when iapId, or the bundle bundleIapId (may be null), is owned.</summary>
	public static bool IsInAppPurchased(string iapId, string bundleIapId)
	{
		// The bundle is only asked for when iapId itself is not owned.
		return PhonePlatform.IsPurchased(iapId) || (bundleIapId != null && PhonePlatform.IsPurchased(bundleIapId));
	}

	public static void SetInAppPurchased(string iapId, bool purchased)
	{
		PhonePlatform.RecordPurchase(iapId, purchased);
	}

	public static void InAppPurchase(int tag, string iapId, Action<int, string> callback)
	{
		PhonePlatform.Purchase(tag, iapId, callback);
	}

	public static void InAppRestore(int tag, Action<int, string> callback)
	{
		PhonePlatform.Restore(tag, callback);
	}

	public static void SetIapDisabled(bool disabled)
	{
		PhonePlatform.SetIapDisabled(disabled);
	}

	/// <summary>Products as dictionaries with productID, productPrice and productDescription.</summary>
	public static List<object> GetProductInfoList()
	{
		return PhonePlatform.ProductInfoList();
	}

	public static Action OnHuaWeiGiftCodeSuccessed;

	public static void OpenHuaWeiGiftCode()
	{
		PhonePlatform.OpenGiftCode();
	}
	#endregion

	#region ads
	public static void ShowAds(string adsId, char adsType, int x, int y)
	{
		PhonePlatform.ShowBanner(adsId, adsType, x, y);
	}

	public static void HideAds()
	{
		PhonePlatform.HideBanner();
	}

	public static bool IsAdsVisible()
	{
		return PhonePlatform.IsBannerShown;
	}

	public static bool IsAdsReallyVisible()
	{
		return PhonePlatform.IsBannerOnScreen;
	}

	public static Vector2 GetAdsRealSize(char adsType)
	{
		return PhonePlatform.BannerSize(adsType);
	}

	public static bool IsAdsRemoved()
	{
		// Ads count as removed when either the NoAds product or the GetAll bundle is owned.
		return IsInAppPurchased(StoreTemplate.Tem("NoAds").IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	public static void ShowChartboostOnPlayButton(bool show)
	{
		// Passing false does nothing; it does not hide anything.
		if (show)
		{
			PhonePlatform.Interstitial("play button");
		}
	}

	public static void CallAction_Void(int actionId, string param)
	{
		PhonePlatform.NativeAction(actionId, param);
	}
	#endregion

	#region reward videos
	/// <summary>Raised when a reward video closes: (lock key, 1 when rewarded else 0).</summary>
	public static event Action<string, int> OnGetFreeRewardVideoClose;

	/// <summary>
	/// Guards against hooking PhonePlatform's close event more than once. Without it, each play
	/// would add another handler, and a single close would raise OnGetFreeRewardVideoClose several
	/// times.
	/// </summary>
	static bool msVideoHooked = false;

	public static bool IsGetFreeRewardVideoReady(bool forGetFree)
	{
		return PhonePlatform.IsRewardVideoReady;
	}

	public static void PlayGetFreeRewardVideo(string getFreeLockKey, bool forGetFree)
	{
		if (!msVideoHooked)
		{
			msVideoHooked = true;
			// The handler is added on the first play, so a close that arrives before any video has
			// been played through here is not passed on.
			PhonePlatform.RewardVideoClosed += delegate(string key, int rewarded)
			{
				// With no subscribers the close is dropped.
				if (OnGetFreeRewardVideoClose != null)
				{
					OnGetFreeRewardVideoClose(key, rewarded);
				}
			};
		}
		PhonePlatform.PlayRewardVideo(getFreeLockKey);
	}

	public static bool IsGetFreeUnlocked(string getFreeLockKey)
	{
		return PhonePlatform.IsVideoUnlocked(getFreeLockKey);
	}
	#endregion

	#region share, mail, links
	public static string SaveLastScreenshot(bool toAlbum)
	{
		// When toAlbum is true, the shot is saved to the album folder from Common and the
		// platform's answer is returned. Otherwise the platform's LastScreenshot value is returned
		// and nothing is saved.
		return toAlbum ? PhonePlatform.SaveToAlbum(Common.SAVETO_ALBUM_FOLDER) : PhonePlatform.LastScreenshot;
	}

	public static void SaveLastScreenshotToSystemAlbum(string folder)
	{
		PhonePlatform.SaveToAlbum(folder);
	}

	public static void TakeScreenshot()
	{
		PhonePlatform.TakeScreenshot();
	}

	public static void SharePhoto(string path, string text, string appId)
	{
		PhonePlatform.SharePhoto(path, text, appId);
	}

	/// <summary>Mail from one '|'-packed string: to|subject|body|attachment.</summary>
	public static void SendEMail(string packed)
	{
		PhonePlatform.SendEMail(packed);
	}

	public static void PromptForRating(string title, string message, string url, bool rateAgainOnNewVersion)
	{
		PhonePlatform.PromptForRating(title, message, url, rateAgainOnNewVersion);
	}

	public static void OpenURL(string url)
	{
		PhonePlatform.OpenURL(url);
	}

	public static void ShowMoreGameDialog(string appId, string url)
	{
		PhonePlatform.MoreGames(appId, url);
	}

	public static bool IsMoreGameEnabled()
	{
		return PhonePlatform.IsMoreGameEnabled;
	}

	public static void GameCenterShowLeaderBoard()
	{
		PhonePlatform.Leaderboard();
	}

	public static bool IsNetworkAvailable()
	{
		return PhonePlatform.IsNetworkAvailable;
	}

	public static string GetThisAppVerName()
	{
		return PhonePlatform.AppVersionName;
	}
	#endregion
}
