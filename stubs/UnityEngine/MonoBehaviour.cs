// Stand-in for the Unity 4 engine API (UnityEngine): MonoBehaviour with Invoke, InvokeRepeating,
// coroutines and the yield instructions. The engine calls Awake, OnEnable, Start, Update,
// FixedUpdate, LateUpdate, OnDisable and OnDestroy by name (see Engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		internal bool mOnEnableCalled;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		internal float mWaitUntil = -1f;
		internal object mWaitFor;
		internal int mFrame;
	}

	/// <summary>A scene load asked for with Application.LoadLevelAsync; done once the scene is made.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone;
		public bool isDone { get { return mDone; } }
	}
}
