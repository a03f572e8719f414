using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fixed table of the store's products, keyed by product name (also the store tiles' names).
/// </summary>
public class StoreTemplate
{
	protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate> ();
	protected static bool msIsInit = false;

	// columns:
	// 	- key: "GetAll"	key标识
	// 	- IapId: "com.example.royalpuppy.getall"	商品ID
	// 	- Icon: "store_getall"	商店图标
	public string key;
	public string IapId;
	public string Icon;

	public static Dictionary<string, StoreTemplate> Dic ()
	{
		if (!msIsInit) {
			msIsInit = true;
			string[] keys = { "GetAll", "Games", "Items", "Dresses", "Dogs", "NoAds" };
			foreach (string key in keys) {
				StoreTemplate temp = new StoreTemplate();
				temp.key = key;
				temp.IapId = "com.example.royalpuppy." + key.ToLower();
				temp.Icon = "store_" + key.ToLower();
				msData.Add (temp.key, temp);
			}
		}
		return msData;
	}

	/// <summary>
	/// Joins the keys with ':'; null on a miss.
	/// </summary>
	public static StoreTemplate Tem (params object[] keys)
	{
		Dic ();
		StoreTemplate temp;
		return msData.TryGetValue (string.Join (":", System.Array.ConvertAll (keys, k => k.ToString ())), out temp) ? temp : null;
	}
}
