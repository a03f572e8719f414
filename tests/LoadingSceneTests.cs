using UnityEngine;
using Xunit;

public class LoadingSceneTests
{
	[Fact]
	public void GotoSceneFadesThroughTheBlankSceneIntoMainAndIgnoresASecondRequest()
	{
		using (TestHost t = new TestHost())
		{
			LoadingScene.GotoScene("Main", "LoadingScene", 0.3f, 2f);
			t.Host.Step();
			t.Host.Step();
			Assert.True(PBase.IsLoading);
			GameObject loading = t.Host.Find("LoadingScene");
			Assert.True(loading.transform.Find("Loading").animation.IsPlaying("open"));

			LoadingScene.GotoScene("P002");

			// The fade-in always lasts one second before the blank scene replaces the old one.
			t.Host.Wait(0.9f);
			Assert.Equal(string.Empty, Application.loadedLevelName);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "LoadingBlankScene", 0.3f));
			float blankAt = Time.time;

			// 0.3 s later the target loads under the overlay, which stays for the minimum time.
			t.Host.Wait(0.4f);
			Assert.Contains("Loading Blank Scene: release resources.", t.Output.ToString());
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.True(PBase.IsLoading);
			Assert.True(t.Host.Find("LoadingScene") != null);

			// Minimum 2 s from the blank scene, then the one-second fade-out ends the flow.
			Assert.True(t.Host.RunUntil(() => !PBase.IsLoading, 5f));
			Assert.InRange(Time.time - blankAt, 2.9f, 3.2f);
			Assert.Null(t.Host.Find("LoadingScene"));
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.DoesNotContain("[scene] P002", t.Output.ToString());
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}
}
