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
}
