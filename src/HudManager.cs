/*
 * Tracks the score and the saved best score and shows both in UI text. Score changes at once,
 * while DisplayedScore steps one point per frame toward it, so the label counts up or down. The
 * best score is read from and written to PlayerPrefs under the key in strHighScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudManager : MonoBehaviour
{
	static public HudManager Instance;
	static public string strHighScore = "sadfsadfasdfsdfa";

	public int DisplayedScore = 0;
	public int Score = 0;
	public Text ScoreText;

	public int BestScore = 0;
	public Text BestScoreText;
	
	public void IncreaseScore()
	{
		Score += 1;
	}

	public void ClearScore()
	{
		Score = DisplayedScore = 0;
		ScoreText.text = string.Empty + DisplayedScore;
	}

	public void Awake()
	{
		Instance = this;
		ScoreText.text = string.Empty + Score;
	}

	public void Update() 
	{
		if (DisplayedScore != Score)
		{
			if (DisplayedScore < Score) { DisplayedScore += 1; }
			if (DisplayedScore > Score) { DisplayedScore -= 1; }
			ScoreText.text = string.Empty + DisplayedScore;
		}
	}
	
	public void SaveHighscore()
	{
		// Only a score above BestScore is stored, and the sound played tells the player which case
		// occurred.
		if (Score > BestScore)
		{
			PlayerPrefs.SetInt(strHighScore, Score);
			SoundManager.Play(SoundManager.Instance.ClipNewHighscore);
		}
		else
		{
			SoundManager.Play(SoundManager.Instance.ClipGameComplete);
		}
	}
	
	public void LoadHighscore()
	{
		BestScore = PlayerPrefs.GetInt(strHighScore, 0);
		BestScoreText.text = string.Empty + BestScore;
	}
}
