using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The photo scene as the host loads it. Where a rule needs art the blank scene lacks (places to
/// walk to away from the start, the camera's limits), the test lays it out.
/// </summary>
public class P009SceneTests
{
	/// <summary>The test's layout: a place kept across the scene load for the scene to find.</summary>
	static GameObject Place(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		Object.DontDestroyOnLoad(go);
		return go;
	}

	[Fact]
	public void MainsPhotoButtonOpensTheSceneWhereTheDogAndThePrincessWalkToTheirPlaces()
	{
		using (TestHost t = new TestHost())
		{
			GameObject dogTarget = Place("DogTarget", new Vector3(2f, 0f, 0f));
			GameObject princessTarget = Place("PrincessTarget", new Vector3(-1.5f, 0f, 0f));
			t.LoadScene("Main");
			t.Host.Wait(0.5f);
			t.Host.Tap("TakePhoto");
			Assert.Contains("Common:button", t.Host.Sounds);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "P009", 10f));
			t.Host.Wait(0.1f);
			Assert.NotNull(t.Host.Find("PBase").GetComponent<P009Scene>());
			Assert.Equal(0, GameManager.Instance.QueryTakePhotoCD());

			P009Dog dog = t.Host.Find("1001").GetComponent<P009Dog>();
			P009Princess princess = t.Host.Find("Princess").GetComponent<P009Princess>();
			Assert.Equal("1001", dog.name);
			Assert.True(dog.animation.IsPlaying("Run"));
			Assert.True(princess.animation.IsPlaying("Walk_01"));

			// Near its place the dog walks the rest of the way.
			Assert.True(t.Host.RunUntil(() => dog.transform.position.x > 1.75f, 5f));
			for (int i = 0; i < 5; i++)
			{
				t.Host.Step();
				Assert.True(dog.animation.IsPlaying("Walk"));
			}
			t.Host.Wait(1f);
			Assert.Equal(new Vector3(2f, 0f, 0f), dog.transform.position);
			Assert.True(dog.animation.IsPlaying("Idle_01"));
			Assert.Equal(new Vector3(-1.5f, 0f, 0f), princess.transform.position);
			Object.Destroy(dogTarget);
			Object.Destroy(princessTarget);
		}
		// From 7 units away it rushes, and keeps rushing while it is that far.
		using (TestHost t = new TestHost())
		{
			GameObject dogTarget = Place("DogTarget", new Vector3(9f, 0f, 0f));
			t.LoadScene("P009");
			t.Host.Wait(0.5f);
			Assert.True(t.Host.Find("1001").animation.IsPlaying("Rush"));
			Object.Destroy(dogTarget);
		}
	}

	[Fact]
	public void ADragPansTheCameraAndAPinchMovesItAlongZWithinItsLimits()
	{
		using (TestHost t = new TestHost())
		{
			t.LoadScene("P009");
			Transform cam = Camera.main.transform;
			// The camera's limits, as the scene would give them.
			P009CameraControl control = cam.GetComponent<P009CameraControl>();
			Assert.Same(cam, control.transform);
			control.mCameraFarMin = new Vector3(-2f, -1f, -4f);
			control.mCameraFarMax = new Vector3(2f, 1f, -4f);
			control.mCameraNearMin = new Vector3(-1f, -0.5f, 2f);
			control.mCameraNearMax = new Vector3(1f, 0.5f, 2f);

			// The camera follows the finger against its motion, half a unit a pixel, within the limits at its z.
			t.Host.Drag("UI Root", -300f, 0f, 30);
			t.Host.Wait(1f);
			Assert.InRange(cam.position.x, 1.2f, 1.334f);

			// Spreading the fingers moves it forward; a move that would pass the near limit is dropped.
			t.Host.Pinch("UI Root", 50f, 20);
			t.Host.Wait(1f);
			float forward = cam.position.z;
			Assert.InRange(forward, 1.5f, 2f);
			t.Host.Pinch("UI Root", 100f, 20);
			t.Host.Wait(1f);
			Assert.Equal(forward, cam.position.z);
			t.Host.Pinch("UI Root", -50f, 20);
			t.Host.Wait(1f);
			Assert.InRange(cam.position.z, 0f, 0.5f);
		}
	}

	[Fact]
	public void ThePhotoButtonTakesASnapshotToSaveAndHomeGoesBackToMain()
	{
		using (TestHost t = new TestHost())
		{
			t.LoadScene("P009");
			t.Host.Tap("Photo");
			Assert.True(File.Exists(Path.Combine(t.DataDir, "screenshot.bmp")));
			Assert.NotNull(t.Host.Find("Snapshot"));

			t.Host.Tap("but_home");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main", 10f));
		}
	}
}
