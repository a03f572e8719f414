using UnityEngine;

/// <summary>
/// Saved key/value pairs (strings, ints and bools), kept in PlayerPrefs under their own keys with
/// their type in front of the value.
/// </summary>
public class UserData : Singleton<UserData>
{
	public object GetValue(string key, object defaultValue)
	{
		string saved = PlayerPrefs.GetString(key, null);
		if (saved == null || saved.Length < 2)
		{
			return defaultValue;
		}
		string value = saved.Substring(2);
		switch (saved[0])
		{
			case 'i': return int.Parse(value);
			case 'b': return value == "1";
			default: return value;
		}
	}

	public void SetValue(string key, object value)
	{
		string saved;
		if (value is int)
		{
			saved = "i:" + value;
		}
		else if (value is bool)
		{
			saved = "b:" + ((bool)value ? "1" : "0");
		}
		else
		{
			saved = "s:" + value;
		}
		PlayerPrefs.SetString(key, saved);
		PlayerPrefs.Save();
	}
}
