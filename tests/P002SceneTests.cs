using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The bath as the host loads it. Blank art stops its first step: the comb has no teeth, PR_Branch
/// no branches, and the main camera stands on the dog. The step tests lay out what each rule counts:
/// the camera back from the dog, comb teeth, four branches, two blots and five stains in their
/// prefabs, a body for the dog's skinned mesh (the baked bubble collider), a looping shower.
/// </summary>
public class P002SceneTests
{
	static readonly Vector3 ToolPlace = new Vector3(400f, 250f, 100f);

	static Transform Prefab(string path)
	{
		return ((GameObject)Resources.Load(path)).transform;
	}

	/// <summary>Small moves that keep the finger where it is.</summary>
	static void Scrub(TestHost t, int frames)
	{
		for (int i = 0; i < frames; i++)
			t.Host.Move(i % 2 == 0 ? 3f : -3f, 0f);
	}

	/// <summary>Presses a tool in its place and brings it onto the dog at the middle of the screen.</summary>
	static void PressOntoDog(TestHost t, string tool)
	{
		t.Host.Press(tool);
		for (int i = 0; i < 10; i++)
			t.Host.Move(-40f, -25f);
	}

	static Color ColorOf(TestHost t, string name)
	{
		return t.Host.Find(name + "/" + name).renderer.material.color;
	}

