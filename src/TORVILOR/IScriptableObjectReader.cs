using UnityEngine;

namespace TORVILOR
{
	/// <summary>
	/// Static access to one settings asset, loaded from Resources under the asset type's name on
	/// first use and kept for the rest of the run.
	/// </summary>
	public class IScriptableObjectReader<TReader, TAsset>
		where TAsset : UnityEngine.ScriptableObject
	{
		protected static TAsset msAsset;

		public static TAsset ScriptableObject
		{
			get
			{
				if (msAsset == null)
				{
					msAsset = Resources.Load<TAsset>(typeof(TAsset).Name);
				}
				return msAsset;
			}
		}
	}
}
