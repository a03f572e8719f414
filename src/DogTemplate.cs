/*
 * Holds a fixed table of four dog records, built lazily into a static dictionary keyed by string,
 * and offers lookup by exact key or by key prefix. Dic fills the table on its first call, and both
 * Lis and Tem call it first, so callers need no setup step. Keys passed to Lis and Tem are joined
 * with colons before matching.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogTemplate
{

	/// <summary>
	/// Filled once by Dic. The records handed out by Dic, Lis and Tem are these same instances, so
	/// an edit to one is seen by every later caller.
	/// </summary>
	protected static Dictionary<string, DogTemplate> msData = new Dictionary<string, DogTemplate>();
	/// <summary>
	/// Set at the start of filling, so the table is built only on the first Dic call.
	/// </summary>
	protected static bool msIsInit = false;
	
	public string key;
	public string PrefabName;
	public string Icon;
	public string AchievementIcon;
	public bool IsLock;
	public int GetfreeTimes;
	public int AvoidancePriority;
	public string AchievementGifts;
	public string AchievementGiftBox;
	
	public static List<DogTemplate> Lis(params object[] keys)
	{
		DogTemplate.Dic();
		string key = string.Empty;
		// Builds a prefix such as "1001:" from ("1001"). With no keys the prefix stays empty, and
		// every record matches.
		foreach (var item in keys) 
		{
			key = key + item.ToString() + ":";
		}
		List<DogTemplate> resultList = new List<DogTemplate>();
		foreach (var item in msData) 
		{
			// Appending ":" to the stored key keeps partial keys from matching. For example,
			// Lis("100") builds "100:", and "1001:" does not start with it. Results follow
			// dictionary enumeration order.
			if((item.Key.ToString()+":").StartsWith(key))
				resultList.Add(item.Value);
		}
		return resultList;
	}
	
	public static Dictionary<string, DogTemplate> Dic()
	{
		if(!msIsInit)
		{
			msIsInit = true;
			DogTemplate data;
			
			data = new DogTemplate();
			data.key="1001";
			data.PrefabName="CH_04";
			data.Icon="Icon_dog_04";
			data.AchievementIcon="Icon_dogA_04";
			data.IsLock=false;
			data.GetfreeTimes=0;
			data.AvoidancePriority=50;
			data.AchievementGifts="Collar:1009,Cloth:1009,Glass:1009,Hat:1009";
			data.AchievementGiftBox="PR_GiftBox_01";
			// Dictionary.Add throws ArgumentException on a duplicate key, so each record needs a
			// distinct key.
			msData.Add(data.key,data);
			
			data = new DogTemplate();
			data.key="1002";
			data.PrefabName="CH_02";
			data.Icon="Icon_dog_02";
			data.AchievementIcon="Icon_dogA_02";
			data.IsLock=true;
			data.GetfreeTimes=25;
			data.AvoidancePriority=52;
			data.AchievementGifts="Collar:1010,Cloth:1010,Glass:1010,Hat:1010";
			data.AchievementGiftBox="PR_GiftBox_02";
			msData.Add(data.key,data);
			
			data = new DogTemplate();
			data.key="1003";
			data.PrefabName="CH_03";
			data.Icon="Icon_dog_03";
			data.AchievementIcon="Icon_dogA_03";
			data.IsLock=true;
			data.GetfreeTimes=30;
			data.AvoidancePriority=51;
			data.AchievementGifts="Collar:1011,Cloth:1011,Glass:1011,Hat:1011";
			data.AchievementGiftBox="PR_GiftBox_03";
			msData.Add(data.key,data);
			
			data = new DogTemplate();
			data.key="1004";
			data.PrefabName="CH_01";
			data.Icon="Icon_dog_01";
			data.AchievementIcon="Icon_dogA_01";
			data.IsLock=true;
			data.GetfreeTimes=35;
			data.AvoidancePriority=53;
			data.AchievementGifts="Collar:1012,Cloth:1012,Glass:1012,Hat:1012";
			data.AchievementGiftBox="PR_GiftBox_04";
			msData.Add(data.key,data);
			
		}
		return msData;
	}
	
	public static DogTemplate Tem(params object[] keys)
	{
		DogTemplate.Dic();
		// At least one key is required, because keys[0] is read unconditionally. Parts are joined
		// with colons, so (1, 2) becomes "1:2".
		System.Text.StringBuilder strKeys = new System.Text.StringBuilder(keys[0].ToString());
		if (keys.Length > 1) {
			for (int i = 1; i < keys.Length; i++) {
				strKeys.Append (":").Append (keys [i].ToString ());
			}
		}
		
		DogTemplate result;
		// Returns null rather than throwing when no record has the joined key.
		if (msData.TryGetValue (strKeys.ToString (), out result)) {
			return result;
		} else {
			return null;
		}
	}
	
}