	static void LoadLaidOut(TestHost t)
	{
		for (int i = 1; i <= 4; i++)
			Prefab("Entities/Items/Prefab/PR_Branch").FindChild("PR_Branch_0" + i);
		for (int i = 1; i <= 2; i++)
			Prefab("Entities/Items/Prefab/PR_Blot").FindChild("PR_Blot_0" + i);
		for (int i = 1; i <= 5; i++)
			Prefab("Entities/Items/Prefab/PR_Stains").FindChild("PR_Stains_0" + i);
		Prefab("Particles/Shower/Shower_01").GetComponent<ParticleSystem>().loop = true;
		t.LoadScene("P002");

		Camera.main.transform.position = new Vector3(0f, 0f, -2f);
		Vector3 corner = new Vector3(0.3f, 0.3f, 0.3f);
		t.Host.Find("DogRoot/1001").GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero - corner, corner } };
		for (int i = 0; i < 3; i++)
			new GameObject("Tooth").transform.parent = t.Host.Find("BathComb").transform;
		t.Host.Wait(1.5f);
	}

	static void CombAllBranches(TestHost t)
	{
		PressOntoDog(t, "BathComb");
		Scrub(t, 40);
		t.Host.Release();
		Assert.True(t.Host.RunUntil(() => t.Host.Find("BathBrush").transform.localPosition == ToolPlace, 5f));
	}

	/// <summary>Strokes from the top of the dog down: the flat foam would lie across the rays to spots above it.</summary>
	static void BrushTheDog(TestHost t)
	{
		PressOntoDog(t, "BathBrush");
		t.Host.Move(0f, 120f);
		for (int i = 0; i < 140; i++)
			t.Host.Move((i / 10) % 2 == 0 ? 12f : -12f, -1f);
		t.Host.Release();
		Assert.True(t.Host.RunUntil(() => t.Host.Find("PR_JetRose").collider.enabled, 5f));
	}

	static void ShowerTheFoam(TestHost t)
	{
		t.Host.Press("PR_JetRose");
		t.Host.Move(0f, 30f);
		SweepTheShower(t);
	}

	static void SweepTheShower(TestHost t)
	{
		for (int i = 0; i < 150; i++)
			t.Host.Move((i / 15) % 2 == 0 ? 8f : -8f, 0f);
		t.Host.Release();
		Assert.True(t.Host.RunUntil(() => t.Host.Find("BathDryer").transform.localPosition == ToolPlace, 10f));
	}

	[Fact]
	public void TheBathFromTheGameBoxStopsAtTheBlankCombAndHomeLeavesWithoutCompleting()
	{
		using (TestHost t = new TestHost())
		{
			t.LoadScene("Main");
			t.Host.Tap("GameIcon(Clone)");
			t.Host.Wait(6f);
			t.Host.Tap("ScrollView/P002");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "P002", 10f));
			t.Host.Wait(1.5f);
			Assert.Contains("P002:005", t.Host.Sounds);
			Assert.Equal(ToolPlace, t.Host.Find("BathComb").transform.localPosition);

			PressOntoDog(t, "BathComb");
			Scrub(t, 60);
			t.Host.Release();
			t.Host.Wait(3f);
			Assert.Contains("P002:004", t.Host.Sounds);
			Assert.DoesNotContain("P002:008", t.Host.Sounds);
			Assert.Equal(Vector3.zero, t.Host.Find("BathBrush").transform.localPosition);

			t.Host.Tap("but_home");
			Assert.Contains("Common:button", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(0, GameManager.Instance.QueryGameCompletedTimes(1001, "P002"));
			Assert.False(GameManager.Instance.IsGameOpened(1001, PageNumber.P001));
		}
	}

	[Fact]
	public void ABranchComesOffAtItsSecondCombHitAndFourBringTheBrush()
	{
		using (TestHost t = new TestHost())
		{
			LoadLaidOut(t);
			PressOntoDog(t, "BathComb");
			t.Host.Release();
			t.Host.Wait(0.25f);
			Assert.Contains("P002:007", t.Host.Sounds);
			GameObject marked = t.Host.Find("PR_Branch_01/waitForDelete");
			Assert.False(marked.collider.enabled);
			Assert.DoesNotContain("P002:008", t.Host.Sounds);

			t.Host.Wait(1f);
			Assert.True(marked.collider.enabled);
			CombAllBranches(t);
			Assert.Equal(4, t.Host.Sounds.FindAll(s => s == "P002:008").Count);
			Assert.Contains("P002:016", t.Host.Sounds);
			Assert.Equal(2, t.Host.Sounds.FindAll(s => s == "P002:005").Count);
			Assert.Null(t.Host.Find("Deleted"));
		}
	}

	[Fact]
	public void BrushingFoamsTheBubbleColliderUpToFiftyThenTheShowerComesDown()
	{
		using (TestHost t = new TestHost())
		{
			LoadLaidOut(t);
			CombAllBranches(t);
			Assert.NotNull(t.Host.Find("1001/BubbleCollider"));
			BrushTheDog(t);
			Assert.Contains("P002:009", t.Host.Sounds);
			Transform foam = t.Host.Find("BubbleRoot").transform;
			Assert.Equal(50, foam.childCount);
			Assert.Equal(50, foam.GetComponentsInChildren<P002Bubble>().Length);
			Assert.Null(t.Host.Find("1001/BubbleCollider"));
			Assert.Equal(-0.4f, t.Host.Find("PR_JetRose").transform.position.y, 3);
			Assert.Equal(0.5f, ColorOf(t, "PR_Blot_01").a, 3);
		}
	}

	[Fact]
	public void WaterPopsTheFoamWashesTheBlotsAndWipesTheFogThenTheDryerComes()
	{
		using (TestHost t = new TestHost())
		{
			LoadLaidOut(t);
			CombAllBranches(t);
			BrushTheDog(t);
			Transform foam = t.Host.Find("BubbleRoot").transform;
			t.Host.Press("PR_JetRose");
			t.Host.Move(0f, 30f);
			Scrub(t, 6);
			Assert.Contains("P002:013", t.Host.Sounds);
			Assert.True(t.Host.Find("CleanEffect").activeInHierarchy);
			// A bubble the water hits shrinks away; it counts as gone only once it has.
			int hit = Array.FindAll(foam.GetComponentsInChildren<BoxCollider>(), c => !c.enabled).Length;
			Assert.InRange(hit, 3, 15);
			Assert.Equal(50, foam.childCount);
			SweepTheShower(t);
			Assert.Equal(0f, ColorOf(t, "PR_Blot_02").a, 3);
			Assert.Equal(1f, ColorOf(t, "PR_Stains_05").a, 3);
			Assert.Equal(0.5f, t.Host.Find("CleanEffect").renderer.material.color.a, 3);
			string[] after = { "P002:016", "P002:015", "P002:005" };
			Assert.Equal(after, t.Host.Sounds.GetRange(t.Host.Sounds.Count - 3, 3).ToArray());

			t.Host.Press("CleanEffect");
			Scrub(t, 3);
			t.Host.Release();
			Assert.Contains("P002:014", t.Host.Sounds);
			t.Host.Wait(10f);
			Assert.False(t.Host.Find("CleanEffect").activeInHierarchy);
		}
	}

	[Fact]
	public void DryingTheHeadThenTheBodyCleansFiveStainsAndCompletesTheBath()
	{
		using (TestHost t = new TestHost())
		{
			LoadLaidOut(t);
			CombAllBranches(t);
			BrushTheDog(t);
			ShowerTheFoam(t);

			// Over the head: its stains (the first, second and fourth) fade, the body's wait.
			t.Host.Press("BathDryer");
			for (int i = 0; i < 10; i++)
				t.Host.Move(-45f, -8f);
			Scrub(t, 150);
			Assert.Contains("P002:012", t.Host.Sounds);
			Assert.Contains("Main:015", t.Host.Sounds);
			foreach (string stain in new[] { "PR_Stains_01", "PR_Stains_02", "PR_Stains_04" })
				Assert.True(ColorOf(t, stain).a < 0.3f, stain);
			foreach (string stain in new[] { "PR_Stains_03", "PR_Stains_05" })
				Assert.True(ColorOf(t, stain).a > 0.3f, stain);

			// Over the body: the dog shakes.
			int shakes = t.Host.Sounds.FindAll(s => s == "P002:015").Count;
			for (int i = 0; i < 10; i++)
				t.Host.Move(5f, -10f);
			Scrub(t, 90);
			Assert.True(t.Host.Sounds.FindAll(s => s == "P002:015").Count > shakes);
			Assert.Contains("P002:end", t.Host.Sounds);
			t.Host.Release();
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P002"));
			Assert.True(GameManager.Instance.IsGameOpened(1001, PageNumber.P001));
		}
	}
}
