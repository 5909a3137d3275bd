/*
 * A form for creating a normal room, with a name, an optional password, an optional player count,
 * and viewer and language toggles. Input callbacks clean each field and update three validity
 * flags, and the Create button is enabled only when all three hold. Viewer and language choices
 * are written straight to the shared RoomOptionParam. On create, the player count is
 * range-checked, the game type in RoomData picks a region string, and a RoomInfo with a JSON
 * config is sent through API.SendCreateRoom.
 */
using System;
using System.Text.RegularExpressions;
using Duck.Http;
using Duck.Http.Service;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomCreateNormal : MonoBehaviour
{
    [SerializeField] TMP_InputField ipfName;
    [SerializeField] TMP_InputField ipfPass;
    [SerializeField] TMP_InputField ipfMaxPlayer;
    [SerializeField] Toggle tgPassword;
    [SerializeField] Toggle tgMaxPlayer;
    [SerializeField] Toggle tgViewer;
    [SerializeField] Toggle tgLanguage;
    [SerializeField] TMP_Dropdown drLanguage;
    [SerializeField] Button btnCreate;
    [SerializeField] Button btnExit;

    /// <summary>
    /// The name starts invalid because its field starts empty. Password and player count count as
    /// valid while their toggles are off.
    /// </summary>
    private bool _isStableName=false;
    private bool _isStablePassword = true;
    private bool _isStableMaxPlayer = true;
    
    bool _canCreateRoom => _isStableName && _isStablePassword && _isStableMaxPlayer;

    /// <summary>
    /// Six players are used whenever the player-count toggle is off.
    /// </summary>
    int _maxPlayer = 6;

    void Start()
    {
        // Listeners are added once here, and the button starts disabled because the empty name is
        // invalid.
        btnCreate.interactable = _canCreateRoom;
        btnCreate.onClick.AddListener(OnClickCreate);
        btnExit.onClick.AddListener(OnClickExit);
        tgPassword.onValueChanged.AddListener(OnTogglePassChanged);
        tgMaxPlayer.onValueChanged.AddListener(OnToggleMaxPlayerChanged);
        tgViewer.onValueChanged.AddListener(OnToggleViewerChanged);
        tgLanguage.onValueChanged.AddListener(OnToggleLanguageChanged);
        drLanguage.onValueChanged.AddListener(OnLanguageChanged);
        ipfName.onValueChanged.AddListener(OnEditRoomName);
        ipfPass.onValueChanged.AddListener(OnEditPassword);
        ipfMaxPlayer.onValueChanged.AddListener(OnEditMaxPlayer);
    }

    private void OnEditMaxPlayer(string s)
    {
        ipfMaxPlayer.text = s.Trim();
        // Any non-empty text counts as valid, even if it is not a number. A failed TryParse sets
        // _maxPlayer to 0, so "abc" enables Create, but OnClickCreate then rejects it with the
        // notice.
        _isStableMaxPlayer = ipfMaxPlayer.text.Length > 0;
        if(_isStableMaxPlayer)
        {
            int.TryParse(ipfMaxPlayer.text, out _maxPlayer);
        }
        UpdateCreateButtonStatus();
    }

    private void OnEditPassword(string s)
    {
        // Non-alphanumerics are stripped, and at least 2 characters must remain. For example, "a
        // b!" becomes "ab", which is valid.
        ipfPass.text = StandardizePassword(s).Trim();
        _isStablePassword = ipfPass.text.Length > 1;
        UpdateCreateButtonStatus();
    }

    private void OnEditRoomName(string s)
    {
        // Angle-bracket tags are removed, then the text is trimmed, and at least 3 characters must
        // remain. For example, "<b>Hi</b>" becomes "Hi", which is invalid.
        ipfName.text = Standardize(s).Trim();
        _isStableName = ipfName.text.Length > 2;
        UpdateCreateButtonStatus();
    }

    private void OnToggleLanguageChanged(bool isOn)
    {
        // The current dropdown value is copied when the toggle changes because OnLanguageChanged
        // fires only when the selection itself changes. The cast relies on the dropdown order
        // matching LanguageType.
        drLanguage.interactable = isOn;
        RoomOptionParam.Instance.languageType = (LanguageType)drLanguage.value;
        RoomOptionParam.Instance.IsLanguageSelection = isOn;
    }

    private void OnLanguageChanged(int idSelected)
    {
        RoomOptionParam.Instance.languageType = (LanguageType)idSelected;
    }

    private void OnToggleViewerChanged(bool isOn)
    {
        RoomOptionParam.Instance.IsViewer = isOn;
    }

    private void OnToggleMaxPlayerChanged(bool isOn)
    {
        ipfMaxPlayer.gameObject.SetActive(isOn);
        // Turning the option off clears the field and restores 6. Turning it on makes the flag
        // invalid until a count is typed.
        if (!isOn)
        {
            ipfMaxPlayer.text = string.Empty;
            _maxPlayer = 6;
        }
        _isStableMaxPlayer = !isOn;
        UpdateCreateButtonStatus();
    }

    private void OnTogglePassChanged(bool isOn)
    {
        ipfPass.gameObject.SetActive(isOn);
        // Turning the password off clears it. Turning it on keeps Create disabled until a password
        // of at least 2 characters is entered.
        if (!isOn)
        {
            ipfPass.text = string.Empty;
        }
        _isStablePassword = !isOn;
        UpdateCreateButtonStatus();
    }

    private void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowRoomList();
        // Leaving the form returns to the room list and resets the viewer settings on
        // RoomOptionParam.
        RoomOptionParam.Instance.ResetMasterClientViewer();
    }

    private void OnClickCreate()
    {
        // Counts outside 2 to 6, including the 0 left by a failed parse, show a notice and send
        // nothing.
        if (_maxPlayer < 2 || _maxPlayer > 6)
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Số người chơi phải nằm trong khoảng từ 2-6", "", "Đóng", null, null, true,
                true);
            return;
        }

        string regionUrl;
        // Each supported game type maps to its region string. Any other type is logged and the
        // request is dropped.
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.TypingGame:
                regionUrl = "TypingGame";
                break;
            case GameType.MathBattleGame:
                    regionUrl = "MathBattleGame";
                    break;
            case GameType.SailingGame:
                regionUrl = "SailingGame";
                    break;
            default:
                    CustomLogger.LogErrorOfOther("Invalid Gametype: "+Singleton<RoomData>.Instance.GameType.ToString());
                    return;
        }
        var data = new EduGame.APIDataType.RoomInfo()
        {
            regionId = regionUrl,
            roomName = ipfName.text,
            password = ipfPass.text,
            gameType = Singleton<RoomData>.Instance.GameType,
            maxPlayer = _maxPlayer,
            roomSize = _maxPlayer
        };
        // Every game type gets this config, with one team per player, so 4 players give Team = 4
        // with 1 player per team.
        var mathbattlegameconfig = new EduGame.APIDataType.ConfigJsonMathBattleGame()
        {
            Team = _maxPlayer,
            PlayersPerTeam = 1,
            IsOnlyViewer = RoomOptionParam.Instance.IsViewer
        };
        data.configJson = JsonConvert.SerializeObject(mathbattlegameconfig);
        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType;
        // Create stays disabled after sending until an input change or a reset sets it again,
        // which prevents a duplicate request.
        btnCreate.interactable = false;
        API.SendCreateRoom(data);
        RoomOptionParam.Instance.roomPass = data.password;
        // The logged payload lists its fields explicitly and leaves out the password.
        CustomLogger.LogErrorOfOther("Send create room normal :" + JsonConvert.SerializeObject(new { data.regionId, data.roomName, data.gameType, data.maxPlayer, data.roomSize, data.configJson }));
    }

    void UpdateCreateButtonStatus()
    {
        btnCreate.interactable = _canCreateRoom;
    }

    public string Standardize(string text)
    {
        return Regex.Replace(text, "<.*?>", string.Empty);
    }

    private string StandardizePassword(string text)
    {
        return System.Text.RegularExpressions.Regex.Replace(text, "[^0-9a-zA-Z]+", string.Empty);
    }

    /// <summary>
    /// When a toggle's value changes, switching it off raises its listener, once those are added in
    /// Start, and that listener clears the password or the player count and restores the flags.
    /// Clearing the name likewise raises OnEditRoomName, which marks the name invalid.
    /// </summary>
    public void ResetData()
    {
        ipfName.text = string.Empty;
        tgPassword.isOn = false;
        tgMaxPlayer.isOn = false;
        tgViewer.isOn = false;
        tgLanguage.isOn = false;
        btnCreate.interactable = false;
        btnExit.interactable = true;
    }
}
