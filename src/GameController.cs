/// <summary>
/// Score, level and phase of the older typing tutorial.
/// </summary>
public class GameController : Singleton<GameController>
{
    /// <summary>Correct words of the round being played.</summary>
    public static int Score;

    public static int levelGame { get; private set; }
    public static GameState State { get; private set; }

    public static void SetGameState(GameState state)
    {
        State = state;
    }

    /// <summary>Moves to the level and loads its settings (words to pass, reward).</summary>
    public static void SetLevelGame(int level)
    {
        levelGame = level;
        ReadDataFormJson.LoadLevel(level);
    }

    public void ResetGame()
    {
        Score = 0;
    }
}
