using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2D sound effects: each play gets an AudioSource on one kept object and an id to stop, pause,
/// resume or look it up by. Clips load from Resources (paths like "Audio/main_voice002").
/// </summary>
public static class WJSound2D
{
	public class PlayingEffectInfo
	{
		public int Id;
		public AudioSource Source;
		public bool Paused;
	}

	static GameObject msRoot;
	static int msNextId = 1;
	static Dictionary<int, PlayingEffectInfo> msPlaying = new Dictionary<int, PlayingEffectInfo>();

	static GameObject Root
	{
		get
		{
			if (msRoot == null)
			{
				msRoot = new GameObject("WJSound2D");
				Object.DontDestroyOnLoad(msRoot);
				msPlaying.Clear();
			}
			return msRoot;
		}
	}

	/// <summary>A source no effect is using any more, or a new one.</summary>
	static AudioSource FreeSource()
	{
		List<int> done = new List<int>();
		foreach (KeyValuePair<int, PlayingEffectInfo> kv in msPlaying)
		{
			if (!kv.Value.Paused && !kv.Value.Source.isPlaying)
			{
				done.Add(kv.Key);
			}
		}
		HashSet<AudioSource> used = new HashSet<AudioSource>();
		foreach (int id in done)
		{
			msPlaying.Remove(id);
		}
		foreach (PlayingEffectInfo info in msPlaying.Values)
		{
			used.Add(info.Source);
		}
		foreach (AudioSource s in Root.GetComponents<AudioSource>())
		{
			if (!used.Contains(s))
			{
				return s;
			}
		}
		AudioSource source = Root.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}

	/// <summary>Plays the clip; returns its id, or -1 when the clip can't be loaded.</summary>
	public static int PlayEffect(string path, bool isLoop, float volume, float delay)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			return -1;
		}
		AudioSource source = FreeSource();
		source.clip = clip;
		source.loop = isLoop;
		source.volume = volume;
		source.PlayDelayed(delay);
		PlayingEffectInfo info = new PlayingEffectInfo();
		info.Id = msNextId++;
		info.Source = source;
		msPlaying[info.Id] = info;
		return info.Id;
	}

	public static void PlayEffectOneShot(string path, float volume)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null)
		{
			FreeSource().PlayOneShot(clip, volume);
		}
	}

	/// <summary>The effect while it plays or is paused; null once it has ended.</summary>
	public static PlayingEffectInfo FindEffect(int soundId)
	{
		PlayingEffectInfo info;
		if (!msPlaying.TryGetValue(soundId, out info) || info.Source == null)
		{
			return null;
		}
		return info.Paused || info.Source.isPlaying ? info : null;
	}

	public static bool IsPlaying(int soundId)
	{
		PlayingEffectInfo info = FindEffect(soundId);
		return info != null && !info.Paused;
	}

	public static void StopEffect(int soundId)
	{
		PlayingEffectInfo info;
		if (!msPlaying.TryGetValue(soundId, out info))
		{
			return;
		}
		if (info.Source != null)
		{
			info.Source.Stop();
		}
		msPlaying.Remove(soundId);
	}

	public static void PauseEffect(int soundId)
	{
		PlayingEffectInfo info = FindEffect(soundId);
		if (info == null)
		{
			return;
		}
		info.Source.Pause();
		info.Paused = true;
	}

	public static void ResumeEffect(int soundId)
	{
		PlayingEffectInfo info;
		if (!msPlaying.TryGetValue(soundId, out info) || !info.Paused)
		{
			return;
		}
		info.Source.UnPause();
		info.Paused = false;
	}
}
