/*
 * Exercises the sound helpers of Common against a TestHost, and each test disposes its own host at
 * the end. Sounds are played by table key, and the host is stepped before its recorded Sounds list
 * is read. Playback is then queried, stopped, paused or resumed either by key or by the returned
 * id. Other tests cover a 3D play onto a GameObject's AudioSource and the interval throttle.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void ASoundKeyPlaysItsClipUntilStopped()
	{
		using (TestHost t = new TestHost())
		{
			int id = Common.PlaySoundEffect("Main:011");
			Assert.NotEqual(-1, id);
			// The Sounds record is read only after this frame step.
			t.Host.Step();
			Assert.Equal("Main:011", t.Host.Sounds[0]);
			Assert.True(Common.IsPlaySoundEffect("Main:011"));
			Common.StopSoundEffect("Main:011");
			Assert.False(Common.IsPlaySoundEffect("Main:011"));
		}
	}

	[Fact]
	public void AShort3DSoundCallPlaysTheKeysClipOnTheObject()
	{
		using (TestHost t = new TestHost())
		{
			GameObject speaker = new GameObject("Speaker");
			Common.PlaySoundEffect3D(speaker, "Main:011");
			t.Host.Step();
			Assert.Equal("Main:011", t.Host.Sounds[0]);
			Assert.True(speaker.GetComponent<AudioSource>().isPlaying);
		}
	}

	[Fact]
	public void AMissingKeyPlaysNothingAndALaterPlayTakesOverTheKey()
	{
		using (TestHost t = new TestHost())
		{
			// A key absent from the table yields -1 and a log line rather than an exception.
			Assert.Equal(-1, Common.PlaySoundEffect("P005:003_b"));
			Assert.Contains("not found SoundEffect key:P005:003_b", t.Log);

			int first = Common.PlaySoundEffect("Main:002", 0f, true, 1f);
			int second = Common.PlaySoundEffect("Main:002", 0f, true, 1f);
			// Two ids share one key here, and stopping by key ends only the later one while the
			// first keeps playing.
			Common.StopSoundEffect("Main:002");
			Assert.False(Common.IsPlaySoundEffect(second));
			Assert.True(Common.IsPlaySoundEffect(first));

			// A paused sound reports as not playing but is still found by its id, which is what
			// lets ResumeEffect restart it.
			Common.PauseEffect(first);
			Assert.False(Common.IsPlaySoundEffect(first));
			Assert.NotNull(Common.FindSound(first));
			Common.ResumeEffect(first);
			Assert.True(Common.IsPlaySoundEffect(first));
		}
	}

	[Fact]
	public void PlayByIntervalKeepsQuietWithinTheInterval()
	{
		using (TestHost t = new TestHost())
		{
			Assert.NotEqual(-1, Common.PlaySoundEffectByInterval("Common:025", 2f));
			// One second into a two-second interval the call is refused with -1; after 2.2 seconds
			// in total it plays again.
			t.Host.Wait(1f);
			Assert.Equal(-1, Common.PlaySoundEffectByInterval("Common:025", 2f));
			t.Host.Wait(1.2f);
			Assert.NotEqual(-1, Common.PlaySoundEffectByInterval("Common:025", 2f));
		}
	}
}
