using UnityEngine;

/// <summary>
/// The framework's utility hub: scene-graph lookups, prefabs, NGUI units and the platform's
/// services.
/// </summary>
public static class WJUtils
{
	#region scene graph
	/// <summary>
	/// Depth-first search of every descendant of parent for the first object of that name; null when
	/// there is none (a blank placeholder answers with a blank child of that name).
	/// </summary>
	public static GameObject FindGameObjectByNameInAllChildren(this GameObject parent, string name)
	{
		if (parent == null)
			return null;
		GameObject found = FindInChildren(parent.transform, name);
		if (found != null)
			return found;
		Transform t = parent.transform.FindChild(name);
		return t != null ? t.gameObject : null;
	}

	static GameObject FindInChildren(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child.gameObject;
			GameObject found = FindInChildren(child, name);
			if (found != null)
				return found;
		}
		return null;
	}
	#endregion
}
