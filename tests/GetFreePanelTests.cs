/*
 * Drives the free-dog panel for dog 1002. The label shows watched videos out of 25, and the
 * connecting view gives way to the watch button once a reward video is ready. Only videos that
 * reward raise DOG_VIDEO_TIMES.
 */
using UnityEngine;
using Xunit;

public class GetFreePanelTests
{
	[Fact]
	public void WatchedVideosCountOnlyWhenTheyRewardAndEnoughOfThemGetTheDog()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			int got = 0;
			ED_Void listener = () => got++;
			GetFreePanel.OnDogGetFreeCallback += listener;
			// The static callback is removed in finally, so a failed assert does not leave the
			// listener attached for later tests.
			try
			{
				GetFreePanel.Popup("1002");
				t.Host.Wait(0.5f);
				Assert.Equal("0/25", t.Host.Find("Times").GetComponent<UILabel>().text);
				Assert.True(t.Host.Find("connecting").activeSelf);
				Assert.False(t.Host.Find("watch").activeSelf);

				// A video that is ready but does not reward leaves the count at 0.
				PhonePlatform.SetRewardVideos(true, false);
				t.Host.Wait(1.1f);
				Assert.True(t.Host.Find("watch").activeSelf);
				t.Host.Tap("watch");
				Assert.Equal(0, PlayerPrefs.GetInt("DOG_VIDEO_TIMES", 0));

				PhonePlatform.SetRewardVideos(true, true);
				t.Host.Tap("watch");
				Assert.Equal(1, PlayerPrefs.GetInt("DOG_VIDEO_TIMES", 0));
				Assert.Equal("1/25", t.Host.Find("Times").GetComponent<UILabel>().text);
				PhonePlatform.SetRewardVideos(true, false);
				t.Host.Tap("watch");
				Assert.Equal(1, PlayerPrefs.GetInt("DOG_VIDEO_TIMES", 0));

				// With the count set past 25 by hand, the get button appears within about a
				// second. Claiming fires the callback once, marks 1002 as free, leaves the count
				// at 1 and closes the panel with no popup open.
				PlayerPrefs.SetInt("DOG_VIDEO_TIMES", 26);
				t.Host.Wait(1.1f);
				Assert.True(t.Host.Find("get").activeSelf);
				t.Host.Tap("get");
				Assert.Equal(1, got);
				Assert.True(GetFreePanel.IsGetfreeDog("1002"));
				Assert.Equal(1, PlayerPrefs.GetInt("DOG_VIDEO_TIMES", 0));
				t.Host.Wait(0.5f);
				Assert.Null(t.Host.Find("GetFreePanel(Clone)"));
				Assert.Equal(0, PopupBoxBase.PopupCount);
			}
			finally { GetFreePanel.OnDogGetFreeCallback -= listener; }
		}
	}
}
