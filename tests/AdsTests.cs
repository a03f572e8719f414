/*
 * Checks the platform log: Main asks for an interstitial, P006 shows a banner, and once the NoAds
 * product is marked bought, a fresh P006 load shows no banner.
 */
using Xunit;

public class AdsTests
{
	[Fact]
	public void MainAsksForTheInterstitialAndP006ShowsTheBannerUnlessAdsAreRemoved()
	{
		using (TestHost t = new TestHost())
		{
			t.LoadScene("Main");
			Assert.Contains("[platform] interstitial play button", t.Log);
			t.LoadScene("P006");
			Assert.Contains("[platform] banner YOUR_ADMOB_BANNER_UNIT_ID type 5 at -2,-2", t.Log);

			PhonePlatform.SetPurchased(StoreTemplate.Tem("NoAds").IapId, true);
			t.Output.GetStringBuilder().Clear();
			t.LoadScene("P006");
			Assert.DoesNotContain("[platform] banner", t.Log);
		}
	}
}
