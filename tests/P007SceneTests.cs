using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The throw-and-stars game as the host loads it. The blank scene has no throw area to aim on, no
/// extent on the cake or the stars, and its drag areas keep DragObject's defaults; the tests lay
/// those out (see Lay and Throw), the rest is the scene's own code.
/// </summary>
public class P007SceneTests
{
	/// <summary>
	/// The test's layout: the throw camera stands back, the princess's hand is raised, the dog
	/// stands to her right, the throw area is a flat box whose DragObject neither follows the finger
	/// nor bobs (as the scene saves it), and the star prefab has a small collider.
	/// </summary>
	static P007Scene Lay(TestHost t)
	{
		Resources.Load<GameObject>("Entities/Items/Prefab/PR_star").AddComponent<SphereCollider>().radius = 0.2f;
		t.LoadScene("P007");
		t.Host.Find("Art/CamThrowPos").transform.position = new Vector3(4f, 1f, -8f);
		t.Host.Find("Art/Princess").transform.position = new Vector3(-1f, 0f, 0f);
		t.Host.Find("Art/Princess/Bip001 R Hand").transform.localPosition = new Vector3(0f, 1f, 0f);
		t.Host.Find("Art/1001").transform.position = new Vector3(1f, 0f, 0f);
		GameObject area = t.Host.Find("Art/EmitArea");
		area.transform.position = new Vector3(4f, 0f, 0f);
		area.AddComponent<BoxCollider>().size = new Vector3(12f, 0.02f, 6f);
		area.GetComponent<DragObject>().CanDragMove = false;
		area.GetComponent<DragObject>().NoTouchEffect = true;
		t.Host.Wait(1.5f);
		return t.Host.Find("PBase").GetComponent<P007Scene>();
	}

	/// <summary>
	/// Throws from the emit area. Once the cake flies with the parts its first launch adds
	/// (P007Scene.cs:676-681), the test gives its blank mesh an extent, so that it meets what it
	/// flies to.
	/// </summary>
	static void Throw(TestHost t, P007Scene scene)
	{
		t.Host.Drag("EmitArea", 20f, 0f, 2);
		Assert.True(t.Host.RunUntil(() => Flying(scene), 1f));
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { Vector3.one * -0.15f, Vector3.one * 0.15f };
		scene.TmpFrisbee.GetComponent<MeshCollider>().sharedMesh = mesh;
	}

	/// <summary>Picks the second cake and taps it again once it has risen; waits for the throw to be ready.</summary>
	static GameObject Begin(TestHost t, P007Scene scene)
	{
		t.Host.Tap("Frisbee002");
		t.Host.Wait(0.5f);
		t.Host.Tap("Frisbee002");
		Assert.True(t.Host.RunUntil(() => Prepared(t), 5f));
		return scene.TmpFrisbee;
	}

	static bool Prepared(TestHost t)
	{
		return t.Host.Find("Art/FullScreenDrag01").activeSelf;
	}

	static bool Flying(P007Scene scene)
	{
		return scene.TmpFrisbee.transform.parent == scene.Art.transform.parent;
	}

	static Vector3 LineEnd()
	{
		List<Vector3> points = SimpleDrawLine.Find("TargetLine").Points;
		return points[points.Count - 1];
	}

	static List<GameObject> Stars(TestHost t)
	{
		return Host.GameHost.All().FindAll(g => g.name == "PR_star(Clone)");
	}

	[Fact]
	public void TheThrowGameRunsFromTheTrayToTwentyStarsAndBackToMain()
	{
		using (TestHost t = new TestHost())
		{
			P007Scene scene = Lay(t);
			GameObject cake = Begin(t, scene);
			Assert.Equal(new[] { "Common:021", "P007:003" }, t.Host.Sounds);
			for (int round = 1; round <= 5 && scene.mThowCount < 20; round++)
			{
				t.Host.Wait(scene.mEmitCount < 3 ? 1.6f : 6.4f);
				List<GameObject> stars = Stars(t);
				Throw(t, scene);
				foreach (GameObject star in stars)
					star.transform.parent.position = cake.transform.position;
				Assert.True(t.Host.RunUntil(() => cake.transform.parent == scene.DogMouthPos.transform, 5f));
				Assert.True(t.Host.RunUntil(() => Prepared(t) || scene.mThowCount >= 20, 5f));
			}
			Assert.True(scene.mThowCount >= 20);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 15f));
			Assert.Equal(scene.mThowCount, t.Host.Sounds.FindAll(s => s == "P007:006").Count);
			Assert.Contains("P007:end", t.Host.Sounds);
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P007"));
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void TheTraySelectsACakeAndOnlyASecondTapAfterItsRiseOrTheOKButtonStarts()
	{
		using (TestHost t = new TestHost())
		{
			P007Scene scene = Lay(t);
			t.Host.Tap("Frisbee001");
			t.Host.Tap("Frisbee001");
			Assert.Equal(new[] { "Common:021" }, t.Host.Sounds);
			Assert.Equal("1", scene.TmpFrisbee.name);
			t.Host.Wait(0.5f);
			Assert.Equal(Vector3.one, t.Host.Find("UIRoot/GameIcon").transform.localScale);

			t.Host.Tap("Frisbee003");
			t.Host.Wait(0.5f);
			Transform hand = t.Host.Find("FrisbeePos").transform;
			Assert.Equal(1, hand.childCount);
			Assert.Equal("3", hand.GetChild(0).name);
			Assert.DoesNotContain("P007:003", t.Host.Sounds);

			t.Host.Tap("UIRoot/GameIcon");
			Assert.Contains("P007:003", t.Host.Sounds);
			Assert.NotNull(t.Host.Find("FrisbeePos/3/Frisbee_03(Clone)"));
			t.Host.Wait(1f);
			Assert.False(t.Host.Find("Frisbee003").collider.enabled);
			Assert.Equal(-72f, t.Host.Find("Frisbee003").transform.localPosition.y, 2);
			Assert.Equal(new Vector3(4f, 1f, -8f), Camera.main.transform.position);
		}
	}

