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
		Application.LoadLevel("P005");
		t.Host.Step();
		for (int i = 1; i <= 49; i++)
			t.Host.Find("Biscuit0" + i).transform.position = new Vector3(0f, 50f + 2f * i, 0f);
		t.Host.Step();
		t.Host.Wait(0.5f);
		// The prefab's reward bar starts empty; a blank sprite starts full.
		t.Host.Find("005RunReward(Clone)/Font").GetComponent<UISprite>().fillAmount = 0f;
		return t.Host.Find("PBase").GetComponent<P005Scene>();
	}

	static P005DogAI Dog(TestHost t)
	{
		return t.Host.Find("Art/1001").GetComponent<P005DogAI>();
	}

	/// <summary>The test's layout: a trigger box on the object, at x, that wide.</summary>
	static void Box(GameObject go, float x, float width)
	{
		go.transform.position = new Vector3(x, 0f, 0f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(width, 1f, 1f);
	}

	static bool Reached(P005DogAI dog)
	{
		return dog.bFindTarget && Vector3.Distance(dog.transform.position, dog.Target.transform.position) < 0.01f;
	}

	static string Sprite(TestHost t, string icon)
	{
		return t.Host.Find("005RunReward(Clone)/" + icon).GetComponent<UISprite>().spriteName;
	}

	static int Count(List<string> sounds, string key)
	{
		return sounds.FindAll(s => s == key).Count;
	}

	[Fact]
	public void TheRunTakesEachObstacleByItsInputThenTheSkateboardToThePrincessTheRewardAndBackToMain()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			P005DogAI dog = Dog(t);
			Assert.Equal("P01", scene.Fence01.transform.parent.name);
			for (int i = 1; i <= 10; i++)
				t.Host.Find("Biscuit0" + i).transform.position = new Vector3(1f, 0f, 0f);
			// The skateboard's end lies ahead, and its seat on top, clear of the board's point.
			Box(t.Host.Find("SkateEndTrigger"), 8f, 0.2f);
			t.Host.Find("DogSkatePos").transform.localPosition = new Vector3(0f, 0.6f, 0f);

			for (int slot = 0; slot < 6; slot++)
			{
				GameObject obstacle = scene.Obstacles[scene.mEventID[slot] - 1];
				GameObject next = slot < 5 ? scene.Targets[slot + 1] : scene.SkateTarget;
				Assert.Same(scene.Targets[slot], dog.Target);
				if (obstacle.name.StartsWith("Fences"))
				{
					// The fence's success box lies where a jump lands, past the dog's box at rest.
					Assert.True(t.Host.RunUntil(() => Reached(dog), 3f));
					Box(obstacle.transform.Find("JumpSuccess").gameObject, 0.5f, 0.4f);
					dog.transform.rotation = Quaternion.identity;
					int jumps = Count(t.Host.Sounds, "P005:012");
					t.Host.Tap("FullScreenDrag");
					Assert.Equal(jumps + 1, Count(t.Host.Sounds, "P005:012"));
					Assert.Equal("Jump", dog.CurAnimation);
				}
				else if (obstacle.name == "Pipeline")
				{
					Box(obstacle, 0f, 0.2f);
					Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P005:003"), 3f));
					t.Host.Wait(1.5f);
					t.Host.Tap("GameIcon");
					Assert.Equal("Fall_Walk", dog.CurAnimation);
					Assert.True(t.Host.RunUntil(() => dog.Target == next, 2f));
					Assert.False(obstacle.GetComponent<BoxCollider>().enabled);
				}
				else
				{
					Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P005:005"), 3f));
					Vector3 at = dog.transform.position;
					t.Host.Tap("Stakes03");
					t.Host.Wait(0.7f);
					Assert.Equal(at, dog.transform.position);
					for (int stake = 1; stake <= 5; stake++)
					{
						t.Host.Tap("Stakes0" + stake);
						Assert.Equal("Jump_01", dog.CurAnimation);
						t.Host.Wait(0.7f);
					}
				}
				Assert.True(t.Host.RunUntil(() => dog.Target == next, 4f), obstacle.name);
			}
			Assert.Equal(10u, scene.mBisCount);
			Assert.Equal(4, Count(t.Host.Sounds, "P005:006"));

			// Swipes drive the board, up to the end box ahead.
			Assert.True(t.Host.RunUntil(() => dog.transform.parent.name == "DogSkatePos", 3f));
			GameObject board = t.Host.Find("Art/PR_skateboard");
			Assert.Equal(1f, board.rigidbody.velocity.x, 3);
			// The camera stands back from the course, so the board has a screen point to swipe from.
			Camera.main.transform.position = new Vector3(0f, 1f, -10f);
			t.Host.Drag("PR_skateboard", 300f, 0f, 10);
			Assert.Contains("P005:010", t.Host.Sounds);
			Assert.InRange(board.rigidbody.velocity.x, 1.7f, 1.8f);

			Assert.True(t.Host.RunUntil(() => t.Host.Find("Princess").GetComponent<P005PrincessAI>().CurAnimation == "Cheer", 10f));
			Assert.Equal("Art", dog.transform.parent.name);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("FireWork_01(Clone)") != null, 15f));
			Assert.Equal("run_rewardIcon02", Sprite(t, "Icon01"));
			Assert.NotEqual("run_rewardIcon03", Sprite(t, "Icon02"));
			Assert.Contains("P005:end", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P005"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void BiscuitsTheDogTouchesCountUpOnTheCookieCounterWithAFloatingPlusOne()
	{
		using (TestHost t = new TestHost())
		{
			P005Scene scene = LoadRun(t);
			for (int i = 1; i <= 3; i++)
				t.Host.Find("Biscuit0" + i).transform.position = Vector3.zero;
			t.Host.Step();
			Assert.Equal(3u, scene.mBisCount);
			Assert.Equal(3, Count(t.Host.Sounds, "P005:009"));
			UILabel plus = t.Host.Find("Num(Clone)").GetComponent<UILabel>();
			Assert.Equal("+1", plus.text);
			Assert.True(plus.color.r == 0f && plus.color.g == 1f && plus.color.b == 0f);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "3", 2f));
			Assert.Null(t.Host.Find("Biscuit01"));
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num(Clone)") == null, 2f));

			// Only the dog's body, a dog's root ("100...") or the skateboard collects a biscuit.
			GameObject stranger = new GameObject("Stranger");
			stranger.AddComponent<BoxCollider>();
			stranger.AddComponent<Rigidbody>().isKinematic = true;
			stranger.transform.position = t.Host.Find("Biscuit04").transform.position;
			t.Host.Wait(0.2f);
			Assert.NotNull(t.Host.Find("Biscuit04"));
			stranger.transform.position = new Vector3(5f, 0f, 0f);
			t.Host.Wait(0.2f);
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
			for (int i = 1; i <= 49; i++)
				t.Host.Find("Biscuit0" + i).transform.position = Vector3.zero;
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "49", 3f));

			// The dog lands from the skateboard jump.
			Dog(t).OnEventDogJumpToGround();
			Assert.Equal("Cheer", t.Host.Find("Princess").GetComponent<P005PrincessAI>().CurAnimation);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("FireWork_03(Clone)") != null, 40f));
			Assert.Equal("run_rewardIcon02", Sprite(t, "Icon01"));
			Assert.Equal("run_rewardIcon03", Sprite(t, "Icon02"));
			Assert.Equal("run_rewardIcon04", Sprite(t, "Icon03"));
			Assert.Equal(3, Count(t.Host.Sounds, "P005:016"));
			Assert.Contains("Common:028", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("Num").GetComponent<UILabel>().text == "0", 3f));
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P005"));
			Assert.Empty(Engine.Errors);
		}
	}
}
