// Replacement of HOTween v1 (Holoville.HOTween): tweens any public field or property by name
// (float, int, Vector2, Vector3, Quaternion - also from an euler Vector3 -, Color) over the
// engine's simulated time, with the ease types used, delays, loops (Restart, Yoyo, YoyoInverse),
// sequences, callbacks, Kill, IsTweening, Pause and Play, driven by a hidden updater object.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only these seven ease types exist here. HOTween itself offers many more under the same enum,
	/// such as EaseInSine and EaseOutQuad.
	/// </summary>
	public enum EaseType { Linear, EaseInBack, EaseOutBack, EaseInOutBack, EaseInQuint, EaseOutCubic, EaseOutExpo }

	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public class TweenEvent
	{
		internal object[] mParms;
		public object[] parms { get { return mParms; } }
	}

	public interface IHOTweenComponent
	{
		void Play();
	}

	public abstract class ABSTweenComponentParms
	{
		internal int mLoops = 1;
		internal LoopType mLoopType = LoopType.Restart;
		internal float mDelay;
		internal TweenDelegate.TweenCallback mOnComplete;
		internal TweenDelegate.TweenCallbackWParms mOnCompleteWParms;
		internal object[] mOnCompleteParms;
	}

	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<KeyValuePair<string, object>> mProps = new List<KeyValuePair<string, object>>();
		internal readonly List<bool> mRelative = new List<bool>();
		internal EaseType mEase = EaseType.EaseOutExpo;

		public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }

		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			mProps.Add(new KeyValuePair<string, object>(propName, endValue));
			mRelative.Add(isRelative);
			return this;
		}

		public TweenParms Ease(EaseType easeType) { mEase = easeType; return this; }
		public TweenParms Delay(float delay) { mDelay = delay; return this; }
		public TweenParms Loops(int loops, LoopType loopType) { mLoops = loops; mLoopType = loopType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { mOnComplete = function; return this; }
	}

	/// <summary>
	/// The parameter form is an extension so that Roslyn binds the eleven parameterless
	/// "OnComplete(delegate { ... })" calls to the TweenCallback form without ambiguity.
	/// </summary>
	public static class TweenParmsExtensions
	{
		public static TweenParms OnComplete(this TweenParms parms, TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			parms.mOnCompleteWParms = function;
			parms.mOnCompleteParms = funcParms;
			return parms;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int loops, LoopType loopType) { mLoops = loops; mLoopType = loopType; return this; }
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal ABSTweenComponentParms mParms;
		internal float mElapsed;
		internal float mDelayLeft;
		internal bool mPaused;
		internal bool mKilled;
		internal bool mComplete;
		internal bool mStarted;

		public int loops { get { return mParms.mLoops; } set { mParms.mLoops = value; } }
		public abstract float duration { get; }

		public void Play() { mPaused = false; }

		internal abstract object Target { get; }
		internal abstract void Begin();
		internal abstract void ApplyAt(float loopTime);

		/// <summary>Advances by dt; true once finished (all loops played).</summary>
		internal bool Advance(float dt)
		{
			if (mKilled) return true;
			if (mComplete) return true;
			if (mPaused) return false;
			if (mDelayLeft > 0f)
			{
				mDelayLeft -= dt;
				if (mDelayLeft > 0f) return false;
				dt = -mDelayLeft;
			}
			if (!mStarted) { mStarted = true; Begin(); }
			mElapsed += dt;
			float d = duration;
			int loopsTotal = mParms.mLoops;
			if (d <= 0f || (loopsTotal > 0 && mElapsed >= d * loopsTotal))
			{
				int last = Math.Max(loopsTotal, 1) - 1;
				ApplyAt(LoopTime(last, d));
				mComplete = true;
				if (mParms.mOnComplete != null) mParms.mOnComplete();
				if (mParms.mOnCompleteWParms != null) mParms.mOnCompleteWParms(new TweenEvent { mParms = mParms.mOnCompleteParms });
				return true;
			}
			int k = (int)(mElapsed / d);
			float local = mElapsed - k * d;
			ApplyAt(Reverse(k) ? d - local : local);
			return false;
		}

		bool Reverse(int loopIndex) { return mParms.mLoopType != LoopType.Restart && loopIndex % 2 == 1; }

		float LoopTime(int loopIndex, float d) { return Reverse(loopIndex) ? 0f : d; }

		internal bool InverseEase(int loopIndex) { return mParms.mLoopType == LoopType.YoyoInverse && loopIndex % 2 == 1; }
	}

	public class Tweener : ABSTweenComponent
	{
		class PropTween
		{
			public MemberInfo Member;
			public object End;
			public bool Relative;
			public object Start;
			public object Goal;
		}

		readonly object mTarget;
		readonly float mDuration;
		readonly EaseType mEase;
		readonly List<PropTween> mProps = new List<PropTween>();

		internal Tweener(object target, float duration, TweenParms parms)
		{
			mTarget = target;
			mDuration = duration;
			mParms = parms;
			mEase = parms.mEase;
			mDelayLeft = parms.mDelay;
			Type t = target.GetType();
			for (int i = 0; i < parms.mProps.Count; i++)
			{
				string name = parms.mProps[i].Key;
				MemberInfo m = (MemberInfo)t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?? t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) { Debug.LogWarning("HOTween: " + t.Name + " has no property " + name); continue; }
				mProps.Add(new PropTween { Member = m, End = parms.mProps[i].Value, Relative = parms.mRelative[i] });
			}
		}

		public override float duration { get { return mDuration; } }
		internal override object Target { get { return mTarget; } }

		object Get(MemberInfo m) { return m is PropertyInfo ? ((PropertyInfo)m).GetValue(mTarget, null) : ((FieldInfo)m).GetValue(mTarget); }
		void Set(MemberInfo m, object v) { if (m is PropertyInfo) ((PropertyInfo)m).SetValue(mTarget, v, null); else ((FieldInfo)m).SetValue(mTarget, v); }

		internal override void Begin()
		{
			foreach (PropTween p in mProps)
			{
				object start = Get(p.Member);
				if (start is Quaternion && p.End is Vector3)
				{
					Vector3 s = ((Quaternion)start).eulerAngles;
					p.Start = s;
					p.Goal = p.Relative ? s + (Vector3)p.End : (Vector3)p.End;
					continue;
				}
				p.Start = start;
				p.Goal = p.Relative ? Add(start, p.End) : Convert(p.End, start);
			}
		}

		static object Convert(object v, object like)
		{
			if (like is float && !(v is float)) return System.Convert.ToSingle(v);
			if (like is int && !(v is int)) return System.Convert.ToInt32(v);
			if (like is Vector3 && v is Vector2) return (Vector3)(Vector2)v;
			if (like is Vector2 && v is Vector3) return (Vector2)(Vector3)v;
			return v;
		}

		static object Add(object a, object b)
		{
			b = Convert(b, a);
			if (a is float) return (float)a + (float)b;
			if (a is int) return (int)a + (int)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Color) return (Color)a + (Color)b;
			if (a is Quaternion) return (Quaternion)a * (Quaternion)b;
			return b;
		}

		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * t);
			if (a is Vector2) { Vector2 x = (Vector2)a, y = (Vector2)b; return x + (y - x) * t; }
			if (a is Vector3) { Vector3 x = (Vector3)a, y = (Vector3)b; return x + (y - x) * t; }
			if (a is Color) { Color x = (Color)a, y = (Color)b; return x + (y - x) * t; }
			if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, t);
			// Any other type keeps its start value and jumps to the goal only at the end. HOTween
			// itself animates further kinds, such as strings and rects, step by step.
			return t >= 1f ? b : a;
		}

		internal override void ApplyAt(float loopTime)
		{
			if (mTarget is UnityEngine.Object && (UnityEngine.Object)mTarget == null) { mKilled = true; return; }
			float lin = mDuration <= 0f ? 1f : Mathf.Clamp01(loopTime / mDuration);
			int k = mDuration <= 0f ? 0 : (int)(mElapsed / mDuration);
			float t = InverseEase(k) ? 1f - EaseFunctions.Apply(mEase, 1f - lin) : EaseFunctions.Apply(mEase, lin);
			foreach (PropTween p in mProps)
			{
				object v = Lerp(p.Start, p.Goal, t);
				Type mt = p.Member is PropertyInfo ? ((PropertyInfo)p.Member).PropertyType : ((FieldInfo)p.Member).FieldType;
				if (mt == typeof(Quaternion) && v is Vector3) v = Quaternion.Euler((Vector3)v);
				Set(p.Member, v);
			}
		}
	}

	public class Sequence : ABSTweenComponent
	{
		readonly List<Tweener> mItems = new List<Tweener>();
		readonly List<float> mStarts = new List<float>();
		float mDuration;

		public Sequence(SequenceParms parms)
		{
			mParms = parms;
			mDelayLeft = parms.mDelay;
			mPaused = true;
			HOTween.Add(this);
		}

		public override float duration { get { return mDuration; } }
		internal override object Target { get { return this; } }

		public float Append(IHOTweenComponent twMember)
		{
			// Only a Tweener is appended. Any other member, such as a nested Sequence, is dropped
			// and the returned duration stays the same, whereas HOTween lets a sequence hold other
			// sequences.
			Tweener tw = twMember as Tweener;
			if (tw != null)
			{
				HOTween.Remove(tw);
				mItems.Add(tw);
				mStarts.Add(mDuration);
				mDuration += tw.duration;
			}
			return mDuration;
		}

		internal override void Begin() { }

		internal override void ApplyAt(float loopTime)
		{
			for (int i = 0; i < mItems.Count; i++)
			{
				if (loopTime < mStarts[i] && i > 0) continue;
				Tweener tw = mItems[i];
				if (!tw.mStarted) { tw.mStarted = true; tw.Begin(); }
				tw.ApplyAt(Mathf.Clamp(loopTime - mStarts[i], 0f, tw.duration));
			}
		}
	}

	/// <summary>The static front and, as a component of a hidden object, the updater of every tween.</summary>
	public class HOTween : MonoBehaviour
	{
		static readonly List<ABSTweenComponent> sTweens = new List<ABSTweenComponent>();
		static HOTween sUpdater;

		static void EnsureUpdater()
		{
			if (sUpdater != null) return;
			sTweens.Clear();
			GameObject go = new GameObject("HOTween");
			DontDestroyOnLoad(go);
			sUpdater = go.AddComponent<HOTween>();
		}

		internal static void Add(ABSTweenComponent tw) { EnsureUpdater(); sTweens.Add(tw); }
		internal static void Remove(ABSTweenComponent tw) { sTweens.Remove(tw); }

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (ABSTweenComponent tw in sTweens.ToArray())
			{
				if (!sTweens.Contains(tw)) continue;
				object target = tw.Target;
				if (target is UnityEngine.Object && (UnityEngine.Object)target == null) { sTweens.Remove(tw); continue; }
				bool done = false;
				try { done = tw.Advance(dt); }
				catch (Exception e) { Debug.LogException(e); done = true; }
				if (done) sTweens.Remove(tw);
			}
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tw = new Tweener(p_target, p_duration, p_parms);
			Add(tw);
			return tw;
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative));
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative).Ease(p_easeType).Delay(p_delay));
		}

		static List<ABSTweenComponent> Matching(object target)
		{
			List<ABSTweenComponent> res = new List<ABSTweenComponent>();
			foreach (ABSTweenComponent tw in sTweens)
				if (tw == target || tw.Target == target) res.Add(tw);
			return res;
		}

		public static int Kill(object p_target)
		{
			List<ABSTweenComponent> found = Matching(p_target);
			foreach (ABSTweenComponent tw in found) { tw.mKilled = true; sTweens.Remove(tw); }
			return found.Count;
		}

		public static int Kill()
		{
			int n = sTweens.Count;
			foreach (ABSTweenComponent tw in sTweens) tw.mKilled = true;
			sTweens.Clear();
			return n;
		}

		public static int Pause(object p_target)
		{
			List<ABSTweenComponent> found = Matching(p_target);
			foreach (ABSTweenComponent tw in found) tw.mPaused = true;
			return found.Count;
		}

		public static int Play(object p_target)
		{
			List<ABSTweenComponent> found = Matching(p_target);
			foreach (ABSTweenComponent tw in found) tw.mPaused = false;
			return found.Count;
		}

		public static bool IsTweening(object p_target)
		{
			foreach (ABSTweenComponent tw in Matching(p_target))
				if (!tw.mPaused && !tw.mComplete) return true;
			return false;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Core.Easing
{
	/// <summary>The ease curves, from a linear 0..1 time to 0..1 progress.</summary>
	public static class EaseFunctions
	{
		const float Overshoot = 1.70158f;

		public static float Apply(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case EaseType.EaseOutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				case EaseType.EaseInOutBack:
				{
					float s = Overshoot * 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				}
				case EaseType.EaseInQuint: return t * t * t * t * t;
				case EaseType.EaseOutCubic: t -= 1f; return t * t * t + 1f;
				case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				default: return t;
			}
		}
	}
}
