// Stand-in for the Unity 4 engine API (UnityEngine): legacy Animation with its states and clips.
// Time advances once a frame; a Once clip stops at its end, Loop and PingPong go on, ClampForever
// holds the last frame. On a blank placeholder any clip asked for by name is a blank clip of one
// second (missing art).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	public sealed class AnimationState
	{
		internal Animation mOwner;
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;

		public float length { get { return clip != null ? clip.length : 0f; } }

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return mOwner.wrapMode == WrapMode.Default ? WrapMode.Once : mOwner.wrapMode;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> mStates = new List<AnimationState>();
		AnimationClip mClip;

		public WrapMode wrapMode = WrapMode.Default;

		public AnimationClip clip
		{
			get { return mClip; }
			set { mClip = value; }
		}

		public AnimationState this[string name] { get { return GetState(name, gameObject.mPlaceholder); } }

		AnimationState GetState(string name, bool makeBlank)
		{
			if (name == null) return null;
			foreach (AnimationState s in mStates)
				if (s.name == name) return s;
			if (!makeBlank) return null;
			AnimationClip blank = new AnimationClip();
			blank.name = name;
			return AddState(blank, name);
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { mOwner = this, name = name, clip = c };
			mStates.Add(s);
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = GetState(newName, false);
			if (s != null) s.clip = c;
			else AddState(c, newName);
		}

		public bool Play() { return mClip != null && Play(mClip.name); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>
		/// The mode argument is ignored here: every other state is stopped, whatever its layer,
		/// while Unity's StopSameLayer stops only the states on the played state's layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			if (mClip != null && animation == mClip.name && GetState(animation, false) == null) AddState(mClip, animation);
			AnimationState s = GetState(animation, gameObject.mPlaceholder);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in mStates)
				if (o != s) { o.enabled = false; o.weight = 0f; }
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			return true;
		}

		/// <summary>
		/// This stub ignores fadeLength and switches at once through Play, with no blend, unlike
		/// Unity, which fades the new state in over that many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in mStates) { s.enabled = false; s.time = 0f; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in mStates)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = GetState(name, false);
			return s != null && s.enabled;
		}

		public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

		internal override void EngineUpdate(float dt)
		{
			foreach (AnimationState s in mStates.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.EffectiveWrap;
				if ((w == WrapMode.Once || w == WrapMode.Default) && (s.time >= s.length || s.time < 0f))
				{
					s.enabled = false;
					s.time = 0f;
				}
				else if (w == WrapMode.ClampForever && s.time > s.length)
					s.time = s.length;
			}
		}

		internal override void OnCloned(Component src)
		{
			Animation a = (Animation)src;
			mStates.Clear();
			foreach (AnimationState s in a.mStates)
			{
				AnimationState c = AddState(s.clip, s.name);
				c.speed = s.speed;
				c.wrapMode = s.wrapMode;
				c.layer = s.layer;
			}
		}
	}
}
