// Replacement of NGUI 3.x buttons and event delegates: a UIButton that gets OnClick runs its
// onClick delegates with UIButton.current set; an EventDelegate calls a method by name on its
// target, or a callback.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly MonoBehaviour mTarget;
	readonly string mMethodName;
	readonly Callback mCallback;

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public EventDelegate(Callback call) { mCallback = call; }

	/// <summary>Runs the callback, or the target's parameterless method of that name (any access).</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(mTarget, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}

public class UIButtonColor : MonoBehaviour
{
	public virtual bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider[] cols = GetComponents<Collider>();
			return cols.Length == 0 || cols[0].enabled;
		}
		set { enabled = value; }
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string disabledSprite = string.Empty;
	[SerializeField] string mNormalSprite = string.Empty;

	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; } }

	/// <summary>Enables or disables the button together with its collider, as NGUI does.</summary>
	public override bool isEnabled
	{
		get { return base.isEnabled; }
		set
		{
			Collider[] cols = GetComponents<Collider>();
			if (cols.Length > 0) cols[0].enabled = value;
			else enabled = value;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
