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
		UnityEngine.Random.seed = 7;
		PBase.IsLoading = false;
		Host = new GameHost(mDir, Output);
	}

	public string DataDir { get { return mDir; } }

	public void Dispose()
	{
		Host.Close();
		Engine.Out = Console.Out;
		try { Directory.Delete(mDir, true); } catch (IOException) { }
	}
}
