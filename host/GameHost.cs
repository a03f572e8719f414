using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Runs the game as a phone would: the scene table, the frame loop at 30 frames a second, the
	/// touches typed by the user, and what the game logs. The tests drive the same class.
	/// </summary>
	public partial class GameHost
	{
		public const float Frame = 1f / 30f;

		readonly TextWriter mOut;
		Dictionary<string, List<string>> mSoundKeys;

		/// <summary>Sound keys heard, in order (for tests).</summary>
		public readonly List<string> Sounds = new List<string>();

		public GameHost(string dataDir, TextWriter output)
		{
			mOut = output;
			Engine.Out = output;
			Engine.Reset(dataDir);
			SceneTable.Register();
			Engine.SoundStarted += OnSound;
			Engine.SceneLoaded += OnSceneLoaded;
		}

		/// <summary>Unhooks from the engine (tests make a host per test).</summary>
		public void Close()
		{
			Engine.SoundStarted -= OnSound;
			Engine.SceneLoaded -= OnSceneLoaded;
		}

		void OnSceneLoaded(string name) { mOut.WriteLine("[scene] " + name); }

		void OnSound(AudioClip clip)
		{
			string key = SoundKeyOf(clip.name);
			Sounds.Add(key);
			mOut.WriteLine("[sound] " + key);
		}

		/// <summary>
		/// The SoundTemplate key whose clip list holds the clip. Where several keys share the clip,
		/// the loaded scene's own keys (then Common's) are taken; any still tied are '|'-joined.
		/// Unknown clips show by name.
		/// </summary>
		public string SoundKeyOf(string clipName)
		{
			if (mSoundKeys == null)
			{
				mSoundKeys = new Dictionary<string, List<string>>();
				foreach (KeyValuePair<string, SoundTemplate> kv in SoundTemplate.Dic())
					foreach (string clip in kv.Value.Name.Split(':'))
					{
						if (!mSoundKeys.ContainsKey(clip)) mSoundKeys[clip] = new List<string>();
						mSoundKeys[clip].Add(kv.Key);
					}
			}
			List<string> keys;
			if (!mSoundKeys.TryGetValue(clipName, out keys)) return clipName;
			foreach (string group in new[] { Application.loadedLevelName, "Common" })
			{
				List<string> own = keys.FindAll(k => k.StartsWith(group + ":"));
				if (own.Count > 0) return string.Join("|", own);
			}
			return string.Join("|", keys);
		}

		/// <summary>Starts the game: the loading flow into Main, run until it is done.</summary>
		public void Boot()
		{
			LoadingScene.GotoScene("Main");
			RunUntil(() => !PBase.IsLoading, 30f);
		}

		public void Wait(float seconds) { Engine.Run(seconds, Frame); }

		public void Step() { Engine.Step(Frame); }

		/// <summary>Runs frames until the condition holds or the time is up; true when it held.</summary>
		public bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (float t = 0f; t < maxSeconds; t += Frame)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		#region finding objects
		/// <summary>
		/// A hierarchy path as GameObject.Find takes it, or a name found anywhere; active objects
		/// first. A part "Name#n" is the n-th of same-named siblings, as tree shows them. Never
		/// makes anything.
		/// </summary>
		public GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			GameObject inactive = null;
			foreach (GameObject go in All())
			{
				if (!Matches(go.transform, parts)) continue;
				if (go.activeInHierarchy) return go;
				if (inactive == null) inactive = go;
			}
			return inactive;
		}

		static bool Matches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || (t.name != parts[i] && Label(t) != parts[i])) return false;
			return true;
		}

		/// <summary>The object's name, with "#n" when it is the n-th of siblings of that name.</summary>
		static string Label(Transform t)
		{
			if (t.parent == null) return t.name;
			int n = 0, count = 0;
			foreach (Transform s in t.parent)
			{
				if (s.name != t.name) continue;
				count++;
				if (s == t) n = count;
			}
			return count > 1 ? t.name + "#" + n : t.name;
		}

		public static List<GameObject> All()
		{
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject root in Engine.Roots()) Collect(root.transform, res);
			return res;
		}

		static void Collect(Transform t, List<GameObject> res)
		{
			res.Add(t.gameObject);
			foreach (Transform c in t) Collect(c, res);
		}

		/// <summary>Active objects under path (or all), one a line with their components.</summary>
		public string Tree(string path)
		{
			StringBuilder sb = new StringBuilder();
			if (path == null)
			{
				foreach (GameObject root in Engine.Roots())
					if (root.activeSelf) Tree(root.transform, 0, sb);
			}
			else
			{
				GameObject go = Find(path);
				if (go == null) return "no object " + path + "\n";
				Tree(go.transform, 0, sb);
			}
			return sb.ToString();
		}

		static void Tree(Transform t, int depth, StringBuilder sb)
		{
			List<string> comps = new List<string>();
			foreach (Component c in t.GetComponents<Component>())
				if (!(c is Transform)) comps.Add(c.GetType().Name);
			sb.Append(new string(' ', depth * 2)).Append(Label(t));
			if (comps.Count > 0) sb.Append(" [").Append(string.Join(", ", comps)).Append(']');
			sb.Append('\n');
			foreach (Transform c in t)
				if (c.gameObject.activeSelf) Tree(c, depth + 1, sb);
		}
		#endregion
	}
}
