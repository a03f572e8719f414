using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Named lines of points (P007's aiming line): drawn, faded in and out, all cleared at once.
/// </summary>
public static class SimpleDrawLine
{
	public class Line
	{
		public List<Vector3> Points = new List<Vector3>();
		/// <summary>Opacity, 0 hidden to 1 shown.</summary>
		public float Alpha { get; set; }
	}

	static Dictionary<string, Line> msLines = new Dictionary<string, Line>();

	public static Line Find(string name)
	{
		Line line;
		return msLines.TryGetValue(name, out line) ? line : null;
	}

	public static void Create(string name)
	{
		Line line = new Line();
		line.Alpha = 1f;
		msLines[name] = line;
	}

	public static void Draw(string name, List<Vector3> points)
	{
		Line line = Find(name);
		if (line != null)
		{
			line.Points = new List<Vector3>(points);
		}
	}

	public static void Show(string name, float duration)
	{
		Fade(name, 1f, duration);
	}

	public static void Hide(string name, float duration)
	{
		Fade(name, 0f, duration);
	}

	static void Fade(string name, float alpha, float duration)
	{
		Line line = Find(name);
		if (line == null)
		{
			return;
		}
		HOTween.Kill(line);
		HOTween.To(line, duration, new TweenParms().Prop("Alpha", alpha).Ease(EaseType.Linear));
	}

	/// <summary>The texture's flow along the line: nothing here draws the line's texture.</summary>
	public static void PlayTexFlow(string name, float speed)
	{
	}

	public static void Clear()
	{
		foreach (Line line in msLines.Values)
		{
			HOTween.Kill(line);
		}
		msLines.Clear();
	}
}
