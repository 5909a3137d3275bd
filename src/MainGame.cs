/*
 * Scene-level singleton for the main scene that marks Config as being in the main scene, clears
 * the viewer flag, and gives access to the waiting panel and the minimap reset.
 */
using System.Threading.Tasks;
using UnityEngine;

public class MainGame : MonoBehaviour
{
    public static MainGame Instance;
    [SerializeField] private GameObject waitingPanel;

    private void Awake()
    {
        Instance = this;
        Singleton<Config>.Instance.SceneStatus = SceneStatus.IN_MAIN_SCENE;
    }

    void Start()
    {
        Brirovel.Room.RoomOptionParam.Instance.IsViewer = false;
    }

    public async void ResetDefaultMiniMap()
    {
        // Polls every 100 ms until the minimap singleton exists, and only then resets it; the
        // method is async void, so callers cannot await it.
        while (!MiniMap.Instance)
        {
            await Task.Delay(100);
        }
        MiniMap.Instance?.ResetDefaultMiniMap();
    }

    public void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }
}
