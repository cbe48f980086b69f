public class BSPlayerScore
{
    public readonly int score;
    public readonly string playerName;

    public BSPlayerScore(string _playerName, int _score)
    {
        score = _score;
        playerName = _playerName;
    }

    public bool ScoreIsBetter(int testScore)
    {
        return score < testScore;
    }
}
