/*
 * Plays the P006 ball rally. A scene load brings the four balls in, a tap selects a ball, an
 * upward drag throws it, and the dog runs to hit it back while the progress bar counts the hits.
 * Helpers find a ball by its index (null once its object is gone), the dog, the bar, and count a
 * sound key. One test plays eight hits through to completion; the others check selection, the drag
 * needed to throw, the aim and re-serving a ball that is not returned.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The ball rally as the host loads P006. Blank art puts the four balls, the dog and its centre
/// spot all at the origin, so the dog's return reaches the player's side (z 2) as soon as it is hit.
/// </summary>
public class P006SceneTests
{
	static void LoadP006(TestHost t)
	{
		t.LoadScene("P006");
		// Two seconds let the balls settle at local zero; the first test shows ball 4 starting 0.6
		// below.
		t.Host.Wait(2f);
	}

	static P006Ball Ball(TestHost t, int i)
	{
		GameObject go = t.Host.Find("Ball_0" + i);
		// Null here means the ball's object has been removed, as happens to the unthrown balls.
		return go != null ? go.GetComponent<P006Ball>() : null;
	}

	static P006Dog Dog(TestHost t)
	{
		return t.Host.Find("1001").GetComponent<P006Dog>();
	}

	static P006ProgressBar Bar(TestHost t)
	{
		return t.Host.Find("P006ProgressBar(Clone)").GetComponent<P006ProgressBar>();
	}

	static int Count(TestHost t, string key)
	{
		return t.Host.Sounds.FindAll(s => s == key).Count;
	}

	[Fact]
	public void AFlickedBallIsReturnedUntilTheEighthDogHitEndsTheGame()
	{
		using (TestHost t = new TestHost())
		{
			t.LoadScene("P006");
			// Loading the scene logs a banner request from the platform layer.
			Assert.Contains("[platform] banner YOUR_ADMOB_BANNER_UNIT_ID type 5", t.Log);
			Assert.Equal(-0.6f, Ball(t, 4).transform.localPosition.y, 3);
			t.Host.Wait(2f);
			for (int i = 1; i <= 4; i++)
				Assert.Equal(Vector3.zero, Ball(t, i).transform.localPosition);

			t.Host.Tap("Ball_02");
			Assert.True(Ball(t, 2).IsSelected);
			// A 200 px upward drag in 4 steps throws the ball and plays "P006:004".
			t.Host.Drag("Ball_02", 0f, 200f, 4);
			Assert.Contains("P006:004", t.Host.Sounds);
			t.Host.Wait(0.5f);
			// Half a second after the throw, the three balls not thrown have been removed.
			Assert.Null(Ball(t, 1));
			Assert.Null(Ball(t, 3));
			Assert.Null(Ball(t, 4));

			P006ProgressBar bar = Bar(t);
			// For hits 1 to 7, the test waits for the bar to reach that count, then taps the
			// returned ball to send it back. Each tap adds one "P006:004".
			for (int hit = 1; hit < 8; hit++)
			{
				Assert.True(t.Host.RunUntil(() => bar.Value == hit, 5f));
				t.Host.Wait(0.3f);
				t.Host.Tap("Ball_02");
				Assert.Equal(hit + 1, Count(t, "P006:004"));
			}
			// The eighth hit ends the game. Completion is recorded, and P007 is opened for dog
			// 1001.
			Assert.True(t.Host.RunUntil(() => bar.Value == 8, 5f));
			Assert.Contains("P006:end", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P006"));
			Assert.True(GameManager.Instance.IsGameOpened(1001, PageNumber.P007));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void ATapSelectsOneBallAShortDragDoesNothingAndAFlickThrowsItWhereTheDogRunsToHitIt()
	{
		using (TestHost t = new TestHost())
		{
			LoadP006(t);
			// Selection moves from ball 1 to ball 3: the selected ball rises to y 0.2 and the
			// other drops back to 0. Each tap plays "Common:021".
			t.Host.Tap("Ball_01");
			t.Host.Tap("Ball_03");
			t.Host.Wait(0.4f);
			Assert.False(Ball(t, 1).IsSelected);
			Assert.True(Ball(t, 3).IsSelected);
			Assert.Equal(0f, Ball(t, 1).transform.localPosition.y, 3);
			Assert.Equal(0.2f, Ball(t, 3).transform.localPosition.y, 3);
			Assert.Equal(2, Count(t, "Common:021"));

			// A 50 px drag neither throws the ball nor selects it, while 200 px does.
			t.Host.Drag("Ball_04", 0f, 50f, 4);
			Assert.Equal(0, Count(t, "P006:004"));
			Assert.False(Ball(t, 4).IsSelected);

			// Thrown unselected, aimed 150 px left: 1.5 units left of the ball, just in front of the dog.
			t.Host.Drag("Ball_04", -150f, 200f, 4);
			P006Ball ball = Ball(t, 4);
			Vector3 target = ball.TargetPos;
			Assert.Equal(new Vector3(-1.5f, 1f, -0.2f), target);
			t.Host.Step();
			P006Dog dog = Dog(t);
			Assert.True(dog.animation.IsPlaying("Rush"));
			Assert.True(dog.AnimationSpeed > 0f);

			P006ProgressBar bar = Bar(t);
			Assert.True(t.Host.RunUntil(() => bar.Value == 1, 5f));
			Assert.Null(Ball(t, 3));
			// The dog's x ends at the target's -1.5, and it hits the ball exactly at the target.
			Assert.Equal(-1.5f, dog.transform.position.x, 3);
			// The dog hits when Launch's flight time runs out: the ball is at the target's height.
			Assert.True(Vector3.Distance(target, ball.transform.position) < 0.001f);
		}
	}

	[Fact]
	public void AnUnreturnedBallIsServedAgainAndEachDogHitFillsTheBar()
	{
		using (TestHost t = new TestHost())
		{
			LoadP006(t);
			t.Host.Drag("Ball_01", 0f, 200f, 4);
			P006ProgressBar bar = Bar(t);
			UISlider slider = t.Host.Find("P006ProgressBar(Clone)/Slider").GetComponent<UISlider>();
			Assert.True(t.Host.RunUntil(() => bar.Value == 1, 5f));
			t.Host.Wait(0.6f);
			// One hit of eight fills the slider to 1/8 = 0.125; two hits give 0.25.
			Assert.Equal(0.125f, slider.value, 3);

			// "P006:007" marks the re-serve. A second later the ball sits at local x 0.6 and z
			// -1.2, with y between 0.8 and 0.861.
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P006:007"), 5f));
			t.Host.Wait(1f);
			Vector3 pos = Ball(t, 1).transform.localPosition;
			Assert.Equal(0.6f, pos.x, 3);
			Assert.Equal(-1.2f, pos.z, 3);
			Assert.InRange(pos.y, 0.8f, 0.861f);

			// Tapping the re-served ball throws it again, which makes the second "P006:004" of the
			// game.
			t.Host.Tap("Ball_01");
			Assert.Equal(2, Count(t, "P006:004"));
			Assert.True(t.Host.RunUntil(() => bar.Value == 2, 5f));
			t.Host.Wait(0.6f);
			Assert.Equal(0.25f, slider.value, 3);
			Assert.False(bar.IsCompleted());
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}
}
