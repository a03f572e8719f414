using UnityEngine;
using Xunit;

/// <summary>
/// The play scene as the host loads it. The blank scene has no activity nodes, no menu items, a
/// full progress bar and its objects all at the origin, so each test lays out what the rules it
/// checks need (see LayOutAndLoad); the node animations' Finish and EffectStop events, which blank clips
/// do not carry, are sent to their AniEventReceiver by the test.
/// </summary>
public class P004SceneTests
{
	/// <summary>
	/// The test's layout, made before the load because the scene reads it when it wakes: the
	/// activity nodes Node_01..05 under AnimationEventController, the open-cup animation under a
	/// node of its own (the scene moves that parent to the chosen cup), the cups at x -0.5, 0, 0.5
	/// (they are renamed by x after each swap) and a main camera with a parent to go back to
	/// after an activity. Then, before the game starts, the menu items 01..05, an empty bar and the
	/// inspector's cup and food offsets.
	/// </summary>
	static P004Scene LayOutAndLoad(TestHost t)
	{
		GameObject art = Engine.MakePlaceholder("Art");
		Object.DontDestroyOnLoad(art);
		for (int i = 1; i <= 5; i++)
			art.transform.Find("AnimationEventController/Node_0" + i);
		art.transform.Find("OpenCupNode/OpenCup");
		for (int i = 1; i <= 3; i++)
			art.transform.Find("CupRoot/0" + i).localPosition = new Vector3(0.5f * (i - 2), 0f, 0f);
		GameObject cam = art.transform.Find("CameraRig/Main Camera").gameObject;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		Application.LoadLevel("P004");
		t.Host.Step();
		for (int i = 1; i <= 5; i++)
			GameObject.Find("UI Root/ScrollView/Items").transform.Find("0" + i);
		t.Host.Step();
		Bar().value = 0f;
		P004Scene scene = t.Host.Find("PBase").GetComponent<P004Scene>();
		for (int i = 0; i < 3; i++)
		{
			scene.mCupOffset.Add(new Vector3(0f, 0f, -0.3f));
			scene.mFoodOffset.Add(new Vector3(0f, 0f, -0.3f));
		}
		t.Host.Wait(1f);
		return scene;
	}

	/// <summary>The layout outlives the scene; the test takes it away.</summary>
	static void DropLayout(TestHost t)
	{
		Object.DestroyImmediate(t.Host.Find("Art"));
	}

	static int Count(TestHost t, string sound)
	{
		return t.Host.Sounds.FindAll(s => s == sound).Count;
	}

	static UISlider Bar()
	{
		return GameObject.Find("Progressbar").GetComponent<UISlider>();
	}

	static GameObject Node(TestHost t, string item)
	{
		return t.Host.Find("AnimationEventController/Node_" + item);
	}

	static AniEventReceiver Receiver(TestHost t, string item)
	{
		return Node(t, item).transform.Find("dog controller").GetComponent<AniEventReceiver>();
	}

	/// <summary>The bar comes to rest at the value (a heart's tween only passes through it).</summary>
	static bool BarReaches(TestHost t, float value)
	{
		System.Func<bool> at = () => Mathf.Abs(Bar().value - value) < 1E-5f;
		if (!t.Host.RunUntil(at, 10f))
			return false;
		t.Host.Wait(0.1f);
		return at();
	}

	/// <summary>An activity played through its node: the item tapped, the node's Finish event sent.</summary>
	static void PlayActivity(TestHost t, string item)
	{
		t.Host.Tap("Items/" + item);
		Assert.True(t.Host.RunUntil(() => Node(t, item).activeSelf, 5f));
		Receiver(t, item).Finish();
	}

	/// <summary>Runs until the cups stop swapping and the voice asks for a guess; the swaps heard.</summary>
	static int WaitForGuess(TestHost t)
	{
		int from = t.Host.Sounds.Count;
		Assert.True(t.Host.RunUntil(() => t.Host.Sounds.IndexOf("P004:003", from) >= 0, 40f));
		return t.Host.Sounds.GetRange(from, t.Host.Sounds.Count - from).FindAll(s => s == "P004:008").Count;
	}

	static string FoodCup()
	{
		return GameObject.Find("food").transform.parent.parent.name;
	}

	[Fact]
	public void ToyCupsAndAnActivityFillTheBarAndTheGameIsRecorded()
	{
		using (TestHost t = new TestHost())
		{
			P004Dog dog = LayOutAndLoad(t).mDog;

			// The toy: two barks, the third touch starts its node animation.
			t.Host.Tap("Items/01");
			t.Host.Wait(2f);
			t.Host.Tap("PR_Toy");
			t.Host.Wait(1.2f);
			t.Host.Tap("PR_Toy");
			t.Host.Wait(1.2f);
			Assert.Equal(2, Count(t, "Common:006"));
			t.Host.Tap("PR_Toy");
			Assert.True(Node(t, "01").activeSelf);
			Assert.Equal("dog controller", dog.transform.parent.name);
			Assert.True(t.Host.Find("PR_Toy").animation.IsPlaying("01_toy"));
			Receiver(t, "01").Finish();
			Assert.Equal("DogRoot", dog.transform.parent.name);
			Assert.False(Node(t, "01").activeSelf);
			Assert.Equal(3, GameObject.Find("HeartRoot").transform.childCount);
			Assert.True(BarReaches(t, 1f / 3f));

			// The cups: the food is hidden, the cups swapped, three guesses make the step.
			t.Host.Tap("Items/02");
			for (int guess = 0; guess < 3; guess++)
			{
				WaitForGuess(t);
				t.Host.Tap("CupRoot/02/DragObject");
			}
			Assert.True(BarReaches(t, 2f / 3f));

			PlayActivity(t, "03");
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P004:end"), 10f));
			Assert.True(dog.animation.IsPlaying("Enjoy"));
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "LoadingBlankScene", 10f));
			DropLayout(t);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P004"));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void BoughtTheSessionIsFourActivitiesLong()
	{
		using (TestHost t = new TestHost())
		{
			PhonePlatform.SetPurchased(StoreTemplate.Tem("GetAll").IapId, true);
			LayOutAndLoad(t);
			string[] items = { "03", "05", "04" };
			for (int i = 0; i < 3; i++)
			{
				PlayActivity(t, items[i]);
				Assert.True(BarReaches(t, 0.25f * (i + 1)));
			}
			t.Host.Wait(4f);
			Assert.DoesNotContain("P004:end", t.Host.Sounds);
			// Dragged up and let go, an item back in the list is not chosen; tapped, it is.
			t.Host.Drag("Items/03", 0f, 300f, 10);
			t.Host.Wait(1f);
			Assert.False(Node(t, "03").activeSelf);
			PlayActivity(t, "03");
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P004:end"), 10f));
			Assert.True(BarReaches(t, 1f));
			DropLayout(t);
		}
	}

