/*
 * Boots the game once, then runs one typed command per line until the input ends. Blank lines and
 * lines starting with "#" are skipped, and each other line is echoed before it runs. Execute
 * splits the line with Words, takes out an "at OBJECT" pair, and dispatches on the first word. A
 * failing command, including one with too few arguments, prints its message and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// dotnet run --project host [--data DIR] [FILE]: starts the game into Main, then runs one
	/// command a line from FILE or standard input (see README).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "save";
			string file = null;
			for (int i = 0; i < args.Length; i++)
			{
				// Any argument other than "--data" becomes the file, so the last one wins; a
				// trailing "--data" with nothing after it is taken as the file name.
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else file = args[i];
			}
			GameHost host = new GameHost(Path.GetFullPath(data), Console.Out);
			host.Boot();
			TextReader input = file != null ? new StreamReader(file) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				try { host.Execute(line); }
				catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			}
			return 0;
		}
	}

	public partial class GameHost
	{
		/// <summary>
		/// The invariant culture makes "0.5" parse the same under any system locale.
		/// </summary>
		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Splits on spaces; a "quoted part" may hold spaces.</summary>
		static List<string> Words(string line)
		{
			List<string> res = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				if (line[i] == ' ') { i++; continue; }
				if (line[i] == '"')
				{
					int end = line.IndexOf('"', i + 1);
					// An unclosed quote takes the rest of the line, and i then passes the end, so
					// the loop stops.
					if (end < 0) end = line.Length;
					res.Add(line.Substring(i + 1, end - i - 1));
					i = end + 1;
					continue;
				}
				int sp = line.IndexOf(' ', i);
				if (sp < 0) sp = line.Length;
				res.Add(line.Substring(i, sp - i));
				i = sp;
			}
			return res;
		}

		/// <summary>Runs one typed command.</summary>
		public void Execute(string line)
		{
			List<string> w = Words(line);
			string at = null;
			int atIndex = w.IndexOf("at");
			// Only the first "at" counts, and only after the argument: "drag Icon 10 0 at Lock"
			// leaves drag, Icon, 10, 0 with at = "Lock".
			if (atIndex > 1 && atIndex + 1 < w.Count) { at = w[atIndex + 1]; w.RemoveRange(atIndex, 2); }
			switch (w[0])
			{
				case "tap": Tap(w[1], at); break;
				// The step count truncates, so "2.7" gives 2 steps; it defaults to 10.
				case "drag": Drag(w[1], Num(w[2]), Num(w[3]), w.Count > 4 ? (int)Num(w[4]) : 10, at); break;
				case "press": Press(w[1], at); break;
				case "move": Move(Num(w[1]), Num(w[2])); break;
				case "release": Release(); break;
				case "pinch": Pinch(w[1], Num(w[2]), w.Count > 3 ? (int)Num(w[3]) : 10); break;
				case "wait": Wait(Num(w[1])); break;
				case "scene": mOut.WriteLine(Application.loadedLevelName); break;
				case "tree": mOut.Write(Tree(w.Count > 1 ? w[1] : null)); break;
				case "prefs":
					List<string> lines = new List<string>();
					foreach (KeyValuePair<string, string> kv in PlayerPrefs.All()) lines.Add(kv.Key + " = " + kv.Value);
					lines.Sort(StringComparer.Ordinal);
					foreach (string l in lines) mOut.WriteLine(l);
					break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}
	}
}
