using UnityEngine;

/// <summary>
/// The panels of the older typing tutorial: level choice, play and result.
/// </summary>
public class GameUIController : Singleton<GameUIController>
{
    [SerializeField] private GameObject choosingLevelPanel;
    [SerializeField] private GameObject gamePanel;
    [SerializeField] private GameObject resultLevelPanel;

    public GameObject ChoosingLevelPanel => choosingLevelPanel;
    public GameObject GamePanel => gamePanel;

    public void ClearUIGame()
    {
        choosingLevelPanel.SetActive(false);
        gamePanel.SetActive(false);
        resultLevelPanel.SetActive(false);
    }
}
