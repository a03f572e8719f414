using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A host on a fresh save folder, its output kept; the engine is shared, so tests run one at a time.</summary>
public class TestHost : IDisposable
{
	public readonly GameHost Host;
	public readonly StringWriter Output = new StringWriter();
	readonly string mDir;

	public TestHost()
	{
		mDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(mDir);
		PBase.IsLoading = false;
		PopupBoxBase.PopupCount = 0;
		PhonePlatform.Reset();
		GameManager.Instance.LastNeedShowIcons.Clear();
		GameManager.Instance.CurrentTipsCount = 0;
		Host = new GameHost(mDir, Output);
	}

	/// <summary>Loads a scene made of one entry object with the given script (a framework test's own scene).</summary>
	public T Load<T>(string entryName = "PBase") where T : Component
	{
		Engine.RegisterScene("Test", entryName, typeof(T), null);
		Application.LoadLevel("Test");
		Host.Step();
		Host.Step();
		return Host.Find(entryName).GetComponent<T>();
	}

	/// <summary>Loads a scene of the table, as the game would reach it, and lets it start.</summary>
	public void LoadScene(string name)
	{
		Application.LoadLevel(name);
		Host.Step();
		Host.Step();
	}

	public string Log { get { return Output.ToString(); } }

	public string DataDir { get { return mDir; } }

	public void Dispose()
	{
		Host.Close();
		Engine.Out = Console.Out;
		try { Directory.Delete(mDir, true); } catch (IOException) { }
	}
}
