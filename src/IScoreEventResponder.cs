/// <summary>
/// Receives a newly beaten highscore together with the previous highscore.
/// </summary>
public interface IScoreEventResponder
{
	void OnBeatHighscore( int newHighscore, int previousHighscore );
}