	[Fact]
	public void DraggingAimsTheLineAndOnlyAReleaseRightOfTheMarkThrows()
	{
		using (TestHost t = new TestHost())
		{
			P007Scene scene = Lay(t);
			Begin(t, scene);
			t.Host.Press("EmitArea");
			Vector3 aim = LineEnd();
			Assert.Equal(4f, aim.x, 1);
			Assert.Equal(0.01f, aim.y, 2);
			t.Host.Move(40f, 0f);
			Assert.True(LineEnd().x > aim.x + 0.3f);
			t.Host.Wait(0.4f);
			Assert.Equal(1f, SimpleDrawLine.Find("TargetLine").Alpha, 2);

			// Left of x 0.5 the release cancels: the line hides and the area stays for another try.
			t.Host.Move(-370f, 0f);
			Assert.True(LineEnd().x < 0.5f);
			t.Host.Release();
			t.Host.Wait(1f);
			Assert.Equal(0f, SimpleDrawLine.Find("TargetLine").Alpha, 2);
			Assert.True(t.Host.Find("Art/EmitArea").activeSelf);
			Assert.Equal(0, scene.mEmitCount);
			Assert.DoesNotContain("P007:007", t.Host.Sounds);

			Vector3 hand = scene.TmpFrisbee.transform.position;
			t.Host.Drag("EmitArea", 20f, 0f, 2);
			Assert.False(t.Host.Find("Art/EmitArea").activeSelf);
			Assert.Equal(1, scene.mEmitCount);
			Assert.True(scene.mPrincess.animation.IsPlaying("Throw_03"));
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("P007:007"), 1f));
			Assert.Contains("Common:024", t.Host.Sounds);
			Assert.True(Flying(scene));
			// The flight lasts until the arc is back at the hand's height.
			P007ThrowObj arc = scene.TmpFrisbee.GetComponent<P007ThrowObj>();
			Assert.Equal(2f * arc.VerticalVelocity / arc.Gravity, scene.mThrowTime, 3);
			t.Host.Wait(0.3f);
			Assert.True(scene.TmpFrisbee.transform.position.y > hand.y);
			Assert.True(scene.TmpFrisbee.transform.position.x > hand.x);
		}
	}

	[Fact]
	public void TheDogChasesTheCakeCatchesItAndTheNextRoundBringsFourNewStars()
	{
		using (TestHost t = new TestHost())
		{
			P007Scene scene = Lay(t);
			GameObject cake = Begin(t, scene);
			Transform dog = t.Host.Find("Art/1001").transform;
			P007DogAI dogAI = dog.GetComponent<P007DogAI>();
			Throw(t, scene);
			Assert.True(t.Host.RunUntil(() => dogAI.animation.IsPlaying("Rush"), 3f));
			t.Host.Wait(0.2f);
			Assert.True(dog.position.x > 1.5f);

			Assert.True(t.Host.RunUntil(() => cake.transform.parent == scene.DogMouthPos.transform, 5f));
			Assert.Contains("P007:004", t.Host.Sounds);
			Assert.Contains("P007:009", t.Host.Sounds);
			t.Host.Step();
			Assert.Empty(cake.GetComponents<P007ThrowObj>());

			Assert.True(t.Host.RunUntil(() => Prepared(t), 5f));
			Assert.Equal(t.Host.Find("FrisbeePos").transform, cake.transform.parent);
			Assert.NotNull(SimpleDrawLine.Find("TargetLine"));
			t.Host.Wait(1.6f);
			Assert.Equal(new Vector3(1f, 0f, 0f), dog.position);
			Assert.Equal(8, Stars(t).Count);
			Assert.Equal(4, Stars(t).FindAll(s => int.Parse(s.transform.parent.name.Substring(1)) < 17).Count);
			Assert.DoesNotContain("P007:end", t.Host.Sounds);
		}
	}

	[Fact]
	public void OnlyTheCakeCollectsAStarAndEachCountsIntoTheBarWithItsSound()
	{
		using (TestHost t = new TestHost())
		{
			P007Scene scene = Lay(t);
			GameObject cake = Begin(t, scene);
			t.Host.Wait(1.6f);
			List<GameObject> stars = Stars(t);
			Assert.Equal(4, stars.Count);

			GameObject ball = new GameObject("Ball");
			ball.AddComponent<BoxCollider>().isTrigger = true;
			ball.transform.position = stars[1].transform.position;
			t.Host.Wait(0.1f);
			Assert.Equal(0, scene.mThowCount);

			Throw(t, scene);
			stars[0].transform.parent.position = cake.transform.position;
			t.Host.Step();
			Assert.Equal(1, scene.mThowCount);
			Assert.Equal(new[] { "P007:006" }, t.Host.Sounds.FindAll(s => s == "P007:006"));
			Assert.True(Vector3.Distance(stars[0].transform.parent.position, scene.mStarBrake.transform.position) < 0.1f);
			t.Host.Wait(1f);
			Assert.Null(t.Host.Find("StarPos/" + stars[0].transform.parent.name + "/PR_star(Clone)"));
			Assert.InRange(t.Host.Find("UIRoot/Slider").GetComponent<UISlider>().value, 0.05f, 0.053f);
		}
	}
}
