/*
 * Plays the feeding scene through the test host: each fact calls LoadP003 first, then taps or
 * drags tray items and follows the food, the bowl and the hearts by the sound keys heard, the
 * bar's value and where things stand. FoodOnTable and Land depend on that layout: food lands on
 * the laid-out ground and is held there by making it kinematic. The bar is read in quarters per
 * feeding, and in twelfths per heart.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The feeding game as the host loads it. The blank scene has no table and no ground, and the
/// stand-in's physics has no collision response, so where a step needs them the test lays out its
/// own: a camera standing back from the table, the table (FoodEndPos), a collider named "Ground"
/// the thrown food lands on, and the table's hold on the food once it has landed.
/// </summary>
public class P003SceneTests
{
	static readonly Vector3 Table = new Vector3(0f, 0.3f, -1.5f);

	/// <summary>
	/// The table is a parameter so that one fact can set it down close to the dog.
	/// </summary>
	static void LoadP003(TestHost t, Vector3 table)
	{
		t.LoadScene("P003");
		// Placed straight after the load, before the wait, so no frame of the scene runs with the
		// default camera.
		Camera.main.transform.position = new Vector3(0f, 1f, -3f);
		GameObject.Find("Art/FoodEndPos").transform.position = table;
		GameObject ground = new GameObject("Ground");
		ground.transform.parent = GameObject.Find("Art").transform;
		// A 1-unit-high box centred at y -1 puts the ground's top face at y -0.5, spread 10 by 10
		// around the origin.
		ground.transform.position = new Vector3(0f, -1f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
		t.Host.Wait(1f);
	}

	static int Count(TestHost t, string sound)
	{
		return t.Host.Sounds.FindAll(s => s == sound).Count;
	}

	/// <summary>
	/// Gives the food 1.5 s to reach the table, then finds its clone there. A tag of 1 gives
	/// "PR_DogFood_01(Clone)"; the result is null if the food is not there.
	/// </summary>
	static GameObject FoodOnTable(TestHost t, int tag)
	{
		t.Host.Wait(1.5f);
		return t.Host.Find("FoodEndPos/PR_DogFood_0" + tag + "(Clone)");
	}

	/// <summary>Lets the thrown food land on the ground, where the table's hold keeps it.</summary>
	static void Land(TestHost t, GameObject food, int landings)
	{
		// landings is the number of P003:011 sounds heard before this throw, so the run waits for
		// one more. The second feeding therefore passes 1.
		Assert.True(t.Host.RunUntil(() => Count(t, "P003:011") > landings, 5f));
		// With no collision response, only kinematic keeps the landed food from falling on through
		// the ground.
		food.rigidbody.isKinematic = true;
	}

	static UISlider Bar()
	{
		return GameObject.Find("UIRoot/Slider").GetComponent<UISlider>();
	}

	[Fact]
	public void FourFeedingsFillTheBarThenTheDogEnjoysAndTheGameIsRecorded()
	{
		using (TestHost t = new TestHost())
		{
			LoadP003(t, Table);
			Assert.Equal(Vector3.zero, GameObject.Find("P003GameBox(Clone)/Background").transform.localPosition);

			t.Host.Tap("Food001(Clone)");
			GameObject food = FoodOnTable(t, 1);
			Assert.True(Vector3.Distance(Table, food.transform.position) < 0.1f);
			t.Host.Drag("PR_DogFood_01(Clone)", 0f, 200f, 5);
			Assert.Equal("P003:014", t.Host.Sounds[t.Host.Sounds.Count - 1]);
			Land(t, food, 0);
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P003:005"), 5f));
			t.Host.Wait(10f);
			// Unity's == reports a destroyed object as null, so this holds once the food has been
			// eaten.
			Assert.True(food == null);
			// Each feeding fills a quarter: 0.25, 0.5, 0.75, and the fourth ends the game.
			Assert.Equal(0.25f, Bar().value, 3);
			Assert.Equal(Vector3.zero, GameObject.Find("P003GameBox(Clone)/Background").transform.localPosition);

			t.Host.Drag("Food002(Clone)", 0f, 150f, 5);
			food = FoodOnTable(t, 2);
			t.Host.Drag("PR_DogFood_02(Clone)", 0f, 200f, 5);
			Land(t, food, 1);
			t.Host.Wait(12f);
			Assert.Equal(0.5f, Bar().value, 3);

			t.Host.Tap("Food006(Clone)");
			// The water item needs no throw: P003:010 is heard once the dog has drunk, as the bowl
			// fact shows.
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P003:010"), 15f));
			t.Host.Wait(12f);
			Assert.Equal(0.75f, Bar().value, 3);

			t.Host.Tap("Food008(Clone)");
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P003:end"), 30f));
			P003DogAI dog = GameObject.Find("Art/1001").GetComponent<P003DogAI>();
			Assert.True(t.Host.RunUntil(() => dog.animation.IsPlaying("Enjoy"), 2f));
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P003"));
			Assert.True(GameManager.Instance.IsGameOpened(1001, PageNumber.P004));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void TheTrayPicksOnATapOrAnUpwardSwipeAndNotWhileAFeedingIsUnderWay()
	{
		using (TestHost t = new TestHost())
		{
			LoadP003(t, Table);
			// Neither a sideways drag nor a 60 px lift picks the item, and the swap taps that
			// follow pick nothing either: no P003:012 is heard.
			t.Host.Drag("Food001(Clone)", 150f, 0f, 5);
			t.Host.Drag("Food001(Clone)", 0f, 60f, 5);
			t.Host.Wait(1f);
			// While the drawer slides its items take no touch.
			t.Host.Tap("SwapButton");
			t.Host.Tap("Food002(Clone)");
			t.Host.Wait(1f);
			t.Host.Tap("SwapButton");
			t.Host.Wait(1f);
			Assert.DoesNotContain("P003:012", t.Host.Sounds);

			t.Host.Drag("Food001(Clone)", 0f, 150f, 5);
			// With the first pick under way, these taps are ignored. One pick sound is heard, no
			// second food appears and the water stays at the origin.
			t.Host.Tap("Food002(Clone)");
			t.Host.Tap("Food006(Clone)");
			t.Host.Wait(1.5f);
			Assert.Equal(1, Count(t, "P003:012"));
			Assert.NotNull(t.Host.Find("PR_DogFood_01(Clone)"));
			Assert.Null(t.Host.Find("PR_DogFood_02(Clone)"));
			Assert.Equal(Vector3.zero, GameObject.Find("Art/PR_DogWater_01").transform.position);
		}
	}

	[Fact]
	public void FoodLiftedMoreThanAThirdIsThrownHarderAndHeldNearTwoUnitsHigh()
	{
		using (TestHost t = new TestHost())
		{
			LoadP003(t, Table);
			t.Host.Tap("Food001(Clone)");
			GameObject food = FoodOnTable(t, 1);
			t.Host.Press("PR_DogFood_01(Clone)");
			for (int i = 0; i < 10; i++)
				t.Host.Move(0f, 150f);
			// The highest point is tracked across 60 single steps while the finger holds the food
			// up.
			float top = 0f;
			for (int i = 0; i < 60; i++)
			{
				t.Host.Step();
				top = Mathf.Max(top, food.transform.position.y);
			}
			// Update clamps at 2; the stand-in's physics step after Update may lift it a little more.
			Assert.InRange(top, 1.9f, 2.1f);
			t.Host.Release();
			// Lifted high, the release throws at about 4 along z, against about 1.2 for a plain
			// tap on the food below.
			Assert.InRange(food.rigidbody.velocity.z, 3.9f, 4.1f);
			Land(t, food, 0);
			t.Host.Wait(15f);

			t.Host.Tap("Food002(Clone)");
			food = FoodOnTable(t, 2);
			t.Host.Tap("PR_DogFood_02(Clone)");
			Assert.InRange(food.rigidbody.velocity.z, 1.1f, 1.3f);
		}
	}

	[Fact]
	public void FoodLandingByTheDogIsEatenFromItsFrontAfterATurn()
	{
		using (TestHost t = new TestHost())
		{
			// The table is moved 0.9 closer to the dog than the default Table.
			LoadP003(t, new Vector3(0f, 0.3f, -0.6f));
			t.Host.Tap("Food003(Clone)");
			GameObject food = FoodOnTable(t, 3);
			t.Host.Tap("PR_DogFood_03(Clone)");
			Land(t, food, 0);
			P003DogAI dog = GameObject.Find("Art/1001").GetComponent<P003DogAI>();
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P003:005"), 5f));
			// The dog eats standing 0.35 along z past the food, turned to 180 degrees to face it.
			Assert.True(Vector3.Distance(food.transform.position + new Vector3(0f, 0f, 0.35f), dog.transform.position) < 0.01f);
			Assert.Equal(180f, dog.transform.eulerAngles.y, 1);
		}
	}

	[Fact]
	public void APourFillsTheBowlToItsBrimAndDrinkingEmptiesIt()
	{
		using (TestHost t = new TestHost())
		{
			LoadP003(t, Table);
			// The test's layout: the bowl's liquid stands in the pour's flow.
			GameObject.Find("Art/PourPos").transform.position = new Vector3(0f, 1f, 0f);
			GameObject.Find("Art/DishPos").transform.position = new Vector3(0f, 1f, 1f);
			GameObject liquid = GameObject.Find("PR_DogBowl/Liquid");
			liquid.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
			LBFluidWave fluid = liquid.GetComponent<LBFluidWave>();
			MeshRenderer mesh = liquid.GetComponent<MeshRenderer>();
			Assert.False(mesh.enabled);

			t.Host.Tap("Food006(Clone)");
			// The height passes 2.8 and is still under 2.9 two seconds later, so the pour stops at
			// the brim.
			Assert.True(t.Host.RunUntil(() => fluid.BaseHeight > 2.8f, 5f));
			Assert.True(mesh.enabled);
			t.Host.Wait(2f);
			Assert.InRange(fluid.BaseHeight, 2.8f, 2.9f);

			// Drinking hides the liquid and brings its height back to zero.
			Assert.True(t.Host.RunUntil(() => !mesh.enabled, 15f));
			Assert.True(fluid.BaseHeight <= 0.001f);
			Assert.Contains("P003:010", t.Host.Sounds);
		}
	}

	[Fact]
	public void ATappedHeartFliesToTheBarAndFillsATwelfthOfIt()
	{
		using (TestHost t = new TestHost())
		{
			LoadP003(t, Table);
			t.Host.Tap("Food006(Clone)");
			Assert.True(t.Host.RunUntil(() => t.Host.Find("HeartRoot/heartGet(Clone)") != null, 20f));
			t.Host.Tap("HeartRoot/heartGet(Clone)");
			t.Host.Wait(1f);
			Assert.Contains("P004:030", t.Host.Sounds);
			// One tapped heart adds 1/12. The other two arrive by themselves: 3 × 1/12 = 0.25, the
			// quarter one feeding adds.
			Assert.Equal(1f / 12f, Bar().value, 3);
			Assert.Equal(2, GameObject.Find("HeartRoot").transform.childCount);
			t.Host.Wait(4f);
			Assert.Equal(0.25f, Bar().value, 3);
			Assert.Equal(0, GameObject.Find("HeartRoot").transform.childCount);
		}
	}
}
