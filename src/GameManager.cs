using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs: the selected dog; which games each dog has opened
/// (GameTemplate.IsOpened, then each completed game opens its OpenGame); completions per dog and
/// game for the achievements; the gifts taken; the cooldown of locked games; the dresses opened,
/// unlocked and new; the invitation popup and the photo cooldown. Tips on screen and the icons to
/// announce back in Main live only while the game runs.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	/// <summary>Dogs showing a game tip at the same time, at most.</summary>
	public int MaxTipsCount = 2;

	/// <summary>Dogs showing a game tip now.</summary>
	public int CurrentTipsCount = 0;

	/// <summary>Icons of newly got games and dresses, popped up on entering Main.</summary>
	public List<string> LastNeedShowIcons = new List<string>();

	public GameManager()
	{
		WJUtils.OnGetFreeRewardVideoClose += OnGetFreeRewardVideoClose;
	}

	#region keys
	static string Key(string what, params object[] parts)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder("[" + what + "]_");
		for (int i = 0; i < parts.Length; i++)
		{
			if (i > 0)
			{
				sb.Append("_");
			}
			sb.Append(parts[i].ToString());
		}
		return sb.ToString();
	}

	static bool GetFlag(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	static void SetFlag(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>Wall-clock seconds, for cooldowns that run while the game is closed.</summary>
	protected static long Now()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
	#endregion

	public int SelectedDogKey
	{
		get { return PlayerPrefs.GetInt("SelectedDogKey", 1001); }
		set { PlayerPrefs.SetInt("SelectedDogKey", value); PlayerPrefs.Save(); }
	}

	public bool HasNewDressUp
	{
		get { return GetFlag("HasNewDressUp"); }
		set { SetFlag("HasNewDressUp", value); }
	}

	#region games
	public PageNumber ToPage(string gameKey)
	{
		return (PageNumber)Enum.Parse(typeof(PageNumber), gameKey);
	}

	public bool IsGameOpened(int dogKey, string gameKey)
	{
		GameTemplate game = GameTemplate.Tem(gameKey);
		return game != null && (game.IsOpened || GetFlag(Key("GameOpened", dogKey, gameKey)));
	}

	public bool IsGameOpened(int dogKey, PageNumber page)
	{
		return IsGameOpened(dogKey, page.ToString());
	}

	/// <summary>The game was opened for the dog and its box icon has not shown the unlock yet.</summary>
	public bool IsLastOpenedGame(int dogKey, PageNumber page)
	{
		return GetFlag(Key("GameNew", dogKey, page));
	}

	public void RemoveLastOpenedGame(int dogKey, PageNumber page)
	{
		SetFlag(Key("GameNew", dogKey, page), false);
	}

	/// <summary>Entering a game starts its cooldown.</summary>
	public void EnterGame(int dogKey, PageNumber page)
	{
		PlayerPrefs.SetString(Key("GameTime", page), Now().ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Counts the completion toward the achievement (up to AchievementTimes), restarts the cooldown
	/// and opens the next game of the chain for this dog, to be announced back in Main.
	/// </summary>
	public void CompleteGame(int dogKey, PageNumber page)
	{
		GameTemplate game = GameTemplate.Tem(page.ToString());
		if (game == null)
		{
			return;
		}
		int times = QueryGameCompletedTimes(dogKey, game.key);
		if (times < game.AchievementTimes)
		{
			PlayerPrefs.SetInt(Key("GameCompleted", dogKey, game.key), times + 1);
		}
		EnterGame(dogKey, page);

		GameTemplate next = game.OpenGame == string.Empty ? null : GameTemplate.Tem(game.OpenGame);
		if (next != null && !IsGameOpened(dogKey, next.key))
		{
			SetFlag(Key("GameOpened", dogKey, next.key), true);
			SetFlag(Key("GameNew", dogKey, next.key), true);
			LastNeedShowIcons.Add(next.GameIcon);
		}
		PlayerPrefs.Save();
	}

	public int QueryGameCompletedTimes(int dogKey, string gameKey)
	{
		return PlayerPrefs.GetInt(Key("GameCompleted", dogKey, gameKey), 0);
	}

	/// <summary>Seconds left of the game's cooldown, counted from when it was last entered or completed.</summary>
	public long QueryGameCD(string gameKey, int cdTime)
	{
		string last = PlayerPrefs.GetString(Key("GameTime", gameKey), string.Empty);
		if (last.Length == 0)
		{
			return 0;
		}
		return Math.Max(0, cdTime - (Now() - long.Parse(last)));
	}

	/// <summary>A rewarded video for a game's lock (its GetFreeKey, "Game:" and the game's key) ends the game's cooldown.</summary>
	protected void OnGetFreeRewardVideoClose(string getFreeLockKey, int rewarded)
	{
		if (rewarded == 1 && getFreeLockKey.StartsWith("Game:"))
		{
			PlayerPrefs.SetString(Key("GameTime", getFreeLockKey.Substring("Game:".Length)), string.Empty);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// One of the games the dog may enter now, for its tip bubble: opened, and a locked one only
	/// when not cooling down or the games are bought.
	/// </summary>
	public PageNumber RandomGame(int dogKey)
	{
		List<PageNumber> opened = new List<PageNumber>();
		foreach (GameTemplate game in GameTemplate.Lis())
		{
			if (IsGameOpened(dogKey, game.key) && (!game.IsLocked || Common.IsGamesPurchased() || QueryGameCD(game.key, game.CDTime) <= 0))
			{
				opened.Add(ToPage(game.key));
			}
		}
		return opened.Count > 0 ? opened[UnityEngine.Random.Range(0, opened.Count)] : PageNumber.None;
	}
	#endregion

	#region achievements
	public bool IsAchievementEffectShowed(int dogKey, string gameKey)
	{
		return GetFlag(Key("AchievementShowed", dogKey, gameKey));
	}

	public void SetAchievementEffectShowed(int dogKey, string gameKey)
	{
		SetFlag(Key("AchievementShowed", dogKey, gameKey), true);
	}

	/// <summary>Every achievement game done as often as its AchievementTimes.</summary>
	public bool IsAchievementCompleted(int dogKey)
	{
		foreach (GameTemplate game in GameTemplate.Lis())
		{
			if (game.IsAchievement && QueryGameCompletedTimes(dogKey, game.key) < game.AchievementTimes)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsAchievementGiftTaken(int dogKey)
	{
		return GetFlag(Key("AchievementGift", dogKey));
	}

	public void TakeAchievementGift(int dogKey)
	{
		SetFlag(Key("AchievementGift", dogKey), true);
	}
	#endregion

	#region dresses
	public bool IsDressOpen(string dressKey)
	{
		DressUpTemplate dress = DressUpTemplate.Tem(dressKey);
		return dress != null && (dress.IsOpened || GetFlag(Key("DressOpen", dressKey)));
	}

	/// <summary>Opens and unlocks a dress (an achievement gift).</summary>
	public void OpenDress(string dressKey)
	{
		SetFlag(Key("DressOpen", dressKey), true);
		SetFlag(Key("DressUnlock", dressKey), true);
	}

	public bool IsUnlockDress(string dressKey)
	{
		return GetFlag(Key("DressUnlock", dressKey));
	}

	public bool IsNewDress(string dressKey)
	{
		return GetFlag(Key("DressNew", dressKey));
	}

	public void SetIsNewDress(string dressKey, bool isNew)
	{
		SetFlag(Key("DressNew", dressKey), isNew);
	}
	#endregion

	#region invitation and photo
	public bool IsNeedShowInvitationPopupBox()
	{
		return !GetFlag("InvitationShowed");
	}

	public void ShowInvitationPopupBox()
	{
		SetFlag("InvitationShowed", true);
	}

	/// <summary>Starts the photo cooldown of that many seconds from now; a negative value clears it.</summary>
	public void ResetTakePhotoCD(int value)
	{
		PlayerPrefs.SetString("TakePhotoTime", (value < 0 ? 0 : Now() + value).ToString());
		PlayerPrefs.Save();
	}

	public long QueryTakePhotoCD()
	{
		return Math.Max(0, long.Parse(PlayerPrefs.GetString("TakePhotoTime", "0")) - Now());
	}
	#endregion
}
