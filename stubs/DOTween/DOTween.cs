// Replacement of the part of DOTween (DG.Tweening) that GetFreePanel uses: a float tween through
// a getter and a setter, with an id to kill it by and the linear ease, driven over the engine's
// simulated time by a hidden updater object.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear }

	public abstract class Tween
	{
		internal object mId;
		internal float mDuration;
		internal float mElapsed;
		internal abstract void Apply(float t);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetId<T>(this T t, object id) where T : Tween { t.mId = id; return t; }
		/// <summary>
		/// The ease argument is ignored and every tween here moves linearly. In DOTween, SetEase
		/// sets the tween's curve, and a tween without it uses OutQuad.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
	}

	public static class DOTween
	{
		static readonly List<Tween> sTweens = new List<Tween>();
		static DOTweenUpdater sUpdater;

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			if (sUpdater == null)
			{
				sTweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				sUpdater = go.AddComponent<DOTweenUpdater>();
			}
			TweenerCore<float, float, FloatOptions> tw = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration);
			sTweens.Add(tw);
			return tw;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			List<Tween> found = sTweens.FindAll(t => Equals(t.mId, targetOrId));
			foreach (Tween t in found)
			{
				if (complete) t.Apply(1f);
				sTweens.Remove(t);
			}
			return found.Count;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in sTweens.ToArray())
			{
				t.mElapsed += dt;
				float p = t.mDuration <= 0f ? 1f : Mathf.Clamp01(t.mElapsed / t.mDuration);
				t.Apply(p);
				if (p >= 1f) sTweens.Remove(t);
			}
		}
	}

	public class DOTweenUpdater : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tween
	{
		readonly DOGetter<float> mGetter;
		readonly DOSetter<float> mSetter;
		readonly float mEnd;
		float? mStart;

		internal TweenerCore(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			mGetter = getter;
			mSetter = setter;
			mEnd = endValue;
			mDuration = duration;
		}

		internal override void Apply(float t)
		{
			if (mStart == null) mStart = mGetter();
			mSetter(mStart.Value + (mEnd - mStart.Value) * t);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
}