	[Fact]
	public void ARightGuessFeedsTheDogAndAddsTwoSwapsAWrongOneAddsNone()
	{
		using (TestHost t = new TestHost())
		{
			LayOutAndLoad(t);
			t.Host.Tap("Items/02");
			Assert.True(t.Host.RunUntil(() => Count(t, "P004:008") == 1, 10f));
			// A cup touched while they swap does not open: the only choose sound is the food cup's lift.
			t.Host.Tap("CupRoot/01/DragObject");
			WaitForGuess(t);
			Assert.Equal(4, Count(t, "P004:008"));
			Assert.Equal(1, Count(t, "P004:009"));

			t.Host.Tap("CupRoot/" + FoodCup() + "/DragObject");
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P004:004"), 10f));
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P004:011"), 10f));
			Assert.Equal(6, WaitForGuess(t));

			string wrong = FoodCup() == "01" ? "03" : "01";
			t.Host.Tap("CupRoot/" + wrong + "/DragObject");
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P004:005"), 10f));
			Assert.Equal(6, WaitForGuess(t));
			Assert.Equal(1, Count(t, "P004:011"));
			Assert.Equal(0f, Bar().value);
			DropLayout(t);
		}
	}

	[Fact]
	public void HeartsFillTheBarAndAreCollectedBeforeTheNextActivityStarts()
	{
		using (TestHost t = new TestHost())
		{
			LayOutAndLoad(t);
			PlayActivity(t, "05");
			t.Host.Wait(0.5f);
			t.Host.Tap("HeartRoot/heartGet(Clone)");
			Assert.Contains("P004:030", t.Host.Sounds);
			Assert.Equal(2, GameObject.Find("HeartRoot").transform.childCount);
			Assert.True(BarReaches(t, 1f / 9f));
			// The two left are collected by themselves.
			Assert.True(BarReaches(t, 1f / 3f));
			Assert.Equal(0, GameObject.Find("HeartRoot").transform.childCount);

			// The next activity starts only once the hearts still there have flown off to the bar.
			PlayActivity(t, "03");
			t.Host.Tap("Items/05");
			Assert.False(Node(t, "05").activeSelf);
			Assert.True(t.Host.RunUntil(() => Node(t, "05").activeSelf, 5f));
			Assert.Equal(0, GameObject.Find("HeartRoot").transform.childCount);
			Assert.True(BarReaches(t, 2f / 3f));
			DropLayout(t);
		}
	}

	[Fact]
	public void DuringTheBubblesATouchPlacesTheFingerColliderAndTheDogsPawPopsBubbles()
	{
		using (TestHost t = new TestHost())
		{
			P004Scene scene = LayOutAndLoad(t);
			Transform finger = GameObject.Find("BubbleCollider").transform;
			t.Host.Tap("Items/04");
			Assert.True(t.Host.RunUntil(() => Node(t, "04").activeSelf, 5f));

			t.Host.Press("PBase");
			Assert.True(finger.position.x > -10f);
			t.Host.Release();
			t.Host.Wait(0.7f);
			Assert.Equal(-10000f, finger.position.x);

			// The test's layout: a bubble emitter on the dog, aimed up at the paw's "100" box.
			GameObject bubbles = new GameObject("Bubbles");
			bubbles.transform.parent = scene.mDog.transform;
			bubbles.transform.position = scene.mDog.transform.position + Vector3.down;
			bubbles.transform.rotation = Quaternion.LookRotation(Vector3.up);
			bubbles.AddComponent<ParticleSystem>().loop = true;
			bubbles.AddComponent<P004BubbleEffect>();
			t.Host.Wait(0.1f);
			Assert.Contains("P002:011", t.Host.Sounds);
			Assert.NotNull(t.Host.Find("BubbleSmall_03(Clone)"));

			Receiver(t, "04").EffectStop();
			t.Host.Wait(0.1f);
			Assert.Null(bubbles.GetComponent<P004BubbleEffect>());
			int pops = Count(t, "P002:011");
			t.Host.Wait(0.5f);
			Assert.Equal(pops, Count(t, "P002:011"));

			Receiver(t, "04").Finish();
			t.Host.Press("PBase");
			Assert.Equal(-10000f, finger.position.x);
			t.Host.Release();
			Assert.DoesNotContain("[exception]", t.Log);
			DropLayout(t);
		}
	}
}
