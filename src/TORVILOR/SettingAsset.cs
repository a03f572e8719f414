using UnityEngine;

namespace TORVILOR
{
	/// <summary>
	/// The game's settings asset. Language picks the dress table's texts (DressUpTemplate).
	/// </summary>
	public class SettingAsset : ScriptableObject
	{
		public SystemLanguage Language = SystemLanguage.English;
	}
}
