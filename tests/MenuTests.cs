/*
 * Taps through a loaded PBase page's popup menu, info dialog and snapshot panel, and checks the
 * log lines, files and popups each button leaves. Buying GetAll beforehand means the page builds
 * no store button. The picture button writes a screenshot that the share and e-mail buttons pass
 * on.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ThePopupMenuButtonsDoWhatPopupMenuSays()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			// The menu starts closed, and but_meue opens it together with its Mask.
			Assert.False(t.Host.Find("but_home").activeInHierarchy);
			t.Host.Tap("but_meue");
			Assert.True(t.Host.Find("but_home").activeInHierarchy);
			Assert.True(t.Host.Find("Mask").activeInHierarchy);

			t.Host.Tap("but_mgame");
			Assert.Contains("[platform] more games YOUR_MOREGAME_APP_ID market://search?q=examplestudio&c=apps", t.Log);

			t.Host.Tap("but_info");
			Assert.NotNull(t.Host.Find("InfoDialog").GetComponent<InfoDialog>());

			// The store button opens the store prompt and closes the menu.
			t.Host.Tap("but_store");
			Assert.NotNull(t.Host.Find("MessageBox"));
			Assert.False(t.Host.Find("but_home").activeInHierarchy);

			t.Host.Tap("but_meue");
			t.Host.Tap("but_pic");
			Assert.NotNull(t.Host.Find("Snapshot").GetComponent<Snapshot>());
			Assert.True(File.Exists(PhonePlatform.LastScreenshot));

			// Home plays the button sound and must end in Main, with loading finished, within 10
			// s.
			t.Host.Tap("but_home");
			Assert.Contains("[sound] Common:button", t.Log);
			Assert.True(t.Host.RunUntil(() => Application.loadedLevelName == "Main" && !PBase.IsLoading, 10f));
		}
	}

	[Fact]
	public void TappingTheMaskClosesTheMenuAndTheStoreButtonGoesOnceAllIsBought()
	{
		using (TestHost t = new TestHost())
		{
			PhonePlatform.SetPurchased(StoreTemplate.Tem("GetAll").IapId, true);
			t.Load<PBase>();
			Assert.Null(t.Host.Find("but_store"));
			t.Host.Tap("but_meue");
			// A tap on the Mask closes the menu and hides the Mask within half a second.
			t.Host.Tap("Mask");
			t.Host.Wait(0.5f);
			Assert.False(t.Host.Find("but_home").activeInHierarchy);
			Assert.False(t.Host.Find("Mask").activeInHierarchy);
		}
	}

	[Fact]
	public void TheInfoDialogButtonsReachThePlatform()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			InfoDialog.ShowDialog();
			GameObject dialog = t.Host.Find("InfoDialog");
			string[] buttons = { "ButtonFacebook", "ButtonConvert", "ButtonEmail", "ButtonRate", "ButtonClose" };
			// The dialog's prefab sends every button to OnButtonClick (the test's own layout).
			foreach (string name in buttons)
				WJUtils.FindComponent<UIButton>(dialog, name).onClick.Add(new EventDelegate(dialog.GetComponent<InfoDialog>(), "OnButtonClick"));
			t.Host.Wait(0.5f);

			t.Host.Tap("ButtonFacebook");
			Assert.Contains("[platform] open http://studio.example/t+wxhp", t.Log);
			t.Host.Tap("ButtonConvert");
			Assert.Contains("[platform] gift code: not redeemed", t.Log);
			// An unredeemed gift code leaves IsInAppPurchased false.
			Assert.False(Common.IsInAppPurchased());
			t.Host.Tap("ButtonEmail");
			Assert.Contains("[platform] e-mail contact@studio.example|关于 公主宠物城堡皇家小狗 的反馈!(Android) V1.0", t.Log);
			t.Host.Tap("ButtonRate");
			Assert.Contains("[platform] rate https://play.google.com/store/apps/details?id=com.example.royalpuppy", t.Log);
			t.Host.Tap("ButtonClose");
			t.Host.Wait(0.5f);
			Assert.Null(t.Host.Find("InfoDialog"));
			// Close removes the dialog and leaves no popup counted.
			Assert.Equal(0, PopupBoxBase.PopupCount);
		}
	}

	[Fact]
	public void TheSnapshotPanelButtonsHandTheSavedPictureToThePlatform()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			t.Host.Tap("but_meue");
			t.Host.Tap("but_pic");
			// The saved screenshot's path is what the share and e-mail buttons must pass on.
			string picture = PhonePlatform.LastScreenshot;

			t.Host.Tap("ButtonShare");
			Assert.Contains("[platform] share photo " + picture + " \"\" YOUR_SHARE_APP_ID", t.Log);
			t.Host.Tap("ButtonEmail");
			Assert.Contains("|" + picture, t.Log);
			t.Host.Tap("ButtonPhotos");
			// The album button writes photo_0.bmp into a folder under the album directory of
			// DataDir.
			Assert.True(File.Exists(Path.Combine(t.DataDir, "album", "RoyalPuppy", "photo_0.bmp")));
			t.Host.Tap("ButtonClose");
			Assert.Contains("[sound] Common:close", t.Log);
			// The Snapshot object is gone one frame after its close button.
			t.Host.Step();
			Assert.Null(t.Host.Find("Snapshot"));
		}
	}
}
