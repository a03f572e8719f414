// Replacement of NGUI's UICamera: the UI camera and the touch events NGUI sends to an object
// (OnPress, OnDrag, OnClick, OnDoubleClick) with currentTouch set while each is sent. The real
// UICamera finds the object under the finger by raycasting; here the host names the object and
// calls Press/Move/Release, which also give the engine the raw touch for Input.touches.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
		public bool dragStarted;
	}

	/// <summary>NGUI's defaults: a touch that moved further than this is a drag, not a click.</summary>
	public static float touchClickThreshold = 40f;
	public static float touchDragThreshold = 40f;

	public static MouseOrTouch currentTouch;

	static readonly List<UICamera> sList = new List<UICamera>();
	static MouseOrTouch sTouch;
	static GameObject sLastClicked;
	static float sLastClickTime = -10f;

	void Awake() { sList.Add(this); }

	void OnDestroy() { sList.Remove(this); }

	/// <summary>The UI camera: the first UICamera's; a blank scene gets "UI Root/Camera".</summary>
	public static Camera mainCamera
	{
		get
		{
			sList.RemoveAll(c => c == null);
			if (sList.Count > 0) return sList[0].camera;
			GameObject root = GameObject.Find("UI Root");
			if (root == null) return null;
			root.GetComponent<UIRoot>();
			GameObject go = root.transform.FindChild("Camera").gameObject;
			Camera cam = go.GetComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1f;
			cam.nearClipPlane = -10f;
			cam.farClipPlane = 10f;
			go.GetComponent<UICamera>();
			return cam;
		}
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		currentTouch = sTouch;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
	}

	/// <summary>A finger goes down on go (null: on no object that takes touches) at a screen point.</summary>
	public static void Press(GameObject go, Vector2 screenPos)
	{
		sTouch = new MouseOrTouch { pos = screenPos, pressed = go };
		Engine.SetTouches(new Touch[] { new Touch(0, screenPos, Vector2.zero, TouchPhase.Began) });
		Notify(go, "OnPress", true);
	}

	/// <summary>The pressed finger moves to a screen point.</summary>
	public static void Move(Vector2 screenPos)
	{
		if (sTouch == null) return;
		sTouch.delta = screenPos - sTouch.pos;
		sTouch.pos = screenPos;
		sTouch.totalDelta += sTouch.delta;
		Engine.SetTouches(new Touch[] { new Touch(0, screenPos, sTouch.delta, TouchPhase.Moved) });
		if (!sTouch.dragStarted && sTouch.totalDelta.magnitude > touchDragThreshold * 0.25f) sTouch.dragStarted = true;
		if (sTouch.dragStarted && sTouch.delta.sqrMagnitude > 0f) Notify(sTouch.pressed, "OnDrag", sTouch.delta);
	}

	/// <summary>The finger lifts: OnPress(false), then OnClick (and OnDoubleClick) when it did not drag.</summary>
	public static void Release()
	{
		if (sTouch == null) return;
		MouseOrTouch t = sTouch;
		t.delta = Vector2.zero;
		Engine.SetTouches(new Touch[] { new Touch(0, t.pos, Vector2.zero, TouchPhase.Ended) });
		Notify(t.pressed, "OnPress", false);
		if (t.totalDelta.magnitude < touchClickThreshold)
		{
			Notify(t.pressed, "OnClick", null);
			if (t.pressed == sLastClicked && Time.time - sLastClickTime < 0.25f) Notify(t.pressed, "OnDoubleClick", null);
			sLastClicked = t.pressed;
			sLastClickTime = Time.time;
		}
		sTouch = null;
	}

	static int RaycastDepth(GameObject go)
	{
		UIWidget[] w = go.GetComponents<UIWidget>();
		return w.Length > 0 ? w[0].raycastDepth : 0;
	}

	/// <summary>
	/// What a touch on the object at that screen point reaches, as NGUI's raycast would: an enabled
	/// UI collider of higher widget depth lying over that point (a lock over an icon, a mask over
	/// the screen); else nothing (null) when the object is inactive or all its colliders are off;
	/// else the object itself (with no collider at all it is blank art standing for a prefab's).
	/// UI colliders count where the UI camera sees them: under its UI root, or as the object's children.
	/// </summary>
	public static GameObject HitTest(Vector2 screenPos, GameObject target)
	{
		Camera cam = mainCamera;
		UIRoot root = cam != null ? NGUITools.FindInParents<UIRoot>(cam.gameObject) : null;
		RaycastHit[] hits = cam != null ? Physics.RaycastAll(cam.ScreenPointToRay(screenPos)) : new RaycastHit[0];
		GameObject best = null;
		int bestDepth = RaycastDepth(target);
		foreach (RaycastHit hit in hits)
		{
			GameObject go = hit.collider.gameObject;
			bool seen = root != null && go.transform.IsChildOf(root.transform) || go.transform.IsChildOf(target.transform);
			if (go == target || !seen || !NGUITools.IsUIObject(go)) continue;
			int d = RaycastDepth(go);
			if (d > bestDepth) { best = go; bestDepth = d; }
		}
		if (best != null) return best;
		Collider[] cols = target.GetComponents<Collider>();
		bool off = cols.Length > 0 && !System.Array.Exists(cols, c => c.enabled);
		return target.activeInHierarchy && !off ? target : null;
	}
}
