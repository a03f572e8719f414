/*
 * Drives the store prompts and purchase checks on a TestHost. For the prompts, a PBase scene is
 * loaded, the message box's OK button is wired by hand and tapped, and calls to the static
 * OnStorePurchasedCallback are counted. Purchase checks are set through PhonePlatform.SetPurchased
 * and through PlayerPrefs free-unlock flags, then read back via the Common checks. A last test
 * builds the store panel, adds Store and StoreItem by hand, and taps a tile whose purchase fails.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>The message box prefab's OK button calls its dialog, as the prefab wires it (the test's own layout).</summary>
	static void WireOk(TestHost t)
	{
		// The box exists only after a frame step, so callers step the host before wiring.
		MessageBoxDialog box = t.Host.Find("MessageBox").GetComponent<MessageBoxDialog>();
		box.ButtonOK.onClick.Add(new EventDelegate(box, "OnButtonClick"));
	}

	[Fact]
	public void TheStorePromptTellsThePurchaseListenersOnCloseAndSellsNothing()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			int told = 0;
			Store.EventStore listener = () => told++;
			// The event is static, so the finally block detaches the listener to keep later tests'
			// counts clean.
			Store.OnStorePurchasedCallback += listener;
			try
			{
				Store.ShowMiniStore(Store.StoreType.Dogs, "1002");
				t.Host.Step();
				Assert.Equal("请连接网络后免费解锁!", t.Host.Find("LabelText").GetComponent<UILabel>().text);
				Assert.Contains("[sound] Common:popup", t.Log);
				WireOk(t);
				// Tapping OK raises the purchase listeners once even though nothing is bought.
				t.Host.Tap("ButtonOK");
				Assert.Equal(1, told);
				// After half a second the box has closed and Find returns null.
				t.Host.Wait(0.5f);
				Assert.Null(t.Host.Find("MessageBox"));
				Assert.Contains("[platform] iap disabled False", t.Log);
				Assert.False(Common.IsDogsPurchased());

				Store.ShowMainStore();
				t.Host.Step();
				WireOk(t);
				t.Host.Tap("ButtonOK");
				// The main store prompt raises the same listeners, taking the count to two.
				Assert.Equal(2, told);
				Assert.False(Common.IsInAppPurchased());
			}
			finally { Store.OnStorePurchasedCallback -= listener; }
		}
	}

	[Fact]
	public void PurchaseChecksPassOnlyForWhatTheBillingStandInWasToldIsBought()
	{
		using (TestHost t = new TestHost())
		{
			// On a fresh host every check starts false.
			Assert.False(Common.IsGamesPurchased());
			Assert.False(Common.IsDressesPurchased());
			Assert.False(Common.IsDogsPurchased());
			Assert.False(Common.IsInAppPurchased());

			// A single bundle passes its own check only.
			PhonePlatform.SetPurchased(StoreTemplate.Tem("Games").IapId, true);
			Assert.True(Common.IsGamesPurchased());
			Assert.False(Common.IsDressesPurchased());
			Assert.False(Common.IsInAppPurchased());

			// GetAll counts for every bundle.
			PhonePlatform.SetPurchased(StoreTemplate.Tem("GetAll").IapId, true);
			Assert.True(Common.IsDressesPurchased());
			Assert.True(Common.IsDogsPurchased());
			Assert.True(Common.IsInAppPurchased());
		}
	}

	[Fact]
	public void DogsCountAsBoughtOnceEveryLockedDogWasGotForFree()
	{
		using (TestHost t = new TestHost())
		{
			PlayerPrefs.SetInt("DOG_1002_GetFree", 1);
			PlayerPrefs.SetInt("DOG_1003_GetFree", 1);
			// Two of the three dog flags leave dogs unbought; the third flips the check.
			Assert.False(Common.IsDogsPurchased());
			PlayerPrefs.SetInt("DOG_1004_GetFree", 1);
			Assert.True(Common.IsDogsPurchased());
			// Free dogs do not count toward the full in-app check.
			Assert.False(Common.IsInAppPurchased());
		}
	}

	[Fact]
	public void AStoreTileFailsToBuyAndShowsItsPriceAsUnknown()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			GameObject panel = WJUtils.InstantiatePrefab("UI/Game/Prefabs/Store", GameObject.Find("UI Root"), true);
			Store store = panel.AddComponent<Store>();
			GameObject tile = WJUtils.FindGameObjectByNameInAllChildren(panel, "Dogs");
			tile.AddComponent<StoreItem>();
			// The wait lets the tile set up its sprite and price label.
			t.Host.Wait(0.5f);
			Assert.Equal("unknown", WJUtils.FindComponent<UILabel>(tile, "Price").text);
			Assert.Equal("store_dogs", tile.GetComponent<UISprite>().spriteName);

			t.Host.Tap("Dogs");
			Assert.Contains("[platform] purchase com.example.royalpuppy.dogs: failed", t.Log);
			Assert.Contains("[sound] Common:017", t.Log);
			Assert.False(Common.IsDogsPurchased());
			// The collider stays enabled after the failed purchase, so the tile remains tappable.
			Assert.True(tile.collider.enabled);
		}
	}
}
