/*
 * Connects game results to the GoogleGPGS service. It logs in when the component wakes, opens the
 * achievement and leaderboard screens, and at game over submits scores and unlocks achievements.
 * Submissions are skipped while no user is logged in. The local games-played counter in
 * PlayerPrefs is still incremented first, so it keeps counting while offline.
 */
using UnityEngine;

public class GPGS : MonoBehaviour {

	public void Awake() 
	{
		GoogleGPGS.Instance().Login ();
	}

	public static void ShowAchievements() 
	{
		GoogleGPGS.Instance().ShowAchievements ();
	}

	public static void ShowLeaderboard() 
	{
		GoogleGPGS.Instance().ShowAllLeaderboards();
	}

	public static void UnlockAchievements(int score, int moves) 
	{
		if (GoogleGPGS.Instance().IsUserLoggedIn() == false)
			return;

		// Move counts of four or fewer are not sent to either move-count leaderboard.
		if (moves > 4)
		{
			GoogleGPGS.Instance().SubmitScore("LEADERBOARD_MOVE_COUNT_ID", moves);
			GoogleGPGS.Instance().SubmitScore("LEADERBOARD_MOVE_COUNT_SHAPES_ID", moves);
		}
		
		GoogleGPGS.Instance().SubmitScore("LEADERBOARD_TOP_SCORER_ID", score);
		GoogleGPGS.Instance().SubmitScore("LEADERBOARD_TOP_SCORER_SHAPES_ID", score);

		// The thresholds are cumulative: a score of 2500 unlocks the 500, 1000 and 2000
		// achievements. Every later game with a qualifying score calls unlock again.
		if (score >= 500) { GoogleGPGS.Instance().UnlockAchievement ("ACHIEVEMENT_500_POINTS_ID"); }
		if (score >= 1000) { GoogleGPGS.Instance().UnlockAchievement ("ACHIEVEMENT_1000_POINTS_ID"); }
		if (score >= 2000) { GoogleGPGS.Instance().UnlockAchievement ("ACHIEVEMENT_2000_POINTS_ID"); }
		if (score >= 5000) { GoogleGPGS.Instance().UnlockAchievement ("ACHIEVEMENT_5000_POINTS_ID"); }
		if (score >= 10000) { GoogleGPGS.Instance().UnlockAchievement ("ACHIEVEMENT_10000_POINTS_ID"); }
	}

	public static void IncrementGameCount() {
		string strGameCount = "adsfahjasdhfkj";
		
		int gameCount = PlayerPrefs.GetInt(strGameCount, 0);
		gameCount += 1;
		PlayerPrefs.SetInt(strGameCount, gameCount);
		
		if (GoogleGPGS.Instance().IsUserLoggedIn() == false)
			return;
		
		
		GoogleGPGS.Instance().SubmitScore("LEADERBOARD_NUMBER_OF_GAMES_ID", gameCount);

		// Each games-played achievement advances by one for every finished game.
		GoogleGPGS.Instance().IncrementAchievement("ACHIEVEMENT_1_GAMES_PLAYED_ID", 1);
		GoogleGPGS.Instance().IncrementAchievement("ACHIEVEMENT_5_GAMES_PLAYED_ID", 1);
		GoogleGPGS.Instance().IncrementAchievement("ACHIEVEMENT_10_GAMES_PLAYED_ID", 1);
		GoogleGPGS.Instance().IncrementAchievement("ACHIEVEMENT_25_GAMES_PLAYED_ID", 1);
		GoogleGPGS.Instance().IncrementAchievement("ACHIEVEMENT_50_GAMES_PLAYED_ID", 1);

	}
}
