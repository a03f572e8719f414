/*
 * Builds a fixed table of game entries once and offers lookups over it. Dic fills the shared
 * static dictionary on its first call and returns it on every call, and both Lis and Tem call Dic
 * first, so any of the three can be the first access. Tem joins its keys with ":" and looks for an
 * exact key match, while Lis returns every entry whose key begins with the joined keys. The
 * entries link through OpenGame: P002 names P001, which names P003, and so on up to P007, whose
 * OpenGame is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTemplate
{
	/// <summary>
	/// Shared by every caller. Dictionary.Add throws on a duplicate key, so each key added in Dic
	/// must be unique.
	/// </summary>
	protected static Dictionary<string, GameTemplate> msData = new Dictionary<string, GameTemplate> ();
	protected static bool msIsInit = false;
	
	/// <summary>
	/// Prefix match on whole ":"-separated parts, because both the search text and each key get a
	/// trailing ":". Lis("P00") builds "P00:", which no "P001:" starts with, so it returns an empty
	/// list; Lis("P001") builds "P001:" and returns one entry.
	/// </summary>
	public static List<GameTemplate> Lis (params object[] keys)
	{
		Dic ();
		// With no keys the search text stays empty, and every entry then matches.
		string searchKey = string.Empty;
		foreach (object key in keys) {
			// A null element in keys throws here.
			searchKey += key.ToString () + ":";
		}

		List<GameTemplate> res = new List<GameTemplate> ();
		// Results come in the dictionary's enumeration order.
		foreach (KeyValuePair<string,GameTemplate> pair in msData) {
			if ((pair.Key.ToString () + ":").StartsWith (searchKey)) {
				res.Add (pair.Value);
			}
		}
		return res;
	}
	
	public static Dictionary<string, GameTemplate> Dic ()
	{
		
		if (!msIsInit) {
			// The flag is set before filling, so later calls skip the fill and return the same
			// dictionary.
			msIsInit = true;
			GameTemplate temp = null;
        		temp = new GameTemplate();
        		temp.key = "P002";
        		temp.GameIcon = "main_game02";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game02_s";
        		temp.OpenGame = "P001";
        		temp.IsOpened = true;
        		temp.CDTime = 0;
        		temp.IsLocked = false;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 2;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P001";
        		temp.GameIcon = "main_game01";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game01_s";
        		temp.OpenGame = "P003";
        		temp.IsOpened = false;
        		temp.CDTime = 0;
        		temp.IsLocked = false;
        		temp.IsAchievement = false;
        		temp.AchievementTimes = 3;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P003";
        		temp.GameIcon = "main_game03";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game03_s";
        		temp.OpenGame = "P004";
        		temp.IsOpened = false;
        		temp.CDTime = 0;
        		temp.IsLocked = false;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 2;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P004";
        		temp.GameIcon = "main_game04";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game04_s";
        		temp.OpenGame = "P005";
        		temp.IsOpened = false;
        		temp.CDTime = 0;
        		temp.IsLocked = false;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 3;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P005";
        		temp.GameIcon = "main_game05";
        		temp.StoryScene = "P005_Story";
        		temp.GameIcon_unopen = "main_game05_s";
        		temp.OpenGame = "P006";
        		temp.IsOpened = false;
        		temp.CDTime = 7200;
        		temp.IsLocked = true;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 3;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P006";
        		temp.GameIcon = "main_game06";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game06_s";
        		temp.OpenGame = "P007";
        		temp.IsOpened = false;
        		temp.CDTime = 10800;
        		temp.IsLocked = true;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 4;
        		msData.Add (temp.key, temp);
        		temp = new GameTemplate();
        		temp.key = "P007";
        		temp.GameIcon = "main_game07";
        		temp.StoryScene = "";
        		temp.GameIcon_unopen = "main_game07_s";
        		// Empty OpenGame ends the chain of entries.
        		temp.OpenGame = "";
        		temp.IsOpened = false;
        		temp.CDTime = 14400;
        		temp.IsLocked = true;
        		temp.IsAchievement = true;
        		temp.AchievementTimes = 4;
        		msData.Add (temp.key, temp);
		}
		return msData;

	}

	// columns:
	// 	- key: \"P002\"	key标识
	// 	- GameIcon: \"main_game02\"	游戏选择图标
	// 	- StoryScene: \"\"	故事场景
	// 	- GameIcon_unopen: \"main_game02_s\"	未开放图标
	// 	- OpenGame: \"P001\"	开启下一个游戏
	// 	- IsOpened: \"true\"	游戏是否已开启
	// 	- CDTime: \"0\"	游戏解锁CD时间
	// 	- IsLocked: \"false\"	游戏是否加锁
	// 	- IsAchievement: \"true\"	游戏是否成就系统
	// 	- AchievementTimes: \"2\"	可达成成就次数
	public string key;
	public string GameIcon;
	public string StoryScene;
	public string GameIcon_unopen;
	public string OpenGame;
	public bool IsOpened;
	public int CDTime;
	public bool IsLocked;
	public bool IsAchievement;
	public int AchievementTimes;


	/// <summary>
	/// Joins the keys with ":" (Tem("P00", 1) looks up "P00:1") and returns the matching entry or
	/// null when none exists. Calling it with no keys throws at keys[0].
	/// </summary>
	public static GameTemplate Tem (params object[] keys)
	{
		Dic();

		System.Text.StringBuilder sb = new System.Text.StringBuilder (keys [0].ToString ());
		if (keys.Length > 1) {
			for (int i=1; i<keys.Length; i++) {
				sb.Append (":").Append (keys [i].ToString ());
			}
		}
		GameTemplate temp;
		if (msData.TryGetValue (sb.ToString (), out temp)) {
			return temp;
		} else {
			return null;
		}
	}
}
