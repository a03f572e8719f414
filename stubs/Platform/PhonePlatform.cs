// Stand-in for the phone platform's services that the game's framework (WJUtils) calls: billing,
// ads, reward videos, share, e-mail, photo album, rating, URLs, leaderboard, gift codes, network
// state and screenshots. Every call prints one line "[platform] ...". Billing answers unpaid and
// reward videos are not ready: only a test's own call (SetPurchased, SetRewardVideos) changes
// that. A lock key stays unlocked from a rewarded video until a later one for it closes
// unrewarded, kept in the save folder. Purchases, restores and gift codes fail; the network is
// unavailable. A screenshot is a blank image file in the save folder; saving it to the album
// copies it into an album folder there.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PhonePlatform
{
	static readonly HashSet<string> sPurchased = new HashSet<string>();
	static bool sIapDisabled;
	static bool sVideoReady;
	static bool sVideoRewards;
	static bool sBannerShown;
	static string sLastScreenshot;

	/// <summary>Raised when a reward video closes: (lock key, 1 when rewarded else 0).</summary>
	public static event Action<string, int> RewardVideoClosed;

	static void Say(string what) { Debug.Log("[platform] " + what); }

	#region for tests only
	/// <summary>A test's own purchase: the product counts as bought from now on.</summary>
	public static void SetPurchased(string iapId, bool purchased)
	{
		if (purchased) sPurchased.Add(iapId); else sPurchased.Remove(iapId);
	}

	/// <summary>A test's own reward videos: ready to play, and rewarding when watched.</summary>
	public static void SetRewardVideos(bool ready, bool rewards)
	{
		sVideoReady = ready;
		sVideoRewards = rewards;
	}

	/// <summary>Back to a fresh phone: nothing bought, no videos, no banner.</summary>
	public static void Reset()
	{
		sPurchased.Clear();
		sIapDisabled = false;
		sVideoReady = false;
		sVideoRewards = false;
		sBannerShown = false;
		sLastScreenshot = null;
	}
	#endregion

	#region billing
	public static bool IsPurchased(string iapId)
	{
		return !sIapDisabled && iapId != null && sPurchased.Contains(iapId);
	}

	public static void Purchase(int tag, string iapId, Action<int, string> callback)
	{
		Say("purchase " + iapId + ": failed");
		if (callback != null) callback(tag, "F");
	}

	public static void Restore(int tag, Action<int, string> callback)
	{
		Say("restore: failed");
		if (callback != null) callback(tag, "F");
	}

	public static void SetIapDisabled(bool disabled)
	{
		sIapDisabled = disabled;
		Say("iap disabled " + disabled);
	}

	public static void RecordPurchase(string iapId, bool purchased)
	{
		Say("record purchase " + iapId + " " + purchased);
		SetPurchased(iapId, purchased);
	}

	/// <summary>The store's products: none can be had here.</summary>
	public static List<object> ProductInfoList() { return new List<object>(); }

	public static void OpenGiftCode() { Say("gift code: not redeemed"); }
	#endregion

	#region ads
	public static void ShowBanner(string adsId, char adsType, int x, int y)
	{
		sBannerShown = true;
		Say("banner " + adsId + " type " + adsType + " at " + x + "," + y);
	}

	public static void HideBanner()
	{
		sBannerShown = false;
		Say("banner hidden");
	}

	public static bool IsBannerShown { get { return sBannerShown; } }

	/// <summary>A banner needs the network, so none is ever really on screen here.</summary>
	public static bool IsBannerOnScreen { get { return sBannerShown && IsNetworkAvailable; } }

	public static Vector2 BannerSize(char adsType) { return IsBannerOnScreen ? new Vector2(Screen.width, 90f) : Vector2.zero; }

	public static void Interstitial(string where) { Say("interstitial " + where); }

	public static void NativeAction(int actionId, string param) { Say("action " + actionId + " " + param); }
	#endregion

	#region reward videos
	public static bool IsRewardVideoReady { get { return sVideoReady; } }

	static string VideoFile { get { return Path.Combine(Application.persistentDataPath, "RewardVideos.txt"); } }

	/// <summary>The lock keys whose last reward video paid out.</summary>
	static List<string> VideoUnlocked()
	{
		return File.Exists(VideoFile) ? new List<string>(File.ReadAllLines(VideoFile)) : new List<string>();
	}

	/// <summary>Plays a reward video for the lock key; it closes at once, rewarded only if a test said so.</summary>
	public static void PlayRewardVideo(string lockKey)
	{
		bool rewarded = sVideoReady && sVideoRewards;
		List<string> unlocked = VideoUnlocked();
		unlocked.Remove(lockKey);
		if (rewarded) unlocked.Add(lockKey);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(VideoFile, unlocked);
		Say("reward video " + lockKey + (rewarded ? ": rewarded" : ": not rewarded"));
		if (RewardVideoClosed != null) RewardVideoClosed(lockKey, rewarded ? 1 : 0);
	}

	public static bool IsVideoUnlocked(string lockKey) { return VideoUnlocked().Contains(lockKey); }
	#endregion

	#region share, mail, rating, links
	public static void SharePhoto(string path, string text, string appId) { Say("share photo " + path + " \"" + text + "\" " + appId); }
	public static void SendEMail(string packed) { Say("e-mail " + packed.Replace("\n", " ")); }
	public static void PromptForRating(string title, string message, string url, bool again) { Say("rate " + url + " \"" + message + "\""); }
	public static void OpenURL(string url) { Say("open " + url); }
	public static void MoreGames(string appId, string url) { Say("more games " + appId + " " + url); }
	public static void Leaderboard() { Say("leaderboard"); }
	public static bool IsMoreGameEnabled { get { return true; } }
	public static bool IsNetworkAvailable { get { return false; } }
	public static string AppVersionName { get { return "1.0"; } }
	#endregion

	#region screenshots
	/// <summary>A blank 1x1 white bitmap (BMP file layout: file header, info header, one padded pixel row).</summary>
	static byte[] BlankBitmap()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write((byte)'B'); w.Write((byte)'M'); w.Write(58); w.Write(0); w.Write(54);
		w.Write(40); w.Write(1); w.Write(1); w.Write((short)1); w.Write((short)24); w.Write(0); w.Write(4);
		w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
		w.Write(new byte[] { 255, 255, 255, 0 });
		return ms.ToArray();
	}

	/// <summary>Captures the screen: a blank image in the save folder.</summary>
	public static string TakeScreenshot()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		sLastScreenshot = Path.Combine(Application.persistentDataPath, "screenshot.bmp");
		File.WriteAllBytes(sLastScreenshot, BlankBitmap());
		Say("screenshot " + sLastScreenshot);
		return sLastScreenshot;
	}

	public static string LastScreenshot { get { return sLastScreenshot; } }

	/// <summary>Copies the last screenshot into the album folder; returns the copy's path.</summary>
	public static string SaveToAlbum(string folder)
	{
		if (sLastScreenshot == null || !File.Exists(sLastScreenshot)) { Say("album " + folder + ": no picture"); return null; }
		string dir = Path.Combine(Application.persistentDataPath, "album", folder);
		Directory.CreateDirectory(dir);
		string dest = Path.Combine(dir, "photo_" + Directory.GetFiles(dir).Length + ".bmp");
		File.Copy(sLastScreenshot, dest);
		Say("album " + dest);
		return dest;
	}
	#endregion
}
