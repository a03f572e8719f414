// Replacement of NGUI 3.x helpers: NGUITools (children, sprites, parent lookups), SpringPanel
// (springs a panel to a position), UIScrollView and UIDragScrollView.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab under parent, with an identity local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (prefab != null) go.name = prefab.name;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static GameObject AddChild(GameObject parent) { return AddChild(parent, null); }

	/// <summary>A new sprite child drawn above the other widgets under go.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
		GameObject child = AddChild(go);
		child.name = "Sprite";
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.depth = depth;
		return sprite;
	}

	/// <summary>True for an NGUI object: it or a parent has a widget, panel or UI root, or sits under "UI Root".</summary>
	public static bool IsUIObject(GameObject go)
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			if (t.name == "UI Root" || t.GetComponents<UIRect>().Length > 0 || t.GetComponents<UIRoot>().Length > 0) return true;
		return false;
	}

	/// <summary>The first T on go or its parents; never makes one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	public static void MarkParentAsChanged(GameObject go) { }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponents<SpringPanel>().Length > 0 ? go.GetComponents<SpringPanel>()[0] : go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Pow(0.5f, strength * Time.deltaTime * 2f));
		if ((p - target).sqrMagnitude < 0.01f) { p = target; enabled = false; }
		transform.localPosition = p;
	}
}

/// <summary>A scrolled view; Press(false) lets go of a drag of it.</summary>
public class UIScrollView : MonoBehaviour
{
	public void Press(bool pressed) { }
}

/// <summary>Lets a drag on its object scroll the view it sits in (no scrolling here: nothing is drawn).</summary>
public class UIDragScrollView : MonoBehaviour
{
}
