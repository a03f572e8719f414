/*
 * Loads the Main yard scene in a test host and checks dog selection, tips, calling a dog into the
 * near view, touch reactions with paw IK, game locks and cooldowns, achievements and icon popups.
 * Helpers load and wait, fetch a dog's DogAI by key, or call the selected dog. Tests seed state
 * through PlayerPrefs keys and GameManager before loading. They then tap objects by name and wait
 * for sound ids to show up in t.Host.Sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The yard as the host loads it. Where a rule needs art the blank scene lacks (a camera standing
/// back from the dogs, a ground, a touch zone on the dog, an arm's bones), the test lays it out.
/// </summary>
public class MainSceneTests
{
	/// <summary>
	/// Gives the scene half a second of game time before the test inspects it.
	/// </summary>
	static void LoadMain(TestHost t)
	{
		t.LoadScene("Main");
		t.Host.Wait(0.5f);
	}

	/// <summary>
	/// Each dog's object is named by its numeric key under Dogs. If Find gives null for a missing
	/// key, the GetComponent call throws.
	/// </summary>
	static DogAI Dog(TestHost t, int key)
	{
		return t.Host.Find("Dogs/" + key).GetComponent<DogAI>();
	}

	/// <summary>The test's layout: the far view camera stands back from the yard.</summary>
	static void StandBack(TestHost t)
	{
		t.LoadScene("Main");
		// The camera is moved after loading but before the wait, so the scene's first second
		// already runs with it standing back.
		GameObject.Find("Art/FarCamera").transform.position = new Vector3(0f, 0.25f, -3f);
		t.Host.Wait(1f);
	}

	static void CallSelectedDog(TestHost t)
	{
		// Fixes the near camera's pose before the tap; the near-view test later expects
		// Camera.main to end exactly here.
		GameObject.Find("Art/NearCamera").transform.position = new Vector3(-0.5f, 0.6f, -1.5f);
		t.Host.Tap("GameIcon(Clone)");
		// Calling is treated as done once Main:005 has played, and the helper fails the test if
		// that takes more than 10 s.
		Assert.True(t.Host.RunUntil(() => t.Host.Sounds.Contains("Main:005"), 10f));
	}

	[Fact]
	public void TheYardHasFourDogsWithTheSavedOneSelected()
	{
		using (TestHost t = new TestHost())
		{
			// Set before loading, so the yard starts with dog 1001 selected.
			GameManager.Instance.SelectedDogKey = 1001;
			LoadMain(t);
			for (int key = 1001; key <= 1004; key++)
				Assert.Equal(key, Dog(t, key).Key);
			Assert.True(Dog(t, 1001).Selected);
			Assert.False(Dog(t, 1002).Selected);
			Assert.False(Dog(t, 1001).IsLocked);
			// With nothing seeded, only 1001 is unlocked, and a locked dog such as 1004 idles in
			// the IdleLock stage.
			Assert.True(Dog(t, 1002).IsLocked && Dog(t, 1003).IsLocked && Dog(t, 1004).IsLocked);
			Assert.Equal("IdleLock", Dog(t, 1004).Stage.GetCurStage());
			Assert.Contains("Common:006", t.Host.Sounds);
			Assert.DoesNotContain("[exception]", t.Log);
		}
	}

	[Fact]
	public void TappingAnUnlockedDogSelectsItAndALockedOneOpensTheStorePrompt()
	{
		using (TestHost t = new TestHost())
		{
			// This key unlocks dog 1002, as the next assert checks.
			PlayerPrefs.SetInt("DOG_1002_GetFree", 1);
			StandBack(t);
			Assert.False(Dog(t, 1002).IsLocked);

			// Spreads the dogs 1.6 apart on x, so a tap aimed at one cannot land on the other.
			Dog(t, 1001).transform.position = new Vector3(-0.8f, 0f, 0f);
			Dog(t, 1002).transform.position = new Vector3(0.8f, 0f, 0f);
			t.Host.Tap("MainTouch", "Dogs/1002");
			Assert.Equal(1002, GameManager.Instance.SelectedDogKey);
			Assert.True(Dog(t, 1002).Selected);
			Assert.False(Dog(t, 1001).Selected);

			Dog(t, 1003).transform.position = new Vector3(0.8f, 0f, 1f);
			Dog(t, 1002).transform.position = new Vector3(-0.8f, 0f, 0f);
			// A tap on locked 1003 opens the store prompt and leaves 1002 selected.
			t.Host.Tap("MainTouch", "Dogs/1003");
			Assert.NotNull(t.Host.Find("MessageBox"));
			Assert.Equal(1002, GameManager.Instance.SelectedDogKey);
		}
	}

	[Fact]
	public void TheGroundWalksTheSelectedDogAndADragPansTheCamera()
	{
		using (TestHost t = new TestHost())
		{
			StandBack(t);
			// The blank scene has no ground, so the test adds a 20 by 20 collider on the Ground
			// layer. Its centre at y -0.05 and thickness 0.1 put its top surface at y 0, where the
			// dogs stand.
			GameObject ground = new GameObject("Ground");
			ground.layer = LayerMask.NameToLayer("Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(20f, 0.1f, 20f);
			ground.transform.position = new Vector3(0f, -0.05f, 0f);
			// Spot only marks the point (-2, 0, 2) for the tap to aim at.
			GameObject spot = new GameObject("Spot");
			spot.transform.position = new Vector3(-2f, 0f, 2f);

			t.Host.Tap("MainTouch", "Spot");
			Assert.NotNull(t.Host.Find("move_tip(Clone)"));
			// The selected dog must walk to within 0.2 of the spot in 8 s.
			Assert.True(t.Host.RunUntil(() => Vector3.Distance(Dog(t, 1001).transform.position, new Vector3(-2f, 0f, 2f)) < 0.2f, 8f));

			// A 200-unit drag to the left in four steps leaves the camera x between 0.55 and 0.65,
			// so dragging left pans the camera right.
			t.Host.Drag("MainTouch", -200f, 0f, 4);
			t.Host.Wait(0.3f);
			Assert.InRange(Camera.main.transform.position.x, 0.55f, 0.65f);
		}
	}

	[Fact]
	public void IdleDogsShowGameTipsUpToTheLimit()
	{
		using (TestHost t = new TestHost())
		{
			LoadMain(t);
			// After 16 s of idling, each locked dog that shows a tip must show P002 with its
			// dialog box active.
			t.Host.Wait(16f);
			int shown = 0;
			for (int key = 1002; key <= 1004; key++)
			{
				if (Dog(t, key).QueryCurTips() == PageNumber.None)
					continue;
				shown++;
				Assert.Equal(PageNumber.P002, Dog(t, key).QueryCurTips());
				Assert.True(t.Host.Find("Dogs/" + key + "/location_tips/DialogBoxTips(Clone)").activeInHierarchy);
			}
			// The number of tips shown stays within the limit and must agree with GameManager's
			// own count.
			Assert.InRange(shown, 1, GameManager.Instance.MaxTipsCount);
			Assert.Equal(shown, GameManager.Instance.CurrentTipsCount);
		}
	}

	[Fact]
	public void CallingTheDogBringsTheNearViewAndGoBackReturnsToTheYard()
	{
		using (TestHost t = new TestHost())
		{
			LoadMain(t);
			CallSelectedDog(t);
			Assert.Contains("Main:014", t.Host.Sounds);
			Assert.Contains("Main:003", t.Host.Sounds);
			Assert.Equal(new Vector3(-0.5f, 0.6f, -1.5f), Camera.main.transform.position);
			Assert.True(t.Host.Find("MainGameBox(Clone)").activeInHierarchy);
			// The go-back panel sits at x 0 in the near view and returns to -128 after Goback.
			Assert.Equal(0f, t.Host.Find("NearViewGoBack(Clone)").transform.localPosition.x, 2);
			Assert.True(t.Host.Find("TouchWidget").activeInHierarchy);

			t.Host.Tap("Goback");
			t.Host.Wait(1.5f);
			// After 1.5 s the camera is back at the origin and the icon shows but_call again.
			Assert.Equal(Vector3.zero, Camera.main.transform.position);
			Assert.False(t.Host.Find("MainGameBox(Clone)").activeInHierarchy);
			Assert.Equal(-128f, t.Host.Find("NearViewGoBack(Clone)").transform.localPosition.x, 2);
			Assert.Equal("but_call", t.Host.Find("GameIcon(Clone)").GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void StrokingTheDogPlaysItsTouchReactionAndThePawFollowsTheHandle()
	{
		using (TestHost t = new TestHost())
		{
			LoadMain(t);
			CallSelectedDog(t);
			t.Host.Wait(1f);
			DogAI dog = Dog(t, 1001);

			// A touch zone on the dog, as its prefab has them.
			GameObject zone = new GameObject("Head");
			zone.layer = LayerMask.NameToLayer("CHAR");
			zone.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
			DogTouchAnimation touch = zone.AddComponent<DogTouchAnimation>();
			touch.AniamtionName = "Screen02_S01";
			touch.TouchValue = 100;
			// Places the zone one unit along z from the camera, so the stroke across the touch
			// layer meets it.
			zone.transform.position = Camera.main.transform.position + Vector3.forward;
			// The paw handles lie over the touch layer where the blank paws are; the stroke starts elsewhere.
			Transform leftHandle = t.Host.Find("TouchWidget/LeftIK").transform;
			Vector3 handleAt = leftHandle.localPosition;
			// Both handles are moved 5000 units aside during the stroke so they do not take the
			// touch. Only the left one is put back, because only the left paw is tested below.
			leftHandle.localPosition = new Vector3(5000f, 0f, 0f);
			t.Host.Find("TouchWidget/RightIK").transform.localPosition = new Vector3(-5000f, 0f, 0f);
			t.Host.Drag("TouchWidget", 200f, 0f, 10, "Head");
			leftHandle.localPosition = handleAt;
			Assert.Contains("Main:011", t.Host.Sounds);
			Assert.Contains("Main:015", t.Host.Sounds);
			// The stroke plays the touch sounds and leaves the dog in LyingOnScreenTouch.
			Assert.Equal("LyingOnScreenTouch", dog.Stage.GetCurStage());

			// An arm of two bones under the paw's IK object.
			TALVAREN.IKAnim ik = dog.LeftIK;
			Transform arm = new GameObject("Arm").transform;
			arm.parent = ik.transform;
			arm.localPosition = new Vector3(0.2f, 0f, 0f);
			Transform paw = new GameObject("Paw").transform;
			paw.parent = arm;
			paw.localPosition = new Vector3(0.2f, 0f, 0f);
			// The bones run from the IK object through Arm to Paw, each 0.2 along local x, so the
			// chain reaches 0.4 when straight.
			ik.Bones = new[] { new TALVAREN.Bone(ik.transform), new TALVAREN.Bone(arm), new TALVAREN.Bone(paw) };
			Vector3 rest = paw.position;

			t.Host.Press("TouchWidget/LeftIK");
			t.Host.Move(0f, 150f);
			// Pressing the left handle and moving up 150 must bring the paw at least 0.01 closer
			// to IKTailPos than it was at rest.
			Assert.True(Vector3.Distance(paw.position, ik.IKTailPos) < Vector3.Distance(rest, ik.IKTailPos) - 0.01f);
			t.Host.Release();
			t.Host.Wait(0.5f);
			// Half a second after release, the paw is back within 0.001 of its rest point.
			Assert.True(Vector3.Distance(paw.position, rest) < 0.001f);
		}
	}

	[Fact]
	public void ALockedGameCoolingDownShowsItsCountdownAndARewardedVideoOnItsLockEndsIt()
	{
		using (TestHost t = new TestHost())
		{
			// Opening P006 and entering it starts its cooldown. The countdown check allows up to
			// two seconds to have passed since then.
			PlayerPrefs.SetInt("[GameOpened]_1001_P006", 1);
			GameManager.Instance.EnterGame(1001, PageNumber.P006);
			LoadMain(t);
			CallSelectedDog(t);
			t.Host.Wait(1.5f);
			string countdown = t.Host.Find("P006/LockObj/Countdown").GetComponent<UILabel>().text;
			Assert.True(countdown == "03:00:00" || countdown == "02:59:59" || countdown == "02:59:58", countdown);

			// The lock lies over the icon and takes its touch: with no video ready, the store prompt.
			t.Host.Tap("ScrollView/P006");
			// With no video ready, the tap on the lock opens the store prompt and the game does
			// not load.
			Assert.NotNull(t.Host.Find("MessageBox"));
			t.Host.Wait(1f);
			Assert.Equal("Main", Application.loadedLevelName);

			// A video that does not reward keeps both the lock and the cooldown.
			PhonePlatform.SetRewardVideos(true, false);
			t.Host.Tap("ScrollView/P006");
			Assert.Contains("[platform] reward video Game:P006: not rewarded", t.Log);
			t.Host.Wait(1.2f);
			Assert.NotNull(t.Host.Find("P006/LockObj"));
			Assert.True(GameManager.Instance.QueryGameCD("P006", GameTemplate.Tem("P006").CDTime) > 0);

			// A rewarded video removes the lock and the next tap loads P006. The cooldown is still
			// running afterwards, so the video unlocks the game without clearing it.
			PhonePlatform.SetRewardVideos(true, true);
			t.Host.Tap("ScrollView/P006");
			t.Host.Wait(1.2f);
			Assert.Null(t.Host.Find("P006/LockObj"));
			Assert.Contains("Common:027", t.Host.Sounds);
			t.Host.Tap("ScrollView/P006");
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "P006", 10f));
			Assert.True(GameManager.Instance.QueryGameCD("P006", GameTemplate.Tem("P006").CDTime) > 0);
		}
	}

	[Fact]
	public void ACoolingDownGameIsNeverADogsTipWhileUnpaid()
	{
		using (TestHost t = new TestHost())
		{
			// P005 and P006 are opened for dogs 1002 to 1004, and entering P005 for 1002 starts
			// its cooldown.
			for (int key = 1002; key <= 1004; key++)
			{
				PlayerPrefs.SetInt("[GameOpened]_" + key + "_P005", 1);
				PlayerPrefs.SetInt("[GameOpened]_" + key + "_P006", 1);
			}
			GameManager.Instance.EnterGame(1002, PageNumber.P005);
			LoadMain(t);
			List<PageNumber> tips = new List<PageNumber>();
			// Samples every locked dog's tip once a second for 120 s. P006 must turn up, and P005,
			// while cooling down, must never.
			for (int i = 0; i < 120; i++)
			{
				t.Host.Wait(1f);
				for (int key = 1002; key <= 1004; key++)
					tips.Add(Dog(t, key).QueryCurTips());
			}
			Assert.Contains(PageNumber.P006, tips);
			Assert.DoesNotContain(PageNumber.P005, tips);
		}
	}

	[Fact]
	public void ACompletedAchievementPopsUpAndItsGiftBoxOpensTheDogsGiftOutfits()
	{
		using (TestHost t = new TestHost())
		{
			// Marks every achievement game as completed AchievementTimes times for dog 1001, so
			// the achievement is already done when the scene loads.
			foreach (GameTemplate game in GameTemplate.Lis())
				if (game.IsAchievement)
					PlayerPrefs.SetInt("[GameCompleted]_1001_" + game.key, game.AchievementTimes);
			LoadMain(t);
			t.Host.Wait(1f);
			Assert.Equal(AchievementState.Completed, AchievementEnter.QueryState(1001));
			Assert.Equal("6/6", t.Host.Find("AchLab").GetComponent<UILabel>().text);
			Assert.Contains("Main:007", t.Host.Sounds);

			t.Host.Tap("GiftBox");
			Assert.Contains("Main:009", t.Host.Sounds);
			// Opening the box unlocks four outfits, each both open and new, and queues four icons.
			foreach (string gift in new[] { "Collar:1009", "Cloth:1009", "Glass:1009", "Hat:1009" })
			{
				Assert.True(GameManager.Instance.IsDressOpen(gift));
				Assert.True(GameManager.Instance.IsNewDress(gift));
			}
			Assert.Equal(4, GameManager.Instance.LastNeedShowIcons.Count);
			// The box's collider is off once opened: a second tap hands out nothing.
			t.Host.Tap("GiftBox");
			Assert.Equal(4, GameManager.Instance.LastNeedShowIcons.Count);
			Assert.True(GameManager.Instance.HasNewDressUp);
			Assert.Equal(AchievementState.CompleteAndTakeGift, AchievementEnter.QueryState(1001));

			// Closing the panel empties the icon queue within a second.
			t.Host.Tap("CloseBtn");
			t.Host.Wait(1f);
			Assert.Empty(GameManager.Instance.LastNeedShowIcons);
			// The four gift icons pop up one after the other.
			Assert.True(t.Host.RunUntil(() => t.Host.Sounds.FindAll(s => s == "Main:010").Count == 4, 15f));
		}
	}

	[Fact]
	public void TheAchievementButtonShowsTheDogsProgress()
	{
		using (TestHost t = new TestHost())
		{
			// One of the two completions P002 needs: the item reads 1/2, the total reads 0/6, and
			// the gift box's DragObject stays disabled.
			PlayerPrefs.SetInt("[GameCompleted]_1001_P002", 1);
			LoadMain(t);
			t.Host.Tap("Achievement");
			t.Host.Wait(0.5f);
			Assert.Equal("0/6", t.Host.Find("AchLab").GetComponent<UILabel>().text);
			Assert.Equal("1/2", t.Host.Find("Item01/timesLabel").GetComponent<UILabel>().text);
			Assert.False(t.Host.Find("GiftBox").GetComponent<DragObject>().enabled);
		}
	}

	[Fact]
	public void NewIconsPopUpOnEnteringMainThenTheInvitationOnce()
	{
		using (TestHost t = new TestHost())
		{
			// A completion before loading queues a new icon. Entering Main pops it up (Main:010),
			// then the invitation (Main:013), after which the invitation is no longer needed.
			GameManager.Instance.CompleteGame(1001, PageNumber.P002);
			LoadMain(t);
			Assert.True(t.Host.RunUntil(() => t.Host.Find("InvitationPopup(Clone)") != null, 10f));
			Assert.Contains("Main:010", t.Host.Sounds);
			Assert.Contains("Main:013", t.Host.Sounds);
			Assert.False(GameManager.Instance.IsNeedShowInvitationPopupBox());

			// A second completion and reload plays Main:013 again but shows no invitation popup,
			// so the invitation appears only once.
			GameManager.Instance.CompleteGame(1001, PageNumber.P001);
			LoadMain(t);
			t.Host.Wait(8f);
			Assert.Equal(2, t.Host.Sounds.FindAll(s => s == "Main:013").Count);
			Assert.Null(t.Host.Find("InvitationPopup(Clone)"));
		}
	}
}
