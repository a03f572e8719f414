using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void BannerAndInterstitialRequestsReachThePlatformUnlessAdsAreRemoved()
	{
		using (TestHost t = new TestHost())
		{
			Common.ShowAds(Common.AdsPosition.Top);
			Assert.Contains("[platform] banner YOUR_ADMOB_BANNER_UNIT_ID type 5 at -2,-1", t.Log);
			Assert.True(WJUtils.IsAdsVisible());
			// No network, so no banner really shows and the layout keeps no room for it.
			Assert.False(Common.IsAdsReallyVisible());
			Assert.Equal(Vector2.zero, Common.GetAdsRealSize());
			Assert.Equal(Common.AdsPosition.Top, Common.GetAdsLastPos());

			// Every third call shows the interstitial; a ready reward video plays in between.
			Common.ShowChartBoost();
			Common.ShowChartBoost();
			Assert.DoesNotContain("[platform] action 31", t.Log);
			Common.ShowChartBoost();
			Assert.Contains("[platform] action 31", t.Log);
			PhonePlatform.SetRewardVideos(true, false);
			Common.ShowChartBoost();
			Assert.Contains("[platform] reward video Play: not rewarded", t.Log);

			PhonePlatform.SetPurchased(StoreTemplate.Tem("NoAds").IapId, true);
			Assert.True(Common.IsAdsRemoved());
			t.Output.GetStringBuilder().Clear();
			Common.ShowAds(Common.AdsPosition.Bottom);
			Common.ShowChartBoost(true);
			Assert.DoesNotContain("[platform]", t.Log);
		}
	}
}
