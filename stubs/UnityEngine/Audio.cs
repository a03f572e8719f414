// Stand-in for the Unity 4 engine API (UnityEngine): audio without sound. An AudioSource plays its
// clip for the clip's length (a blank clip lasts one second) and tells the engine when it starts,
// so the host can print what is heard.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object
	{
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public float time;

		bool mPlaying;
		bool mPaused;
		float mDelay = -1f;

		/// <summary>True from Play (or PlayDelayed, while it waits) until the clip ends or is stopped.</summary>
		public bool isPlaying { get { return (mPlaying || mDelay >= 0f) && !mPaused; } }

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			mPaused = false;
			mPlaying = false;
			time = 0f;
			if (delay <= 0f) Begin();
			else mDelay = delay;
		}

		void Begin()
		{
			mDelay = -1f;
			if (clip == null) return;
			mPlaying = true;
			Engine.RaiseSound(clip);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null) Engine.RaiseSound(oneShot);
		}

		public void Stop() { mPlaying = false; mPaused = false; mDelay = -1f; time = 0f; }

		public void Pause() { mPaused = true; }

		public void UnPause() { mPaused = false; }

		internal override void EngineUpdate(float dt)
		{
			if (mDelay >= 0f)
			{
				mDelay -= dt;
				if (mDelay <= 0f) Begin();
				return;
			}
			if (!mPlaying || mPaused || clip == null) return;
			time += dt * pitch;
			if (time < clip.length) return;
			if (loop) time -= clip.length;
			else Stop();
		}
	}
}
