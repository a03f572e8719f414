using UnityEngine;
using Xunit;

/// <summary>
/// The dress-up scene as the host loads it. The chest's items are all named "Item"; a test names
/// the one it taps after its dress key. The tape's colour slot colliders are the test's layout.
/// </summary>
public class P001SceneTests
{
	static void LoadP001(TestHost t)
	{
		t.LoadScene("P001");
		t.Host.Wait(1f);
	}

	/// <summary>The chest item of the dress, named after its key so that it can be tapped.</summary>
	static DressChestItem Item(TestHost t, string dressKey)
	{
		foreach (DressChestItem item in t.Host.Find("DressChest(Clone)").GetComponentsInChildren<DressChestItem>(true))
			if (item.DressKey == dressKey)
			{
				item.name = dressKey;
				return item;
			}
		return null;
	}

	static int HintsHeard(TestHost t, int from)
	{
		return t.Host.Sounds.GetRange(from, t.Host.Sounds.Count - from).FindAll(s => s.Contains("P001:004")).Count;
	}

	[Fact]
	public void TheDogTurnsAndWearsTheChosenTintedOutfitAndOkRecordsTheGame()
	{
		using (TestHost t = new TestHost())
		{
			GameManager.Instance.SelectedDogKey = 1001;
			LoadP001(t);
			Dog dog = t.Host.Find("PBase/1001").GetComponent<Dog>();
			Assert.Null(t.Host.Find("DogPos"));

			// 54 of the 60 px pass NGUI's drag threshold: 18 degrees the other way.
			t.Host.Drag("1001", 60f, 0f, 10);
			t.Host.Wait(0.5f);
			Assert.Equal(162f, dog.transform.localEulerAngles.y, 1);
			t.Host.Tap("1001");
			Assert.True(dog.animation.IsPlaying("Hit_01") || dog.animation.IsPlaying("Hit_02"));
			Assert.Contains("P001:008", t.Host.Sounds);

			t.Host.Tap("btn_hat");
			t.Host.Wait(0.5f);
			Assert.Equal(1f, t.Host.Find("HatBox").GetComponent<UIPanel>().alpha);
			Assert.Equal(0f, t.Host.Find("ClothBox").GetComponent<UIPanel>().alpha);
			Assert.Contains("P001:011", t.Host.Sounds);
			t.Host.Tap("btn_cloth");

			// Wearing the first outfit swaps the home button for OK.
			Assert.False(t.Host.Find("Ok").activeSelf);
			t.Host.Tap(Item(t, "Cloth:1001").name);
			GameObject cloth = t.Host.Find("1001/" + DressUpTemplate.Tem("Cloth:1001").PrefabName);
			Assert.True(cloth.activeSelf);
			Assert.True(Item(t, "Cloth:1001").IsSelected);
			Assert.Contains("P001:009", t.Host.Sounds);
			Assert.True(t.Host.Find("Ok").activeSelf);
			Assert.False(t.Host.Find("but_home").activeSelf);
			t.Host.Wait(4f);

			// The test's layout: slot "3" of the tape, in front of the dog.
			GameObject slot = new GameObject("3");
			slot.transform.parent = t.Host.Find("ColoredTape").transform;
			slot.transform.position = new Vector3(0f, 0f, -1f);
			slot.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
			t.Host.Tap("ColoredTapeWidget");
			Assert.Equal(WJUtils.Hue2RGB(30, 1f), cloth.renderer.material.color);

			// Up a full turn and more from slot 3 the tape stops on the untinted slot; down as far, on
			// slot 3 again.
			t.Host.Wait(0.5f);
			t.Host.Drag("ColoredTapeWidget", 0f, 1417f, 10);
			Assert.Equal(-1, dog.GetDressHue(Dog.DressLocation.Cloth, "Cloth:1001"));
			t.Host.Wait(0.5f);
			t.Host.Drag("ColoredTapeWidget", 0f, -1417f, 10);
			Assert.Equal(30, dog.GetDressHue(Dog.DressLocation.Cloth, "Cloth:1001"));

			// Tapping the worn outfit takes it off; a left swipe puts it on once.
			t.Host.Tap("Cloth:1001");
			Assert.False(cloth.activeSelf);
			int worn = t.Host.Sounds.FindAll(s => s == "P001:009").Count;
			t.Host.Drag("Cloth:1001", -300f, 0f, 10);
			Assert.True(cloth.activeSelf);
			Assert.Equal(worn + 1, t.Host.Sounds.FindAll(s => s == "P001:009").Count);

			// Idle, the hint voice repeats every 8 s.
			int heard = t.Host.Sounds.Count;
			t.Host.Wait(16.5f);
			Assert.Equal(2, HintsHeard(t, heard));

			t.Host.Tap("Ok");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main" && !PBase.IsLoading, 10f));
			Assert.Equal(1, GameManager.Instance.QueryGameCompletedTimes(1001, "P001"));

			// A second visit shows the saved, tinted outfit.
			LoadP001(t);
			cloth = t.Host.Find("1001/" + DressUpTemplate.Tem("Cloth:1001").PrefabName);
			Assert.True(cloth.activeSelf);
			Assert.Equal(WJUtils.Hue2RGB(30, 1f), cloth.renderer.material.color);
			Assert.True(Item(t, "Cloth:1001").IsSelected);
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void LockedItemsAskTheStoreOrTheVideoAndUnopenedOnesShowTheirTips()
	{
		using (TestHost t = new TestHost())
		{
			LoadP001(t);

			// Unpaid and no video ready: locked, and a tap opens the store prompt.
			Assert.Equal(DressChestItem.State.Lock, Item(t, "Cloth:1003").CurState);
			t.Host.Tap("Cloth:1003");
			Assert.NotNull(t.Host.Find("MessageBox"));
			Assert.False(Item(t, "Cloth:1003").IsSelected);

			// Not opened yet: its tips popup, which mutes the idle hint while open.
			Assert.Equal(DressChestItem.State.UnOpen, Item(t, "Cloth:1009").CurState);
			t.Host.Tap("Cloth:1009");
			t.Host.Wait(0.5f);
			Assert.Equal(DressUpTemplate.Tem("Cloth:1009").Description, t.Host.Find("DressDescription").GetComponent<UILabel>().text);
			Assert.Contains("P001:005", t.Host.Sounds);
			int heard = t.Host.Sounds.Count;
			t.Host.Wait(9f);
			Assert.Equal(0, HintsHeard(t, heard));
			t.Host.Tap("Close");
			t.Host.Wait(8.5f);
			Assert.Null(t.Host.Find("DressTipsPopup(Clone)"));
			Assert.Equal(1, HintsHeard(t, heard));
			Assert.False(Item(t, "Cloth:1009").IsSelected);

			// A video ready: get-free; an unrewarded video leaves it locked, a rewarded one opens it.
			PhonePlatform.SetRewardVideos(true, false);
			t.Host.Wait(1.1f);
			Assert.Equal(DressChestItem.State.GetFree, Item(t, "Cloth:1003").CurState);
			t.Host.Tap("Cloth:1003");
			Assert.Contains("[platform] reward video GetFree_P001:Cloth:1003: not rewarded", t.Log);
			Assert.Equal(DressChestItem.State.GetFree, Item(t, "Cloth:1003").CurState);
			PhonePlatform.SetRewardVideos(true, true);
			t.Host.Tap("Cloth:1003");
			Assert.Equal(DressChestItem.State.New, Item(t, "Cloth:1003").CurState);
			Assert.Contains("Common:027", t.Host.Sounds);
			t.Host.Tap("Cloth:1003");
			Assert.True(Item(t, "Cloth:1003").IsSelected);
			Assert.Equal(DressChestItem.State.None, Item(t, "Cloth:1003").CurState);
			Assert.DoesNotContain("[exception]", t.Log);

			// The next start, with no video ready: what the video unlocked stays unlocked.
			PhonePlatform.Reset();
			LoadP001(t);
			Assert.NotEqual(DressChestItem.State.Lock, Item(t, "Cloth:1003").CurState);
			Assert.Equal(DressChestItem.State.Lock, Item(t, "Cloth:1004").CurState);
		}
	}
}
