/*
 * Checks the rules for posting to the games services. Nothing is posted while signed out, move
 * counts are posted only above 4, and each points achievement unlocks once the score reaches its
 * threshold. The games-played count keeps rising across sign-in states.
 */
using Xunit;

public class GpgsRulesTests
{
	[Fact]
	public void OnlyASignedInPlayerPostsMoveCountsAbove4AndEachScoreAchievementAtItsThreshold()
	{
		Play.FreshData();
		GoogleGPGS.Instance().Logout();
		string signedOut = Play.Log(() => { GPGS.UnlockAchievements(20000, 50); GPGS.IncrementGameCount(); });
		Assert.DoesNotContain("LEADERBOARD", signedOut);
		Assert.DoesNotContain("ACHIEVEMENT", signedOut);

		GoogleGPGS.Instance().Login();
		// A score of 999 reaches only the 500 threshold, and 4 moves post no move count.
		string four = Play.Log(() => GPGS.UnlockAchievements(999, 4));
		Assert.DoesNotContain("MOVE_COUNT", four);
		Assert.Contains("score 999 submitted to LEADERBOARD_TOP_SCORER_ID", four);
		Assert.Contains("ACHIEVEMENT_500_POINTS_ID unlocked", four);
		Assert.DoesNotContain("ACHIEVEMENT_1000_POINTS_ID", four);
		// With 5 moves, both move-count boards receive 5.
		string five = Play.Log(() => GPGS.UnlockAchievements(10000, 5));
		Assert.Contains("score 5 submitted to LEADERBOARD_MOVE_COUNT_ID", five);
		Assert.Contains("score 5 submitted to LEADERBOARD_MOVE_COUNT_SHAPES_ID", five);
		foreach (int points in new[] { 500, 1000, 2000, 5000, 10000 }) Assert.Contains("ACHIEVEMENT_" + points + "_POINTS_ID unlocked", five);

		// The games-played count rose while signed out too, so the signed-in post carries both games.
		string counted = Play.Log(GPGS.IncrementGameCount);
		Assert.Contains("score 2 submitted to LEADERBOARD_NUMBER_OF_GAMES_ID", counted);
		Assert.Contains("ACHIEVEMENT_50_GAMES_PLAYED_ID at", counted);
	}
}
