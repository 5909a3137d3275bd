/*
 * Runs the login scene, from entering credentials to loading the main game. Awake registers the
 * button listeners, compares the running version with the server's, and shows a random tip. Typed
 * credentials, the saved account and device quick login each call the API and start a real-time
 * timeout. On success, IE_LoadDataAPI waits for shop data and then opens map selection or
 * character creation. ShowLoadingSocket runs the socket loading bar together with a socket-mode
 * timeout. The flags IsReceivedSocket, ShopManager.IsReceivedShopData and
 * SocketDataManager.IsReceivedDataApiMaster are shared by these coroutines, and ReturnLogin resets
 * them, stops the coroutines and closes the sockets.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Duck.Http.Service;
using EduGame;
using EduGame.APIDataType;
using Facebook.Unity;
using Norlelio.Landefen.Gam.GameServer.Handlers;
using LoginNamespace.Notice;
using Brirovel;
using Brirovel.Common.Enum;
using Brirovel.Common.Extensions;
using MessagePack;
using Newtonsoft.Json;
using PlayFab;
using SslSocket.SocketService;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Login : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; the tips callback checks it for null so it does nothing
    /// once the scene is gone.
    /// </summary>
    public static Login Instance;

    [Header("Login Form")]
    [SerializeField] private GameObject objLoginForm;

    [SerializeField] private InputField ipfUserName, ipfPassword;
    [SerializeField] private Button btnLogin, btnQuickLogin, forgotPass;
    [SerializeField] private Toggle tgPass, tgSavePass;
    [SerializeField] private FormTabInputField formTabInputField;

    [Header("Version")]
    [SerializeField] private TextMeshProUGUI txtVersion;

    [Header("Login Select Character")]
    [SerializeField] private LoginSelectCharacter loginSelectCharater;

    [Header("Map selection")]
    [SerializeField] private MapSelection mapSelection;

    [Header("Loading Socket")]
    [SerializeField] private GameObject objLoadingSocket;
    [SerializeField] private GameObject imgFigureLoading;
    [SerializeField] private Image imgSliderLoadingSocket;
    [SerializeField] private Image imgLoadingSocket;
    [SerializeField] private Image imgFollowing;
    [SerializeField] private TextMeshProUGUI txtSliderLoadingSocket;
    [SerializeField] private Text tipAndTrick;
    public string DisplayNameInput { get; set; } = "";
    /// <summary>
    /// Full length in seconds of the socket loading bar; the timed fill stops at a random point
    /// between 90% and 100% of it.
    /// </summary>
    private float _timeLoading = 5f;
    /// <summary>
    /// Bound for the first wait loop in IE_LoadDataAPI, set back to 2 after each load.
    /// </summary>
    private float _timeLoadingData = 2f;
    /// <summary>
    /// Start position of the loading figure, captured in Start and restored at the beginning of
    /// every IE_LoadDataSocket run.
    /// </summary>
    private float _posFigureLoadingX, _posFigureLoadingY;
    /// <summary>
    /// Seconds of bar progress; it only grows while Config.IsAPIRequestDone is true, and
    /// ReturnLogin and the end of IE_LoadDataSocket set it back to 0.
    /// </summary>
    private float _time;
    private float _timeData;

    /// <summary>
    /// Most recent timeout enumerator; each login path replaces it, so StopCoroutineTimeOut and
    /// IE_LoadDataAPI can only cancel the latest one.
    /// </summary>
    public IEnumerator _coroutineTimeOut;
    private Coroutine _coroutineLoadDataSocket;

    //Check set Display Name
    public bool IsSetDisplayName { get; set; }
    public bool IsReceiveDataName { get; set; }
    /// <summary>
    /// Set false by ShowLoadingSocket for a fresh login and true when changing map;
    /// IE_LoadDataSocket waits for it and the socket-mode timeout fails without it.
    /// </summary>
    public bool IsReceivedSocket { get; set; }

    public const string DISPLAYNAME_EXIST = "Tên nhân vật đã tồn tại";
    public const string DISPLAYNAME_MIN = "Tên nhân vật phải lớn hơn 3 ký tự";

    [Header("Login Old Acc")]
    [SerializeField] private GameObject continuePanel;
    [SerializeField] private TMP_Text userNameSaved;
    [SerializeField] private Button btnLoginOldAcc;
    [SerializeField] private Button btnLoginOtherAcc;
    [SerializeField] private AvatarDisplay oldAvatar;
    [SerializeField] private Image imgHead, imgBody;

    [Header("Login Contact")]
    [SerializeField] private Button cskhBtn;
    [SerializeField] private Button homeBtn;
    [SerializeField] private Button noticeBtn;
    [SerializeField] private NoticeMaintenance popupNotice;

    [Header("Tab")]
    [SerializeField] private Text txtLoginTab;
    [SerializeField] private Text txtRegisterTab;
    [SerializeField] private Button btnShowLoginTab;
    [SerializeField] private Button btnShowRegisterTab;
    [SerializeField] private GameObject loginTab;
    [SerializeField] private RegisterPanel registerTab;

    [Header("Notice")]
    [SerializeField] private GameObject notice;

    #region UNITY METHODS

    private void Awake()
    {
        Instance = this;
        // Clearing IsAPIRequestDone keeps the socket loading bar frozen until the API flow marks
        // the request done again.
        Config.Instance.SceneStatus = SceneStatus.IN_LOGIN_SCENE;
        Config.Instance.IsAPIRequestDone = false;

        //CheckVersion
        API.GetVersion(CheckVersion);

        // Init TipAndTrick
        if (Config.Instance.TipsAndTricks != null && Config.Instance.TipsAndTricks.Count > 0)
        {
            var x = Utils.RandomInteger(Config.Instance.TipsAndTricks.Count);
            tipAndTrick.text = Config.Instance.TipsAndTricks[x];
        }
        else
        {
            tipAndTrick.text = "";
            API.GetTipsAndTricks(() =>
            {
                if (Instance == null) return;
                if (Config.Instance.TipsAndTricks != null && Config.Instance.TipsAndTricks.Count > 0)
                {
                    var x = Utils.RandomInteger(Config.Instance.TipsAndTricks.Count);
                    tipAndTrick.text = Config.Instance.TipsAndTricks[x];
                }
            });
        }

        Application.targetFrameRate = Constants.TargetFPS;
        btnLogin.onClick.AddListener(OnClickLogin);
        btnQuickLogin.onClick.AddListener(OnClickQuickLogin);
        SoundManager.Instance.Initilize();

        btnLoginOldAcc.onClick.AddListener(OnClickLoginOldAcc);
        btnLoginOtherAcc.onClick.AddListener(OnClickLoginOtherAcc);

        ipfPassword.onValueChanged.AddListener(OnIpfPassWordChange);
        tgPass.onValueChanged.AddListener(OnTgPassChange);

        forgotPass.onClick.AddListener(ShowPopupNotImplement);

        cskhBtn.onClick.AddListener(ShowPopupNotImplement);
        homeBtn.onClick.AddListener(ShowHomePage);
        noticeBtn.onClick.AddListener(OnClickNotice);
        forgotPass.onClick.AddListener(ShowPopupNotImplement);

        btnShowRegisterTab.onClick.AddListener(OnClickRegisterTab);
        btnShowLoginTab.onClick.AddListener(OnClickLoginTab);

        // Hides any loading overlay still showing when the scene opens.
        Singleton<LoadingManager>.Instance.Hide();
    }

    private void Start()
    {
        // When coming back only to change map, the login form is skipped and map selection opens
        // directly.
        if (Config.Instance.IsChangeMap)
        {
            loginSelectCharater.gameObject.SetActive(false);
            HideLoginForm();
            ShowMapSelection();
        }
        else
        {
            OnClickLoginTab();
        }
        // Recorded here so every loading run can put the figure back at its starting point.
        _posFigureLoadingX = imgFigureLoading.transform.localPosition.x;
        _posFigureLoadingY = imgFigureLoading.transform.localPosition.y;
    }

    #endregion

    #region REGISTER TAB

    /// <summary>
    /// Opens the login tab, which may show the saved-account panel, then forces the manual form and
    /// fills in the credentials just registered.
    /// </summary>
    public void OpenLoginTabAfterRegister(string username, string password)
    {
        OnClickLoginTab();
        formTabInputField.gameObject.SetActive(true);
        continuePanel.SetActive(false);
        ipfUserName.Select();
        ipfUserName.ActivateInputField();
        ipfUserName.text = username;
        ipfPassword.text = password;
    }

    private void OnClickNotice()
    {
        // The overlay stays until the notification callback opens the popup and hides it.
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        NoticeMaintenanceDataMaqnager.Instance.GetSystemNotification(() =>
        {
            popupNotice.gameObject.SetActive(true);
            popupNotice.SetData();
            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    /// <summary>
    /// When avatar, username and password are all saved, shows the continue panel with the saved
    /// name, level and avatar sprites; otherwise shows the form prefilled with whatever was saved.
    /// </summary>
    private void OnClickLoginTab()
    {
        txtLoginTab.fontStyle = FontStyle.Bold;
        txtRegisterTab.fontStyle = FontStyle.Normal;
        txtLoginTab.text = "<color=#1E1BEE>Đăng nhập</color>";
        txtRegisterTab.text = "<color=#FFFFFF>Đăng ký</color>";
        btnShowLoginTab.interactable = false;
        btnShowRegisterTab.interactable = true;
        loginTab.SetActive(true);
        registerTab.gameObject.SetActive(false);
        ipfUserName.Select();
        ipfUserName.ActivateInputField();
        if (Config.Instance.IsSavedAvatarAndLevel() && Config.Instance.IsSavedUserName() && Config.Instance.IsSavedPassword())
        {
            continuePanel.SetActive(true);
            formTabInputField.gameObject.SetActive(false);
            userNameSaved.text = Config.Instance.GetSavedUsername();
            Dictionary<BodyPositionEnum, int> avatarDictionary = Config.Instance.GetSavedAvatar();
            // TryGetValue leaves headId or bodyId at 0 when that body part is missing from the
            // saved avatar.
            avatarDictionary.TryGetValue(BodyPositionEnum.HEAD, out int headId);
            avatarDictionary.TryGetValue(BodyPositionEnum.UPPER_BODY, out int bodyId);
            // A missing or non-numeric saved level reaches FillData as -1.
            if (!int.TryParse(Config.Instance.GetSavedLevel(), out int level))
            {
                level = -1;
            }
            oldAvatar.FillData(false, userNameSaved.text, level, null);
            imgHead.sprite = Config.Instance.GetImageAvatarHead(headId);
            imgBody.sprite = Config.Instance.GetImageAvatarUppberBody(bodyId);
        }
        else
        {
            continuePanel.SetActive(false);
            formTabInputField.gameObject.SetActive(true);
            // With a saved username, focus jumps to the password field.
            if (Config.Instance.IsSavedUserName())
            {
                ipfUserName.text = Config.Instance.GetSavedUsername();
                ipfPassword.Select();
                ipfPassword.ActivateInputField();
            }
            if (Config.Instance.IsSavedPassword())
            {
                ipfPassword.text = Config.Instance.GetSavedPassword();
            }
        }
    }

    private void OnClickRegisterTab()
    {
        txtLoginTab.fontStyle = FontStyle.Normal;
        txtRegisterTab.fontStyle = FontStyle.Bold;
        txtLoginTab.text = "<color=#FFFFFF>Đăng nhập</color>";
        txtRegisterTab.text = "<color=#1E1BEE>Đăng ký</color>";
        btnShowLoginTab.interactable = true;
        btnShowRegisterTab.interactable = false;
        loginTab.SetActive(false);
        registerTab.gameObject.SetActive(true);
        registerTab.FocusIpfUserName();
        // Clears the login fields so credentials typed there don't linger while the register tab
        // is open.
        formTabInputField.ClearPasswordAndUserName();
    }
    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Kiểm tra phiên bản game đang chạy
    /// </summary>
    /// <param name="res"></param>
    private void CheckVersion(string res)
    {
        // The response's data field is parsed as a System.Version, so parts compare numerically:
        // current 1.0.2 against latest 1.0.10 counts as older and takes the update branch.
        var gameVersion = JsonConvert.DeserializeObject<GameVersion>(res);
        System.Version latestVersion = new(gameVersion.data);
        System.Version currVersion = new(Application.version);

        switch (currVersion.CompareTo(latestVersion))
        {
            case -1:
                // Both buttons quit the game; the update button first opens a path made by
                // removing "\Game" from the current directory.
                Singleton<Notice>.Instance.Show("Thông báo", $"Đã có bản cập nhật {latestVersion}. Vui lòng cập nhật để trải nghiệm các tính năng mới.", "Cập nhật", "Thoát", () =>
                {
                    Application.OpenURL(Directory.GetCurrentDirectory().Replace("\\Game",string.Empty) + "\\Brirovel.exe");
                    Application.Quit();
                }, () =>
                {
                    Application.Quit();
                }, true, true);
                break;
            case 0:
                Debug.Log("two versions are equal");
                break;
            case 1:
                Debug.Log("current version is greater than latest version");
                break;
            default:
                break;
        }
        //Get game version
        SetTextVersion();
    }

    public void InitLoginSelectCharacter()
    {
        loginSelectCharater.Init();
    }
    //check button select map
    public void CheckActiveButtonSelectMap()
    {
        loginSelectCharater.CheckActiveBtnSelectMap();
    }

    //show or hide button select map
    public void SetActiveButtonSelectMap(bool isActive)
    {
        loginSelectCharater.SetActiveBtnSelectMap(isActive);
    }

    public void ReturnLogin()
    {
        // Undoes a login attempt: the loading and timeout coroutines stop and the flags go back to
        // false, so the next attempt waits for fresh data before ping and sockets shut down.
        objLoadingSocket.SetActive(false);
        ShowLoginForm();

        if (_coroutineLoadDataSocket != null)
            StopCoroutine(_coroutineLoadDataSocket);
        StopCoroutineTimeOut();
        _time = 0;
        IsReceivedSocket = false;
        Singleton<ShopManager>.Instance.IsReceivedShopData = false;

        Singleton<Config>.Instance.ResetDataLogout();

        Singleton<PingChecker>.Instance.StopPing();

        UnityMainThread.CloseAllSockets(500);
    }

    public void ShowLoginForm()
    {
        // Cleared so the next IE_LoadDataAPI waits for new shop data instead of reading a stale
        // flag.
        Singleton<ShopManager>.Instance.IsReceivedShopData = false;
        objLoginForm.SetActive(true);
        // Keeps the register tab if it is open; otherwise rebuilds the login tab, saved-account
        // panel included.
        if (registerTab.gameObject.activeInHierarchy)
        {
            registerTab.FocusIpfUserName();
        }
        else
        {
            OnClickLoginTab();
        }
        ShowTxtVersion();
    }

    public void ShowLoginSelectCharacter()
    {
        mapSelection.gameObject.SetActive(false);
        loginSelectCharater.gameObject.SetActive(true);
        HideTxtVersion();
    }

    public void HideLoginForm()
    {
        objLoginForm.SetActive(false);
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HideMapSelection()
    {
        mapSelection.Hide();
    }

    public void ShowTxtVersion()
    {
        txtVersion.gameObject.SetActive(true);
    }

    public void HideTxtVersion()
    {
        txtVersion.gameObject.SetActive(false);
    }

    public void ShowMapSelection()
    {
        mapSelection.Init();
    }

    /// <summary>
    /// async void, so callers can't await it or see its exceptions.
    /// </summary>
    public async void ShowLoadingSocket()
    {
        objLoadingSocket.SetActive(true);
        // A map change already has a live socket, so the flag is preset to true and only the first
        // login has to wait for it.
        if (!Config.Instance.IsChangeMap)
        {
            IsReceivedSocket = false;
        }
        else
        {
            IsReceivedSocket = true;
        }

        // A single 100 ms wait when user info is still missing; the coroutines start either way.
        if (Config.Instance.UserInfo == null)
        {
            await Task.Delay(100);
        }
        _coroutineLoadDataSocket = StartCoroutine(IE_LoadDataSocket());
        // False selects socket mode, which checks the master-data and socket flags instead of shop
        // data.
        _coroutineTimeOut = IE_TimeOutLogin(false);
        StartCoroutine(_coroutineTimeOut);
    }

    public void ConnectSocket(ConnectMasterResponse data)
    {
        // The secret key is stored before either connection starts.
        SocketMainService.SecretKey = data.secretKey;

        // ConnectTCPSocket is async void, so UDP setup starts without waiting for the TCP connect.
        ConnectTCPSocket(data.tcp);
        ConnectUDPSocket(data.udp);
    }

    private async void ConnectTCPSocket(SocketConfig tcp)
    {
        // The endpoint goes into the shared Constants before connecting.
        Constants.TCP_SOCKET_BASE = tcp.host;
        Constants.TCP_SOCKET_PORT = tcp.port;

        if (await SocketMainService.ConnectToUserSocketServer())
        {
            // The dictionary is created only once; an existing one is kept as it is.
            if (Singleton<SocketDataManager>.Instance.UserInGames == null)
            {
                Singleton<SocketDataManager>.Instance.UserInGames = new ConcurrentDictionary<string, UserInGame>();
            }

            Singleton<SocketDataManager>.Instance.GetUsersInGame();
            HandlerManager.GetInstance();
            // Polls every 200 ms until the handshake flag is set; the identify request is sent
            // only after that.
            while (!SocketMainService.IsHandshakedMain)
            {
                await Task.Delay(200);
            }

            SocketMainService.SendIdentifyRequest();

            Singleton<SocketConnectManager>.Instance.SetStatus("Connected");
            // Cleared after identifying, so a later connection has to wait for a new handshake.
            SocketMainService.IsHandshakedMain = false;
        }
        else
        {
            // On failure, teardown and the message run through StartExceptionAction; ReturnLogin
            // closes the sockets and resets the flags.
            UnityMainThread.Instance.StartExceptionAction(() =>
            {
                SocketMainService.CloseSocket();
                ReturnLogin();
                StopCoroutineTimeOut();
                Singleton<Notice>.Instance.Show("Thông báo", "Không thể kết nối đến máy chủ Socket New", "", "Đóng", null, null, true, true);
            });
        }
    }

    private void ConnectUDPSocket(SocketConfig udp)
    {
        Constants.UDP_SOCKET_BASE = udp.host;
        Constants.UDP_SOCKET_PORT = udp.port;
        // A SyncSocket is created only when no client is connected; the new object is not kept
        // here.
        if (!SyncSocket.IsClientConnected)
        {
            new SyncSocket();
        }
    }

    /// <summary>
    /// Set Text version
    /// </summary>
    private void SetTextVersion()
    {
        // Constants.GAME_VERSION is a format string that receives Application.version as its first
        // argument.
        txtVersion.text = string.Format(Constants.GAME_VERSION, Application.version);
    }

    /// <summary>
    /// Nhận phím điểu hướng
    /// </summary>
    public void ReceiveKeyCode(bool isReceive)
    {
        loginSelectCharater.ReceiveKeyCode = isReceive;
    }

    /// <summary>
    /// Sends a fixed sample login from the editor and logs whether it succeeded.
    /// </summary>
    [EditorButton]
    public void Test()
    {
        string x = JsonConvert.SerializeObject(new User("fasfalfasngangsa", 2));
        Debug.Log(x);
        API.LoginAPI(x, () =>
        {
            Debug.Log("Success");
        }, () =>
        {
            Debug.Log("Fail");
        });
    }
    #endregion

    #region CALLBACK
    /// <summary>
    /// Click login
    /// </summary>
    private void OnClickLogin()
    {
        // Saved credentials and avatar are wiped first, so nothing from an earlier account
        // survives a new login.
        Config.Instance.RemoveUsername();
        Config.Instance.RemovePassword();
        Config.Instance.RemoveOldAvatarAndOldLevel();

        Config.Instance.SetUserName(ipfUserName.text);
        // With the toggle on, the username is saved at once, but the password only after the API
        // reports success.
        if (tgSavePass.isOn)
        {
            Config.Instance.SaveUsername();
        }
        Config.Instance.SetPassWord(ipfPassword.text);

        API.LoginAPI(JsonConvert.SerializeObject(new User(Config.Instance.UserName, Config.Instance.Password)),
            () =>
            {
                if (tgSavePass.isOn)
                {
                    Config.Instance.SavePassword();
                }
                // On success the fields are cleared, then data loading starts and connection
                // monitoring restarts.
                formTabInputField.ClearPasswordAndUserName();
                LoginGame();
                Singleton<ConnectionChecker>.Instance.ResetParams();
                StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
            }, () =>
            {
                // On failure only the password is cleared; focus goes to the password if a
                // username is present, otherwise to the username.
                formTabInputField.ClearPassword();
                if (ipfUserName.text.Length > 0)
                {
                    ipfPassword.Select();
                    ipfPassword.ActivateInputField();
                }
                else
                {
                    ipfUserName.Select();
                    ipfUserName.ActivateInputField();
                }
            });

        // Started right after the request; IE_LoadDataAPI stops it once shop data arrives,
        // otherwise ReturnLogin runs after Config.TimeOutLogin seconds.
        _coroutineTimeOut = IE_TimeOutLogin(true);
        StartCoroutine(_coroutineTimeOut);
    }
    private void ShowHomePage()
    {
        Application.OpenURL("https://portal.example/");
    }

    private void ShowPopupNotImplement()
    {
        Singleton<Notice>.Instance.Show("Thông báo", "Tính năng chưa phát triển, vui lòng đợi bản cập nhật kế tiếp", "", "Đóng", null, null, true, true);
    }

    /// <summary>
    /// Click login old account after save
    /// </summary>
    private void OnClickLoginOldAcc()
    {
        // Logs in with the saved name and password without clearing them; on failure only the
        // manual form is shown and the saved data stays.
        Config.Instance.SetUserName(userNameSaved.text);
        DailyBenefitManager.Instance.userNameClickedToggle = userNameSaved.text;
        Config.Instance.SetPassWord(Config.Instance.GetSavedPassword());

        API.LoginAPI(JsonConvert.SerializeObject(new User(Config.Instance.UserName, Config.Instance.Password)), () =>
        {
            LoginGame();
            Singleton<ConnectionChecker>.Instance.ResetParams();
            StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
        }, () =>
        {
            continuePanel.SetActive(false);
            formTabInputField.gameObject.SetActive(true);
        });

        _coroutineTimeOut = IE_TimeOutLogin(true);
        StartCoroutine(_coroutineTimeOut);
    }

    /// <summary>
    /// Click login other account after save
    /// </summary>
    private void OnClickLoginOtherAcc()
    {
        // Forgets the saved account completely and shows an empty form focused on the username.
        Config.Instance.RemoveUsername();
        Config.Instance.RemovePassword();
        Config.Instance.RemoveOldAvatarAndOldLevel();

        formTabInputField.ClearPasswordAndUserName();

        continuePanel.SetActive(false);
        formTabInputField.gameObject.SetActive(true);
        ipfUserName.Select();
        ipfUserName.ActivateInputField();
    }
    /// <summary>
    /// Call back when change value Toggle
    /// </summary>
    /// <param name="isOn"> isOn is true/false </param>
    private void OnTgPassChange(bool isOn)
    {
        // Toggle on masks the password; ForceLabelUpdate redraws the existing text with the new
        // content type.
        ipfPassword.contentType = isOn ? InputField.ContentType.Password : InputField.ContentType.Standard;
        ipfPassword.ForceLabelUpdate();
    }

    /// <summary>
    /// Callback when change password
    /// </summary>
    /// <param name="s"></param>
    private void OnIpfPassWordChange(string s)
    {
        // Every space is stripped, for example "a b c " becomes "abc". An empty field forces
        // masking on and hides the toggle.
        while (s.Contains(" "))
        {
            s = s.Replace(" ", string.Empty);
        }
        ipfPassword.text = s;
        if (s.Length == 0)
        {
            tgPass.isOn = true;
            tgPass.gameObject.SetActive(false);
        }
        else
        {
            tgPass.gameObject.SetActive(true);
        }
    }
    #endregion

    #region LOGIN GAME

    public void LoginGame()
    {
        StartCoroutine(IE_LoadDataAPI());
    }

    /// <summary>
    /// Quick login is keyed by the device identifier: PlayerPrefs maps that identifier to a session
    /// id, which is reused when present.
    /// </summary>
    public void OnClickQuickLogin()
    {
        Config.Instance.RemoveUsername();
        Config.Instance.RemovePassword();
        Config.Instance.RemoveOldAvatarAndOldLevel();

        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier)))
        {
            API.QuickLogin(JsonConvert.SerializeObject(new LoginInfo
            {
                imeiId = SystemInfo.deviceUniqueIdentifier,
                sessionId = PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier)
            }), () =>
            {
                StartCoroutine(IE_LoadDataAPI());
            });
        }
        else
        {
            // A new GUID is sent as the session and stored only in the success callback, so a
            // failed attempt leaves nothing stored.
            string session = Guid.NewGuid().ToString();
            API.QuickLogin(JsonConvert.SerializeObject(new LoginInfo
            {
                imeiId = SystemInfo.deviceUniqueIdentifier,
                sessionId = session
            }), () =>
            {
                PlayerPrefs.SetString(SystemInfo.deviceUniqueIdentifier, session);
                StartCoroutine(IE_LoadDataAPI());
            });
        }
        // These run at once, before the quick-login response arrives.
        notice.SetActive(false);
        formTabInputField.ClearPasswordAndUserName();
        Singleton<ConnectionChecker>.Instance.ResetParams();
        StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
        _coroutineTimeOut = IE_TimeOutLogin(true);
        StartCoroutine(_coroutineTimeOut);
    }

    /// <summary>
    /// Stop check timeout login
    /// </summary>
    public void StopCoroutineTimeOut()
    {
        if (_coroutineTimeOut != null)
            StopCoroutine(_coroutineTimeOut);
    }

    /// <summary>
    /// Check timeout login
    /// </summary>
    /// <param name="isApi"> Check api server or socket server </param>
    /// <returns></returns>
    public IEnumerator IE_TimeOutLogin(bool isApi = true)
    {
        yield return new WaitForSecondsRealtime(Config.TimeOutLogin);
        if (isApi)
        {
            if (!Singleton<ShopManager>.Instance.IsReceivedShopData)
            {
                ReturnLogin();
                Debug.Log($"------ Return Login by API");
                Singleton<Notice>.Instance.Show("Thông báo", "Kết nối đến máy chủ không ổn định, vui lòng kiểm tra đường truyền mạng!", "Đóng", "Đóng", null, null, true, true);
            }
        }
        else if (!Singleton<SocketDataManager>.Instance.IsReceivedDataApiMaster)
        {
            ReturnLogin();
            Debug.Log($"------ Return Login by API MASTER");
            Singleton<Notice>.Instance.Show("Thông báo", "Kết nối đến máy chủ không ổn định, vui lòng kiểm tra đường truyền mạng!", "Đóng", "Đóng", null, null, true, true);
        }
        else if (!IsReceivedSocket)
        {
            ReturnLogin();
            Debug.Log($"------ Return Login by SOCKET");
            Singleton<Notice>.Instance.Show("Thông báo", "Kết nối đến máy chủ không ổn định, vui lòng kiểm tra đường truyền mạng!", "Đóng", "Đóng", null, null, true, true);
        }
    }

    /// <summary>
    /// Load data get from API
    /// </summary>
    /// <returns></returns>
    public IEnumerator IE_LoadDataAPI()
    {
        // Both loops yield every frame until shop data has arrived.
        while (_timeData <= _timeLoadingData)
        {
            if (!Singleton<ShopManager>.Instance.IsReceivedShopData) yield return null;
            else break;
        }
        //Waiting received data
        while (!Singleton<ShopManager>.Instance.IsReceivedShopData)
        {
            yield return null;
        }
        HideLoginForm();

        // Four or more equipped items count as an existing character: skin and avatar are set and
        // map selection opens; otherwise character creation opens.
        if (Singleton<SkinManager>.Instance.EquipmentUsers.Count >= 4)
        {
            Singleton<SkinManager>.Instance.InitSkinUser();
            Singleton<Config>.Instance.SaveAvatarLogout();
            ShowMapSelection();
        }
        else
        {
            ShowLoginSelectCharacter();
            InitLoginSelectCharacter();
        }

        // Data arrived, so the pending API timeout is cancelled.
        if (_coroutineTimeOut != null)
            StopCoroutine(_coroutineTimeOut);
        _timeData = 0;
        _timeLoadingData = 2;
    }

    /// <summary>
    /// IE Loading data from server
    /// </summary>
    /// <returns></returns>
    private IEnumerator IE_LoadDataSocket()
    {
        // The bar, follower image and figure are reset at the start of each run.
        imgLoadingSocket.fillAmount = 0;
        imgFollowing.gameObject.SetActive(false);
        float valueMaxWidth = imgLoadingSocket.rectTransform.rect.width;
        imgFigureLoading.transform.localPosition = new Vector3(_posFigureLoadingX, _posFigureLoadingY, 0);
        // With _timeLoading 5, timeAllow falls between 4.5 and 5; the fill divides by 5, so the
        // timed part ends between 90% and 100%.
        float timeAllow = Random.Range(_timeLoading * 0.9f, _timeLoading);
        while (_time <= timeAllow)
        {
            // Progress advances only while the API request is marked done.
            if (Singleton<Config>.Instance.IsAPIRequestDone && imgLoadingSocket != null)
            {
                _time += Time.deltaTime;
                imgLoadingSocket.fillAmount = _time / _timeLoading;
                // For example, _time 2.3 gives fill 0.46, so the text shows 46% and the figure
                // moves 0.46 of the bar width; the follower image appears above 10%.
                var result = Mathf.Round(imgLoadingSocket.fillAmount / 1 * 100);
                txtSliderLoadingSocket.text = "Loading..." + result + "%";
                if (result > 10)
                {
                    imgFollowing.gameObject.SetActive(true);
                }
                imgFigureLoading.transform.localPosition = new Vector3(_posFigureLoadingX + (result / 100) * valueMaxWidth, _posFigureLoadingY, 0);
            }
            yield return new WaitForFixedUpdate();
        }

        // After the timed fill, the bar waits for the socket flag, the API flag and then master
        // data.
        while (!IsReceivedSocket || !Singleton<Config>.Instance.IsAPIRequestDone)
        {
            yield return null;
        }

        while (!Singleton<SocketDataManager>.Instance.IsReceivedDataApiMaster)
        {
            yield return null;
        }

        // Unless reconnecting, MainGame replaces this scene and UIGlobal is added on top of it.
        if (!Singleton<MathBattleGameCollectData>.Instance.IsReconnect)
        {
            Singleton<SceneBase>.Instance.LoadScene("MainGame", LoadSceneMode.Single, true, true);
            Singleton<SceneBase>.Instance.LoadScene("UIGlobal", LoadSceneMode.Additive, true, true);
        }

        _time = 0;
        StopCoroutine(_coroutineTimeOut);
    }

    /// <summary>
    /// Reconnects UDP only, using the endpoint from the new master response.
    /// </summary>
    public void ConnectNewUDPSocket(ConnectMasterResponse data)
    {
        CustomLogger.LogErrorOfOther($"ConnectNewUDPSocket");
        ConnectUDPSocket(data.udp);
    }
    #endregion
}
