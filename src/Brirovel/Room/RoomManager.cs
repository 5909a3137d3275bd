using UnityEngine.SceneManagement;

namespace Brirovel.Room
{
    /// <summary>
    /// Leaves a room or match scene for the lobby, loading MainGame and UIGlobal as the login does.
    /// </summary>
    public class RoomManager : Singleton<RoomManager>
    {
        public bool PlayerDisconnect { get; set; }

        public void GoBackToMainGame()
        {
            // MainGame.Awake sets IN_MAIN_SCENE once the lobby is up; invites wait on this state.
            Singleton<Config>.Instance.SceneStatus = SceneStatus.IS_LOADING_MAIN_SCENE;
            Singleton<SceneBase>.Instance.LoadScene(GameConst.SceneName.MAIN_GAME, LoadSceneMode.Single, true, true);
            Singleton<SceneBase>.Instance.LoadScene(GameConst.SceneName.UI_GLOBAL, LoadSceneMode.Additive, true, true);
        }
    }
}
