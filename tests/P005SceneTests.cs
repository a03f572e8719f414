/*
 * Plays the P005 obstacle run through the test host and checks what it shows: logged sounds,
 * playing animations, sprite names, biscuit counts, scene loads and completion records. Most tests
 * start from LoadRun, which loads the level, moves the 49 biscuits up and out of the course and
 * empties the reward bar. The test then adds only the boxes or positions a given rule needs. Small
 * helpers read state: Reached checks that the dog stands on its target, Sprite reads a reward icon
 * and Count tallies one sound key.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// P005, the obstacle run, as the host loads it. Blank art lays every obstacle, target, biscuit and
/// the princess at the origin and gives the fences, the pipe and the skateboard's end no boxes;
/// where one step's rule needs more, the test lays it out (a box, a position, the reward bar's
/// empty start).
/// </summary>
public class P005SceneTests
{
	/// <summary>Loads P005 as TestHost.LoadScene does, lifting the biscuits off the dog's start before its first frame.</summary>
	static P005Scene LoadRun(TestHost t)
	{
		// One Step after loading lets the scene's objects exist, so the biscuits can be found and
		// moved; the second Step then runs with them out of the way.
		Application.LoadLevel("P005");
		t.Host.Step();
		// The names are built as "Biscuit0" plus i, so i 1 gives "Biscuit01" and i 12 gives
		// "Biscuit012". Heights are 50 + 2i, from 52 for i 1 up to 148 for i 49, so no two
		// biscuits share a spot.
		for (int i = 1; i <= 49; i++)
			t.Host.Find("Biscuit0" + i).transform.position = new Vector3(0f, 50f + 2f * i, 0f);
		t.Host.Step();
		t.Host.Wait(0.5f);
		// The prefab's reward bar starts empty; a blank sprite starts full.
		t.Host.Find("005RunReward(Clone)/Font").GetComponent<UISprite>().fillAmount = 0f;
		// Every test reads course state (slots, targets, counts) from the P005Scene on PBase.
		return t.Host.Find("PBase").GetComponent<P005Scene>();
	}

	static P005DogAI Dog(TestHost t)
	{
		// The dog is the object named 1001 under Art, and its P005DogAI holds the target it runs
		// to.
		return t.Host.Find("Art/1001").GetComponent<P005DogAI>();
	}

	/// <summary>The test's layout: a trigger box on the object, at x, that wide.</summary>
	static void Box(GameObject go, float x, float width)
	{
		// The box is centred at x, so a width of 0.2 at x 8 spans 7.9 to 8.1; height and depth are
		// fixed at 1.
		go.transform.position = new Vector3(x, 0f, 0f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(width, 1f, 1f);
	}

	static bool Reached(P005DogAI dog)
	{
		// Both checks are needed: bFindTarget must be set, and the dog must be within 0.01 units
		// of the target. Being close without the flag does not count.
		return dog.bFindTarget && Vector3.Distance(dog.transform.position, dog.Target.transform.position) < 0.01f;
	}

	static string Sprite(TestHost t, string icon)
	{
		return t.Host.Find("005RunReward(Clone)/" + icon).GetComponent<UISprite>().spriteName;
	}

	static int Count(List<string> sounds, string key)
	{
		// Only exact key matches are counted, and a key never logged gives 0. That is why tests
		// compare against a count taken earlier.
		return sounds.FindAll(s => s == key).Count;
	}

	[Fact]
	public void TheRunTakesEachObstacleByItsInputThenTheSkateboardToThePrincessTheRewardAndBackToMain()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			P005DogAI dog = Dog(t);
			// The first slot P01 always holds Fence01, as the shuffle test also checks through
			// mEventID[0] being 1.
			Assert.Equal("P01", scene.Fence01.transform.parent.name);
			// Biscuits 01 to 10 are placed at x 1, on the dog's path from the origin, so the run
			// collects exactly ten (checked after the loop).
			for (int i = 1; i <= 10; i++)
				t.Host.Find("Biscuit0" + i).transform.position = new Vector3(1f, 0f, 0f);
			// The skateboard's end lies ahead, and its seat on top, clear of the board's point.
			Box(t.Host.Find("SkateEndTrigger"), 8f, 0.2f);
			t.Host.Find("DogSkatePos").transform.localPosition = new Vector3(0f, 0.6f, 0f);

			// Each of the six slots is taken in turn. mEventID holds 1-based obstacle numbers,
			// hence the - 1. After the sixth slot the dog heads for SkateTarget instead of a
			// seventh slot target.
			for (int slot = 0; slot < 6; slot++)
			{
				GameObject obstacle = scene.Obstacles[scene.mEventID[slot] - 1];
				GameObject next = slot < 5 ? scene.Targets[slot + 1] : scene.SkateTarget;
				Assert.Same(scene.Targets[slot], dog.Target);
				// Each obstacle type is cleared by its own input: fences by a full-screen tap, the
				// pipe by the GameIcon button, and the remaining obstacle by tapping the stakes in
				// order.
				if (obstacle.name.StartsWith("Fences"))
				{
					// The fence's success box lies where a jump lands, past the dog's box at rest.
					Assert.True(t.Host.RunUntil(() => Reached(dog), 3f));
					// Placed at 0.5 with width 0.4, the box spans 0.3 to 0.7, clear of the dog at
					// rest at the origin.
					Box(obstacle.transform.Find("JumpSuccess").gameObject, 0.5f, 0.4f);
					dog.transform.rotation = Quaternion.identity;
					int jumps = Count(t.Host.Sounds, "P005:012");
					t.Host.Tap("FullScreenDrag");
					// One tap adds exactly one jump sound, counted against the tally taken just
					// before.
					Assert.Equal(jumps + 1, Count(t.Host.Sounds, "P005:012"));
					Assert.True(dog.animation.IsPlaying("Jump"));
				}
				else if (obstacle.name == "Pipeline")
				{
					// The pipe's own box sits at the origin, where the dog stands, which starts
					// the pipe step and its "P005:003" sound.
					Box(obstacle, 0f, 0.2f);
					Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P005:003"), 3f));
					t.Host.Wait(1.5f);
					t.Host.Tap("GameIcon");
					Assert.True(dog.animation.IsPlaying("Fall_Walk"));
					Assert.True(t.Host.RunUntil(() => dog.Target == next, 2f));
					// Once the pipe is passed, its box is disabled, so the dog cannot set it off
					// again.
					Assert.False(obstacle.GetComponent<BoxCollider>().enabled);
				}
				else
				{
					Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P005:005"), 3f));
					// Tapping Stakes03 first, out of order, must leave the dog exactly where it
					// was 0.7 s later.
					Vector3 at = dog.transform.position;
					t.Host.Tap("Stakes03");
					t.Host.Wait(0.7f);
					Assert.Equal(at, dog.transform.position);
					// Stakes 1 to 5, tapped in order, each start Jump_01, with 0.7 s allowed per
					// jump.
					for (int stake = 1; stake <= 5; stake++)
					{
						t.Host.Tap("Stakes0" + stake);
						Assert.True(dog.animation.IsPlaying("Jump_01"));
						t.Host.Wait(0.7f);
					}
				}
				// The obstacle's name is passed as the failure message, so a stalled slot names
				// its obstacle.
				Assert.True(t.Host.RunUntil(() => dog.Target == next, 4f), obstacle.name);
			}
			// All ten biscuits laid at x 1 are collected over the six slots, and the "P005:006"
			// sound is heard four times.
			Assert.Equal(10u, scene.mBisCount);
			Assert.Equal(4, Count(t.Host.Sounds, "P005:006"));

			// Swipes drive the board, up to the end box ahead.
			Assert.True(t.Host.RunUntil(() => dog.transform.parent.name == "DogSkatePos", 3f));
			// On the board the dog's box is back on its root, off the Bip01 bone.
			Assert.True(dog.GetComponent<BoxCollider>() != null);
			Assert.True(dog.transform.FindChild("Bip01").GetComponent<BoxCollider>() == null);
			GameObject board = t.Host.Find("Art/PR_skateboard");
			// Before any swipe the board moves at 1 unit per second in x, checked to 3 decimals.
			Assert.Equal(1f, board.rigidbody.velocity.x, 3);
			// The camera stands back from the course, so the board has a screen point to swipe from.
			Camera.main.transform.position = new Vector3(0f, 1f, -10f);
			// A 300 px swipe in 10 steps plays "P005:010" and raises the board's x speed into 1.7
			// to 1.8.
			t.Host.Drag("PR_skateboard", 300f, 0f, 10);
			Assert.Contains("P005:010", t.Host.Sounds);
			Assert.InRange(board.rigidbody.velocity.x, 1.7f, 1.8f);

			Assert.True(t.Host.RunUntil(() => t.Host.Find("Princess").animation.IsPlaying("Cheer"), 10f));
			// At the princess the dog is moved off the board's seat and back under Art.
			Assert.Equal("Art", dog.transform.parent.name);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("FireWork_01(Clone)") != null, 15f));
			// With 10 biscuits only the first reward icon lights. The second needs 25, as the
			// reward test shows.
			Assert.Equal("run_rewardIcon02", Sprite(t, "Icon01"));
			Assert.NotEqual("run_rewardIcon03", Sprite(t, "Icon02"));
			Assert.Contains("P005:end", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			// A finished run is recorded as one completion for dog 1001 in P005.
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P005"));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void BiscuitsTheDogTouchesCountUpOnTheCookieCounterWithAFloatingPlusOne()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			// Biscuits 01 to 03 are moved onto the dog at the origin, and a single Step collects
			// all three.
			for (int i = 1; i <= 3; i++)
				t.Host.Find("Biscuit0" + i).transform.position = Vector3.zero;
			t.Host.Step();
			Assert.Equal(3u, scene.mBisCount);
			Assert.Equal(3, Count(t.Host.Sounds, "P005:009"));
			UILabel plus = t.Host.Find("Num(Clone)").GetComponent<UILabel>();
			Assert.Equal("+1", plus.text);
			// The floating label is pure green (r 0, g 1, b 0) and reads "+1" for each biscuit.
			Assert.True(plus.color.r == 0f && plus.color.g == 1f && plus.color.b == 0f);
			// The counter label changes over the next frames, not in the same Step, so the test
			// waits up to 2 s for "3".
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "3", 2f));
			Assert.Null(t.Host.Find("Biscuit01"));
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num(Clone)") == null, 2f));

			// Only the dog's body, a dog's root ("100...") or the skateboard collects a biscuit.
			GameObject stranger = new GameObject("Stranger");
			// Unity raises trigger events only when one of the two objects has a Rigidbody, so the
			// stranger gets a kinematic one.
			stranger.AddComponent<BoxCollider>();
			stranger.AddComponent<Rigidbody>().isKinematic = true;
			stranger.transform.position = t.Host.Find("Biscuit04").transform.position;
			t.Host.Wait(0.2f);
			Assert.NotNull(t.Host.Find("Biscuit04"));
			// Moving the stranger away first means its next arrival counts as a new entry into the
			// biscuit's trigger.
			stranger.transform.position = new Vector3(5f, 0f, 0f);
			t.Host.Wait(0.2f);
			// The name "1002" starts with "100", so this time the biscuit is collected and the
			// count goes from 3 to 4.
			stranger.name = "1002";
			stranger.transform.position = t.Host.Find("Biscuit04").transform.position;
			t.Host.Wait(0.2f);
			Assert.Equal(4u, scene.mBisCount);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "4", 2f));
		}
	}

	[Fact]
	public void AfterTheSkateJumpAllBiscuitsLightTheThreeStarsCountTheCookiesDownAndCompleteTheGameOnce()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			// All 49 biscuits are placed on the dog, which brings the counter to 49 before the
			// landing.
			for (int i = 1; i <= 49; i++)
				t.Host.Find("Biscuit0" + i).transform.position = Vector3.zero;
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "49", 3f));

			// The dog lands from the skateboard jump.
			Dog(t).OnEventDogJumpToGround();
			Assert.True(t.Host.Find("Princess").animation.IsPlaying("Cheer"));
			// With 49 biscuits the highest firework, FireWork_03, appears, and all three icons
			// light.
			Assert.True(t.Host.RunUntil(() => t.Host.Find("FireWork_03(Clone)") != null, 40f));
			Assert.Equal("run_rewardIcon02", Sprite(t, "Icon01"));
			Assert.Equal("run_rewardIcon03", Sprite(t, "Icon02"));
			Assert.Equal("run_rewardIcon04", Sprite(t, "Icon03"));
			// One "P005:016" sound is played for each star that lights, three in all here.
			Assert.Equal(3, Count(t.Host.Sounds, "P005:016"));
			Assert.Contains("Common:028", t.Host.Sounds);
			// After the reward, the cookie counter counts down to "0" before the scene returns to
			// Main.
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "0", 3f));
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P005"));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void TheCourseKeepsFence01FirstShufflesTheOtherFiveIntoTheSlotsThenTheSkateboardAndThePrincess()
	{
		using (TestHost t = new TestHost())
		{
			HashSet<string> orders = new HashSet<string>();
			// Four loads in one host each record their slot order as a string such as
			// "1,4,2,6,3,5".
			for (int load = 1; load <= 4; load++)
			{
				t.LoadScene("P005");
				P005Scene scene = t.Host.Find("PBase").GetComponent<P005Scene>();
				List<int> ids = new List<int>(scene.mEventID);
				orders.Add(string.Join(",", ids));
				Assert.Equal(1, ids[0]);
				ids.Sort();
				// After sorting, the order must be exactly 1 to 6: each obstacle fills one slot,
				// with none repeated or missing.
				Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6 }, ids);
				for (int slot = 0; slot < 6; slot++)
				{
					Transform obstacle = scene.Obstacles[scene.mEventID[slot] - 1].transform;
					// Slot n's obstacle is parented under "P0n" at local zero, and its Target and
					// Tip children fill Targets[n-1] and Tips[n-1].
					Assert.Equal("P0" + (slot + 1), obstacle.parent.name);
					Assert.Equal(Vector3.zero, obstacle.localPosition);
					Assert.Same(obstacle.Find("Target").gameObject, scene.Targets[slot]);
					Assert.Same(obstacle.Find("Tip").gameObject, scene.Tips[slot]);
				}
				// Index 6 of the lists is past the six slots: the skateboard's obstacle and tip,
				// and the princess's target.
				Assert.Same(scene.Skateboard, scene.Obstacles[6]);
				Assert.Same(scene.Skateboard.transform.Find("Tip").gameObject, scene.Tips[6]);
				Assert.Same(scene.PrincessTarget, scene.Targets[6]);
				Assert.True(scene.Tips.TrueForAll(tip => !tip.activeSelf));
			}
			// At least two different orders among the four loads shows the other five obstacles
			// are shuffled.
			Assert.True(orders.Count > 1);
			Assert.Null(t.Host.Find("PBase").GetComponent<P005Scene>().ArrayRandomNoRepeatElement(5, 6));
		}
	}

	[Fact]
	public void AtAFenceATapJumpsOnceWhileThePipeButtonAndTheStakesDoNothingAndAShortJumpRunsAtTheFenceAgain()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			P005DogAI dog = Dog(t);
			Assert.True(t.Host.RunUntil(() => Reached(dog), 2f));
			t.Host.Tap("GameIcon");
			t.Host.Tap("Stakes01");
			Assert.True(dog.animation.IsPlaying("Rush"));
			Assert.Equal(Vector3.zero, dog.transform.position);

			t.Host.Tap("FullScreenDrag");
			t.Host.Tap("FullScreenDrag");
			Assert.Equal(1, Count(t.Host.Sounds, "P005:012"));
			Assert.True(dog.animation.IsPlaying("Jump"));
			Assert.True(t.Host.RunUntil(() => Reached(dog), 2f));
			Assert.True(dog.animation.IsPlaying("Rush"));
			Assert.Same(scene.Targets[0], dog.Target);
			t.Host.Tap("FullScreenDrag");
			Assert.Equal(2, Count(t.Host.Sounds, "P005:012"));
		}
	}

	[Fact]
	public void AMissedFenceIsKnockedOverWithAHitAndTheRunGoesOnToTheNextObstacle()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			P005DogAI dog = Dog(t);
			Assert.True(t.Host.RunUntil(() => Reached(dog), 2f));
			// The fence's knock box lies where the dog stands; no tap jumps it.
			Box(scene.FenceTrigger01, 0f, 0.4f);
			Assert.True(t.Host.RunUntil(() => dog.animation.IsPlaying("Hit_02"), 1f));
			Assert.Contains("P005:008", t.Host.Sounds);
			// The knocked fence piece carries a Rigidbody that is moving forward in +x.
			Rigidbody fence = scene.Fence01.transform.Find("PR_Jump_01").GetComponent<Rigidbody>();
			Assert.True(fence != null);
			Assert.True(fence.velocity.x > 0f);
			Assert.True(t.Host.RunUntil(() => dog.Target == scene.Targets[1], 3f));
			// The hit sound plays once even though the run carries on past the fence.
			Assert.Equal(1, Count(t.Host.Sounds, "P005:008"));
		}
	}

	[Fact]
	public void TheRewardLightsTwoStarsAt25AndThreeAt45AndTheFireworksFollowTheSameSteps()
	{
		// Each count runs in its own fresh host, so the stars and fireworks from 25 do not carry
		// into 45.
		foreach (uint biscuits in new uint[] { 25, 45 })
		{
			using (TestHost t = new TestHost())
			{
				P005Scene scene = LoadRun(t);
				scene.mBisCount = biscuits;
				Dog(t).OnEventDogJumpToGround();
				// 25 biscuits bring FireWork_02 and 45 bring FireWork_03. Icon03 and the third
				// star sound appear only at 45.
				string firework = biscuits == 25 ? "FireWork_02(Clone)" : "FireWork_03(Clone)";
				Assert.True(t.Host.RunUntil(() => t.Host.Find(firework) != null, 40f));
				Assert.Equal("run_rewardIcon02", Sprite(t, "Icon01"));
				Assert.Equal("run_rewardIcon03", Sprite(t, "Icon02"));
				Assert.Equal(biscuits == 45, Sprite(t, "Icon03") == "run_rewardIcon04");
				Assert.Equal(biscuits == 25 ? 2 : 3, Count(t.Host.Sounds, "P005:016"));

				if (biscuits == 25)
				{
					// The new fireworks are looked for among the children of the parent
					// FireWork_02 was placed under.
					GameObject bottom = t.Host.Find("FireWork_02(Clone)").transform.parent.gameObject;
					foreach (uint count in new uint[] { 9, 10, 24, 44 })
					{
						scene.mBisCount = count;
						scene.ShowFireEffect();
					}
					List<string> names = new List<string>();
					foreach (Transform child in bottom.transform)
						if (child.name.StartsWith("FireWork"))
							names.Add(child.name.Substring(9, 2));
					// The first "02" is the firework from the 25-biscuit landing. The remaining
					// names come from the calls with 9, 10, 24 and 44, in sibling order.
					Assert.Equal(new List<string> { "02", "01", "01", "02" }, names);
				}
			}
		}
	}

	static void CallTheDogToTheGameBox(TestHost t)
	{
		// The camera is placed where the game icon can be tapped. "Main:005" marks the dog's
		// arrival, and 1.5 s more lets the game box finish showing.
		t.LoadScene("Main");
		t.Host.Wait(0.5f);
		GameObject.Find("Art/NearCamera").transform.position = new Vector3(-0.5f, 0.6f, -1.5f);
		t.Host.Tap("GameIcon(Clone)");
		Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("Main:005"), 10f));
		t.Host.Wait(1.5f);
	}

	[Fact]
	public void TheGameBoxLetsP005InOnlyOnceOpenedAndNotCoolingDownUnlessTheGamesAreBought()
	{
		using (TestHost t = new TestHost())
		{
			CallTheDogToTheGameBox(t);
			// A game that has not been opened only plays "Common:025", and the level stays Main.
			t.Host.Tap("ScrollView/P005");
			Assert.Contains("Common:025", t.Host.Sounds);
			t.Host.Wait(1f);
			Assert.Equal("Main", Application.loadedLevelName);

			// Opened, never entered: the lock that ran out at the box's first show stays gone at the next.
			PlayerPrefs.SetInt("[GameOpened]_1001_P005", 1);
			t.Host.Tap("Goback");
			t.Host.Wait(1.5f);
			t.Host.Tap("GameIcon(Clone)");
			// Six seconds pass after reopening the box before the tap, and this time the tap
			// enters P005.
			t.Host.Wait(6f);
			t.Host.Tap("ScrollView/P005");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "P005", 10f));
			// Just after entering, the cooldown reads between 7190 and 7200.
			Assert.InRange(GameManager.Instance.QueryGameCD("P005", 7200), 7190, 7200);
		}
		using (TestHost t = new TestHost())
		{
			PlayerPrefs.SetInt("[GameOpened]_1001_P005", 1);
			// Entering the game here, before the box shows, puts the lock on P005 when it appears.
			GameManager.Instance.EnterGame(1001, PageNumber.P005);
			CallTheDogToTheGameBox(t);
			Assert.NotNull(t.Host.Find("P005/LockObj"));
			// Marking the games item as bought removes the lock within 1.2 s, and the tap then
			// enters P005.
			PhonePlatform.SetPurchased(StoreTemplate.Tem("Games").IapId, true);
			t.Host.Wait(1.2f);
			Assert.Null(t.Host.Find("P005/LockObj"));
			t.Host.Tap("ScrollView/P005");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "P005", 10f));
		}
	}

	[Fact]
	public void TheProgressBarFollowsTheDogsDistanceToThePrincess()
	{
		using (TestHost t = new TestHost())
		{
			// The test's layout, in place before the scene wakes as its scene file's would be: the
			// princess stands 10 ahead of the dog's start (blank art puts both at the origin).
			Engine.RegisterScene("P005", "PBase", null, delegate(Component none)
			{
				GameObject scene = GameObject.Find("PBase");
				scene.transform.Find("Art/PrincessPos").position = new Vector3(10f, 0f, 0f);
				scene.AddComponent<P005Scene>();
			});
			t.LoadScene("P005");
			t.Host.Wait(0.5f);
			UISlider slider = t.Host.Find("P005ProgressBar(Clone)/Slider").GetComponent<UISlider>();
			// The three readings go 0.035 at the start, 0.535 at half the distance (x 5 of 10) and
			// exactly 1 at the princess: 0.5 for each 5 units, stopping at 1.
			Assert.Equal(0.035f, slider.value, 3);
			Dog(t).transform.position = new Vector3(5f, 0f, 0f);
			t.Host.Step();
			Assert.Equal(0.535f, slider.value, 3);
			Dog(t).transform.position = new Vector3(10f, 0f, 0f);
			t.Host.Step();
			Assert.Equal(1f, slider.value);
		}
	}
}
