/*
 * Drives the additively loaded Setting scene. Start wires every button to its handler and syncs
 * the volume slider and its on/off images with Config.BgVolume. Back, Exit and Change Position
 * close the scene by removing "Setting" and calling Config.SetNotUseKeyCode. UIGlobal sets
 * IsUseKeyCode when Escape opens this scene. Quit closes sockets and exits. Logout clears the
 * saved user data, returns to login, saves the player's position and resets chat data.
 */
using EduGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    [SerializeField] private Button btnBack, btnChangePosition, btnSoundSetting, btnQuitApp, btnExit, btnLogout;
    
    [Header("Sound Panel")]
    [SerializeField] private Transform soundPanel;
    [SerializeField] private Button btnCloseSoundPanel;
    [SerializeField] private Image imgBgOff, imgBgOn; 
    [SerializeField] private Slider sliderVolume;

    void Start()
    {
        // UIGlobal shows the loading screen before it loads this scene, so it is hidden once the
        // scene starts.
        Singleton<LoadingManager>.Instance.Hide();

        // Runtime listeners added earlier from code are cleared first, so each button runs only
        // the handler added here.
        btnBack.onClick.RemoveAllListeners();
        btnBack.onClick.AddListener(OnClickBack);

        btnExit.onClick.RemoveAllListeners();
        btnExit.onClick.AddListener(OnClickBack);

        btnChangePosition.onClick.RemoveAllListeners();
        btnChangePosition.onClick.AddListener(OnClickChangePosition);

        btnSoundSetting.onClick.RemoveAllListeners();
        btnSoundSetting.onClick.AddListener(OnClickSetupSound);

        btnQuitApp.onClick.RemoveAllListeners();
        btnQuitApp.onClick.AddListener(OnQuitApp);

        btnCloseSoundPanel.onClick.AddListener(OnClickCloseSoundPanel);

        btnLogout.onClick.RemoveAllListeners();
        btnLogout.onClick.AddListener(OnClickLogout);

        LoadSetupSound();
    }

    private void LoadSetupSound()
    {
        // The value is set before the listener is added, so this first load does not run
        // OnVolumeChange or write the volume back.
        sliderVolume.value = Singleton<Config>.Instance.BgVolume;

        // A volume of 0 shows the off image, and any positive volume shows the on image.
        imgBgOff.gameObject.SetActive(sliderVolume.value == 0);
        imgBgOn.gameObject.SetActive(sliderVolume.value > 0);
        
        sliderVolume.onValueChanged.AddListener(OnVolumeChange);
    }

    private void OnVolumeChange(float value)
    {
        Singleton<Config>.Instance.BgVolume = value;
        imgBgOff.gameObject.SetActive(value == 0);
        imgBgOn.gameObject.SetActive(value > 0);
    }

    private void OnClickCloseSoundPanel()
    {
        soundPanel.gameObject.SetActive(false);
    }

    private void OnQuitApp()
    {
        // Sockets are closed before Application.Quit, which has no effect when running inside the
        // Unity editor.
        UnityMainThread.CloseAllSockets(500);
        Application.Quit();
    }

    private void OnClickLogout()
    {
        // Removing this key clears the stored user data before the app returns to the login flow.
        PlayerPrefs.DeleteKey("UserData");
        UnityMainThread.Instance.ReturnToLogin();
        PlayerPositionSave.Instance.GetPlayerPosition(Singleton<Config>.Instance.MyPlayer.gameObject.transform.position);
        PlayerPositionSave.Instance.SavePlayerPosition();
        Singleton<Chat.ChatData>.Instance.ResetData();
    }

    private void OnClickSetupSound()
    {
        soundPanel.gameObject.SetActive(true);
    }

    private void OnClickChangePosition()
    {
    	// Moves the player to the default spot, then closes exactly as Back does.
    	LobbyRoomManager.Instance.SetDefaultPosition();
        
        Singleton<SceneBase>.Instance.RemoveScene("Setting");
        Singleton<Config>.Instance.SetNotUseKeyCode();
    }

    private void OnClickBack()
    {
        Singleton<SceneBase>.Instance.RemoveScene("Setting");
        Singleton<Config>.Instance.SetNotUseKeyCode();
    }
}
