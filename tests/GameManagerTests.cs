using UnityEngine;
using Xunit;

public class GameManagerTests
{
	[Fact]
	public void CompletingAGameOpensTheNextOneForThatDogAndCountsUpToTheAchievement()
	{
		using (TestHost t = new TestHost())
		{
			GameManager gm = GameManager.Instance;
			Assert.True(gm.IsGameOpened(1001, "P002"));
			Assert.False(gm.IsGameOpened(1001, "P001"));

			gm.CompleteGame(1001, PageNumber.P002);
			Assert.True(gm.IsGameOpened(1001, PageNumber.P001));
			Assert.False(gm.IsGameOpened(1002, "P001"));
			Assert.True(gm.IsLastOpenedGame(1001, PageNumber.P001));
			Assert.Equal(new[] { "main_game01" }, gm.LastNeedShowIcons.ToArray());
			gm.RemoveLastOpenedGame(1001, PageNumber.P001);
			Assert.False(gm.IsLastOpenedGame(1001, PageNumber.P001));

			// A second completion counts but announces nothing new; the count stops at AchievementTimes (2).
			gm.CompleteGame(1001, PageNumber.P002);
			gm.CompleteGame(1001, PageNumber.P002);
			Assert.Equal(2, gm.QueryGameCompletedTimes(1001, "P002"));
			Assert.Single(gm.LastNeedShowIcons);

			// The last game of the chain opens nothing.
			gm.CompleteGame(1001, PageNumber.P007);
			Assert.Single(gm.LastNeedShowIcons);
		}
	}

	[Fact]
	public void ALockedGameCoolsDownFromWhenItWasLastEntered()
	{
		using (TestHost t = new TestHost())
		{
			GameManager gm = GameManager.Instance;
			Assert.Equal(0, gm.QueryGameCD("P005", 7200));
			gm.EnterGame(1001, PageNumber.P005);
			Assert.InRange(gm.QueryGameCD("P005", 7200), 7198, 7200);

			long now = long.Parse(PlayerPrefs.GetString("[GameTime]_P005"));
			PlayerPrefs.SetString("[GameTime]_P005", (now - 3600).ToString());
			Assert.InRange(gm.QueryGameCD("P005", 7200), 3598, 3600);
			PlayerPrefs.SetString("[GameTime]_P005", (now - 7300).ToString());
			Assert.Equal(0, gm.QueryGameCD("P005", 7200));
		}
	}

	[Fact]
	public void ProgressPersistsAcrossRuns()
	{
		using (TestHost t = new TestHost())
		{
			GameManager gm = GameManager.Instance;
			gm.SelectedDogKey = 1003;
			gm.CompleteGame(1003, PageNumber.P002);
			gm.OpenDress("Hat:1009");
			gm.SetIsNewDress("Hat:1009", true);
			gm.TakeAchievementGift(1003);
			gm.ShowInvitationPopupBox();

			// A new run reads the save folder again.
			Engine.Reset(t.DataDir);
			Assert.Equal(1003, gm.SelectedDogKey);
			Assert.True(gm.IsGameOpened(1003, "P001"));
			Assert.Equal(1, gm.QueryGameCompletedTimes(1003, "P002"));
			Assert.True(gm.IsDressOpen("Hat:1009"));
			Assert.True(gm.IsUnlockDress("Hat:1009"));
			Assert.True(gm.IsNewDress("Hat:1009"));
			Assert.True(gm.IsAchievementGiftTaken(1003));
			Assert.False(gm.IsNeedShowInvitationPopupBox());
		}
	}

	[Fact]
	public void DressesAndGamesStartAsTheTablesSay()
	{
		using (TestHost t = new TestHost())
		{
			GameManager gm = GameManager.Instance;
			Assert.True(gm.IsDressOpen("Hat:1001"));
			Assert.False(gm.IsDressOpen("Hat:1009"));
			Assert.False(gm.IsUnlockDress("Hat:1003"));
			Assert.True(gm.IsNeedShowInvitationPopupBox());
			Assert.Equal(PageNumber.P002, gm.RandomGame(1001));
			Assert.Equal(PageNumber.P005, gm.ToPage("P005"));
			Assert.False(gm.IsAchievementCompleted(1001));
		}
	}
}
