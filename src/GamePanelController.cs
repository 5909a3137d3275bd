using UnityEngine;

/// <summary>
/// The play panel of the older typing tutorial; TimeTotal is the seconds spent on the round.
/// </summary>
public class GamePanelController : Singleton<GamePanelController>
{
    public float TimeTotal { get; private set; }

    /// <summary>Starts the current level again from a score and time of zero.</summary>
    public void OnReplayGame()
    {
        GameController.Instance.ResetGame();
        TimeTotal = 0f;
        GameController.SetGameState(GameState.Playing);
    }

    private void Update()
    {
        if (GameController.State == GameState.Playing)
        {
            TimeTotal += Time.deltaTime;
        }
    }
}
