using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fixed table of the texts shown in the UI, keyed by number.
/// </summary>
public class StringsTemplate
{
	protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate> ();
	protected static bool msIsInit = false;

	// columns:
	// 	- key: "1001"	key标识
	// 	- text: ""	文字
	public string key;
	public string text;

	public static Dictionary<string, StringsTemplate> Dic ()
	{
		if (!msIsInit) {
			msIsInit = true;
			StringsTemplate temp = new StringsTemplate();
			temp.key = "1001";
			temp.text = "看视频免费领取小狗！";
			msData.Add (temp.key, temp);
			temp = new StringsTemplate();
			temp.key = "1002";
			temp.text = "看完视频就能把它带回家哦！";
			msData.Add (temp.key, temp);
		}
		return msData;
	}

	/// <summary>
	/// Joins the keys with ':'; null on a miss.
	/// </summary>
	public static StringsTemplate Tem (params object[] keys)
	{
		Dic ();
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		for (int i = 0; i < keys.Length; i++) {
			if (i > 0) {
				sb.Append (":");
			}
			sb.Append (keys [i].ToString ());
		}
		StringsTemplate temp;
		return msData.TryGetValue (sb.ToString (), out temp) ? temp : null;
	}
}
