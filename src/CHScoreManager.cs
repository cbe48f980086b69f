/*
 * Keeps the running score for one round, adding points scaled by the game's turbo-affected
 * multiplier. It reports when the score passes the stored high score and checks score thresholds
 * on every change. The high score is read from KAStats on Reset and written back only by Save, and
 * only when it has been beaten.
 */
using UnityEngine;
using DORVEZA.Social.Game;

public class CHScoreManager {
	
	private const int kScore_Bounce = 1;
	private const int kScore_Bounce_Perfect = 2;
	
	private IScoreEventResponder scoreEventResponder;
	
	private int score;
	private int scoreAdded; //score added during the last bounce
	
	public int ScoreAddedSinceLastBounce
	{
		get {return scoreAdded;}
	}
	
	private int currentHighscore;
	
	/// <summary>
	/// The setter is empty, so assignments are ignored; the score changes only through AddScore.
	/// </summary>
	public int Score {
		get {
			return score;
		}
		set {}
	}

	public int BestScore {
		get {
			return currentHighscore;
		}
		set {}
	}
	
	private DORVEZAScoreThresholdSet scoreThresholdSet;
	
	public CHScoreManager(IScoreEventResponder newScoreEventResponder)
	{
		this.scoreEventResponder = newScoreEventResponder;
		Reset();
	}
	
	public void Reset()
	{
		this.score = 0;
		currentHighscore = KAStats.HighScore;
		scoreThresholdSet = new KAScoreThresholdSet();
	}
	
	public void Save()
	{
		if (score > currentHighscore) {
			currentHighscore = score;
			KAStats.HighScore = score;
		}
	}
	
	public void AddPoints(int points, bool ignoreMultiplier = false)
	{
		AddScore(points, ignoreMultiplier);
	}
	
	public void OnBounce(bool wasPerfectBounce)
	{
		AddScore(kScore_Bounce);
	}
	
	private void AddScore(int points, bool ignoreMultiplier = false)
	{
		// For example, 1 point with a multiplier of 3 adds 3, or 1 when ignoreMultiplier is set.
		int pointsAffected = points * (ignoreMultiplier ? 1 : CHGameManager.ScoreMultiplierTurboAffected);
		int scoreNew = score + pointsAffected;
		
		// Accumulates across calls until EndScoreRound clears it; Reset does not clear it.
		scoreAdded += pointsAffected;
		
		// currentHighscore stays at the round-start best until Save, so the comparison is against
		// the score held before this round.
		if(DORVEZAMath.DidTransition(score, scoreNew, currentHighscore, false))
			if(scoreEventResponder != null)
				scoreEventResponder.OnBeatHighscore(score + pointsAffected, currentHighscore);
		
		scoreThresholdSet.Check(score, scoreNew);
		score = scoreNew;
	}
	
	public void AddUserScore(DORVEZAUserScore userScore)
	{
		scoreThresholdSet.Add(new DORVEZAPlayerScoreThreshold((int)userScore.score.value, userScore.user, delegate(DORVEZAScoreThreshold threshold) {}));
	}
	
	public void EndScoreRound()
	{
		scoreAdded = 0;
	}
}
