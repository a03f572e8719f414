// Stand-in for the Unity 4 engine API (UnityEngine): Time, Application (scene loading through the
// engine's table), Screen (1024x768), Input (touches given by the host), Debug (standard output),
// PlayerPrefs (a file under persistentDataPath), Resources (blank assets named after the path)
// and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.sTime; } }
		public static float deltaTime { get { return Engine.DeltaTime; } }
		/// <summary>
		/// This is the engine's game clock, the same value as time; Unity's realtimeSinceStartup is
		/// wall-clock time and ignores time scaling.
		/// </summary>
		public static float realtimeSinceStartup { get { return Engine.sTime; } }
	}

	public static class Application
	{
		public static string persistentDataPath = "save";

		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Engine.sLoadedLevelName; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false); }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
			deltaTime = 0f;
			tapCount = 1;
		}
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.sTouches.ToArray(); } }
		public static int touchCount { get { return Engine.sTouches.Count; } }
		public static bool multiTouchEnabled = true;

		/// <summary>No keyboard, mouse wheel or joystick on a phone: every axis rests at 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Engine.Out.WriteLine("[error] " + message); }
		public static void LogException(Exception e) { Engine.LogException(e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	/// <summary>Kept in memory and written through to persistentDataPath/PlayerPrefs.txt.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			sValues = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) sValues[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		static Dictionary<string, string> Values { get { if (sValues == null) Load(); return sValues; } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : (n == 'n' ? '\n' : n));
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}

		/// <summary>
		/// Every set rewrites the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the game quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			string v; int r;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>The saved pairs, for the host's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, string>> All() { return Values; }
	}

	/// <summary>Missing art: every path answers a blank asset named after it, cached per path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		internal static void Reset() { sCache.Clear(); }

		static Type GuessType(string path)
		{
			// Unity loads whatever asset sits at the path, but here the type is guessed from
			// folder names. For example, "FX/Audio/Hit" becomes "/fx/audio/hit" and gives an
			// AudioClip. The leading slash lets a top-level folder match, and a path with none of
			// these folders gives a GameObject.
			string p = "/" + path.ToLowerInvariant();
			if (p.Contains("/audio/")) return typeof(AudioClip);
			if (p.Contains("/animation/")) return typeof(AnimationClip);
			if (p.Contains("/materials/")) return typeof(Material);
			if (p.Contains("/textures/")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		public static Object Load(string path) { return Load(path, GuessType(path)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (sCache.TryGetValue(key, out asset) && asset) return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || type == typeof(Object)) asset = new GameObject(name, true, true);
			else if (type == typeof(Material)) asset = new Material((Shader)null);
			else asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			sCache[key] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.mDone = true;
			return op;
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { return Engine.NameToLayer(layerName); }
		public static string LayerToName(int layer) { return Engine.LayerToName(layer); }
	}
}
