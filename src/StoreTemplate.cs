/*
 * Builds a fixed table of six store products on the first call to Dic, each with a key, a purchase
 * id and an icon name, and returns that same shared dictionary on every later call. Tem looks up a
 * single entry by a key made from its arguments, and calls Dic first, so no lookup depends on an
 * earlier setup call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fixed table of the store's products, keyed by product name (also the store tiles' names).
/// </summary>
public class StoreTemplate
{
	/// <summary>
	/// Shared by all callers and keyed by each entry's key field.
	/// </summary>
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
		// The table is filled once, so later calls skip this block and Add never sees a key a
		// second time.
		if (!msIsInit) {
			msIsInit = true;
			StoreTemplate temp = new StoreTemplate();
			temp.key = "GetAll";
			temp.IapId = "com.example.royalpuppy.getall";
			temp.Icon = "store_getall";
			msData.Add (temp.key, temp);
			temp = new StoreTemplate();
			temp.key = "Games";
			temp.IapId = "com.example.royalpuppy.games";
			temp.Icon = "store_games";
			msData.Add (temp.key, temp);
			temp = new StoreTemplate();
			temp.key = "Items";
			temp.IapId = "com.example.royalpuppy.items";
			temp.Icon = "store_items";
			msData.Add (temp.key, temp);
			temp = new StoreTemplate();
			temp.key = "Dresses";
			temp.IapId = "com.example.royalpuppy.dresses";
			temp.Icon = "store_dresses";
			msData.Add (temp.key, temp);
			temp = new StoreTemplate();
			temp.key = "Dogs";
			temp.IapId = "com.example.royalpuppy.dogs";
			temp.Icon = "store_dogs";
			msData.Add (temp.key, temp);
			temp = new StoreTemplate();
			temp.key = "NoAds";
			temp.IapId = "com.example.royalpuppy.noads";
			temp.Icon = "store_noads";
			msData.Add (temp.key, temp);
		}
		return msData;
	}

	/// <summary>
	/// Joins the keys with ':'; null on a miss.
	/// </summary>
	public static StoreTemplate Tem (params object[] keys)
	{
		Dic ();
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		// Tem("Games") looks up "Games". Tem("Games", 2) looks up "Games:2", which is not in the
		// table, so it returns null. A null argument throws at ToString.
		for (int i = 0; i < keys.Length; i++) {
			if (i > 0) {
				sb.Append (":");
			}
			sb.Append (keys [i].ToString ());
		}
		StoreTemplate temp;
		return msData.TryGetValue (sb.ToString (), out temp) ? temp : null;
	}
}
