/*
 * The in-world HUD singleton. Start wires the HUD buttons, sets the menu and quest panels, shows
 * the map's short name and schedules the login rewards. Most feature pages (Shop, Quest,
 * Inventory, Setting, Chat, Friend, Profile) show the loading screen, hide the room UI and then
 * load their scene additively. Changing map saves the player's position, refreshes user and map
 * data through nested API callbacks, and then reloads the Login scene in single mode. NPC,
 * MapManager and MainGame reach this class through the static Instance and null-check it first.
 */
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DuckProject;
using Brirovel;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Utils;
using QuestData = EduGame.APIDataType.QuestData;

public class UIGlobal : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance wins; other classes null-check it
    /// before use.
    /// </summary>
    public static UIGlobal Instance;

    public MobileInput MobileInput => mobileInput;
    public MiniMap MiniMap => miniMap;

    [SerializeField] private MenuMode menuMode;

    [Header("UI")]
    [SerializeField] private Transform dynamicButtons, visual;
    [SerializeField] private UIUserInfo userInfo;
    [SerializeField] private Button btnMenu, btnQuestCollapse;
    [SerializeField] private Button btnMainQuest, btnSpQuest;
    [SerializeField] private Image imgMenuCollapse, imgMenuExpand, imgQuestCollapse, imgQuestExpand;
    [SerializeField] private Button btnMiniMap, btnProfile;
    [SerializeField] private Button btnChangeMap, btnChangeMapZoomed;
    [SerializeField] private ButtonKeyCode btnShop, btnQuest, btnInventory, btnSetting, btnChat, btnFriend, btnEmail, btnDailyBenefit;
    [SerializeField] private UIUserCurrency currency;
    [SerializeField] private Transform nonCurrency;
    [SerializeField] private MobileInput mobileInput;
    [SerializeField] private ProfileStranger profileStranger;

    [Header("Change Map")]
    [SerializeField] private Dropdown dropdownChannel;
    [SerializeField] private Text txtMap;
    [SerializeField] private MiniMap miniMap;

    private int _lastDrdChangeMapIndex;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Mobile input starts hidden; NPC triggers call Show/Hide/ResetMobileInput on this class.
        mobileInput.gameObject.SetActive(false);

        btnProfile.onClick.AddListener(OnclickMyProfile);

        // += reads the current null delegate and assigns the handler, which makes ButtonKeyCode
        // add it as a listener; each handler must be attached once only, or it fires more than
        // once.
        btnShop.OnClick += OnClickShop;
        btnQuest.OnClick += OnClickQuest;
        btnInventory.OnClick += OnClickInventory;
        btnSetting.OnClick += OnClickSetting;
        btnChat.OnClick += OnClickChat;
        btnFriend.OnClick += OnClickFriend;
        btnDailyBenefit.OnClick += OnClickDailyBenefit;
        
        btnMiniMap.onClick.AddListener(OnClickMiniMap);
        btnMenu.onClick.AddListener(OnClickMenu);
        btnQuestCollapse.onClick.AddListener(OnClickQuestMini);
        btnMainQuest.onClick.AddListener(OnClickQuest);
        btnSpQuest.onClick.AddListener(OnClickQuest);
        btnEmail.OnClick += OnClickEmail;
        userInfo.UpdateInfo();
        UpdateCurrency();
        // _isCollapse starts true, so this first toggle makes it false and the menu starts
        // expanded with its dynamic buttons visible.
        OnClickMenu();

        btnChangeMap.onClick.AddListener(OnClickChangeMap);
        btnChangeMapZoomed.onClick.AddListener(OnClickChangeMap);
        
        // IndexMap also indexes Config.MapNames in MapManager, so both arrays must have an entry
        // for every map index.
        txtMap.text = Config.MapNameMini[Singleton<Config>.Instance.IndexMap];
        ShowLoginGift();
    }

    private void ShowLoginGift()
    {
        // Runs 0.5 s later through DOTween; the reward list is cleared after it is shown so that a
        // later call does not repeat it, and the level-up check runs either way.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            if (Singleton<PopupRewardManager>.Instance.LoginRewardItems != null && Singleton<PopupRewardManager>.Instance.LoginRewardItems.Count > 0)
            {
                Singleton<PopupRewardManager>.Instance.ShowReward(Singleton<PopupRewardManager>.Instance.LoginRewardItems);
                Singleton<PopupRewardManager>.Instance.LoginRewardItems.Clear();
            }

            Singleton<PopupRewardManager>.Instance.ShowLevelUpActive();
        });
    }

    /// <summary>
    /// Besides the HUD, refreshes the gold shown in the inventory when that window is open.
    /// </summary>
    public void UpdateInfo()
    {
        userInfo.UpdateInfo();
        if (UIInventory.Instance)
        {
            UIInventory.Instance.ShowGold();
        }
    }

    public void UpdateAvatar()
    {
        userInfo.UpdateMyAvatar();
    }

    /// <summary>
    /// Hides every HUD part except the currency bar; ShowUIAll reverses it.
    /// </summary>
    public void HideUIWhenOpenShop()
    {
        ShowOnlyCurrency();
    }

    public void ShowUIAll()
    {
        ShowOnlyNonCurrency();
    }

    [ContextMenu("Show Quest")]
    public void OnClickQuest()
    {
        // The loading screen is shown before the scene load, and the loaded page hides it, as
        // Setting.Start does.
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Quest", LoadSceneMode.Additive, true);
    }

    private void OnClickEmail()
    {
    }

    /// <summary>
    /// Starts four ProfileManager requests and then polls for their results instead of waiting on
    /// callbacks.
    /// </summary>
    public void OnClickProfile()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        Singleton<ProfileManager>.Instance.GetInventory();
        Singleton<ProfileManager>.Instance.GetDataAchievement();
        Singleton<ProfileManager>.Instance.GetDataHistory();
        Singleton<ProfileManager>.Instance.GetDataTrophy();
        WaitDataLoadSceneProfile();
    }

    /// <summary>
    /// Checks every 500 ms; count is incremented after each wait and tested before it, so the 61st
    /// increment ends the loop about 30.5 s in, hiding the loading screen without opening Profile.
    /// </summary>
    public async void WaitDataLoadSceneProfile()
    {
        int count = 0;
        if (Singleton<ProfileManager>.Instance.IsMyProfile)
        {
            // Your own profile also waits for the inventory's reply, when GetInventory asked for it.
            while (Singleton<ProfileManager>.Instance.ProfileAchivements.Count == 0 || !Singleton<ProfileManager>.Instance.IsRecievedInventoryData || !Singleton<ProfileManager>.Instance.IsRecievedTrophyData)
            {
                if (count > 60)
                {
                    Singleton<LoadingManager>.Instance.Hide();
                    return;
                }
                await System.Threading.Tasks.Task.Delay(500);
                count++;
            }
        }
        else
        {
            // Another player's profile does not wait for inventory data, only for achievements and
            // trophies.
            while (Singleton<ProfileManager>.Instance.ProfileAchivements.Count == 0 || !Singleton<ProfileManager>.Instance.IsRecievedTrophyData)
            {
                if (count > 60)
                {
                    Singleton<LoadingManager>.Instance.Hide();
                    return;
                }
                await System.Threading.Tasks.Task.Delay(500);
                count++;
            }
        }
        // SetUpdata is passed as the load callback; after the call the room UI and non-currency
        // HUD are hidden and mobile input is reset.
        Singleton<SceneBase>.Instance.LoadScene("Profile", LoadSceneMode.Additive, () =>
        {
            UIProfile.Instance.SetUpdata();
        }, true);
        HideRoomUI();
        ResetMobileInput();
        HideUIWhenOpenShop();
    }

    private void OnClickChangeMap()
    {
        // The second argument to Show is a callback that shows a connection-error notice with
        // close buttons.
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Gặp lỗi kết nối, vui lòng thử lại.", "Đóng", "Đóng", null, null, true, true);
        },null, 5);
        // The position is saved before any request, so it is stored even if the API chain does not
        // complete.
        PlayerPositionSave.Instance.GetPlayerPosition(Singleton<Config>.Instance.MyPlayer.gameObject.transform.position);
        PlayerPositionSave.Instance.SavePlayerPosition();
        // Each step runs inside the previous one's callback: user info, then map data, then the
        // change-map flag is set, the socket is closed and Login is loaded in single mode, which
        // replaces the current scenes.
        API.GetAndUpdateUserInfo(false, () =>
        {
            API.GetMapsData(false, () =>
            {
                Singleton<Config>.Instance.IsChangeMap = true;
                SyncSocket.CloseSocket();
                Singleton<SceneBase>.Instance.LoadScene("Login", LoadSceneMode.Single, true, true); 
            });
        });
    }

    private void OnClickMenu()
    {
        // This field holds the menu state only; the quest panel keeps its own flag.
        _isCollapse = !_isCollapse;

        imgMenuCollapse.gameObject.SetActive(!_isCollapse);
        imgMenuExpand.gameObject.SetActive(_isCollapse);

        dynamicButtons.gameObject.SetActive(!_isCollapse);
    }

    private void OnClickQuestMini()
    {
        // _isQuestCollapse starts false and Start does not toggle it, so the quest panel starts
        // expanded.
        _isQuestCollapse = !_isQuestCollapse;

        imgQuestCollapse.gameObject.SetActive(!_isQuestCollapse);
        imgQuestExpand.gameObject.SetActive(_isQuestCollapse);

        visual.gameObject.SetActive(!_isQuestCollapse);
    }

    private void OnClickMiniMap()
    {
        HideRoomUI();
        // global:: is needed because this class's MiniMap property hides the MiniMap type name.
        global::MiniMap.Instance.OnClickedMiniMap(true);
    }

    public void OnClickFriend()
    {        
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Friend", LoadSceneMode.Additive, true);
    }
    public void OnClickChat()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Chat", LoadSceneMode.Additive, true);  
    }

    private void OnClickSetting()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Setting", LoadSceneMode.Additive, true);
    }

    private void OnClickInventory()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();

        // Inventory data is requested before the scene starts loading.
        API.GetInventory();
        ResetMobileInput();

        Singleton<SceneBase>.Instance.LoadScene("Inventory", LoadSceneMode.Additive, true);
        HideUIWhenOpenShop();
    }

    private void OnClickDailyBenefit()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        
        // Unlike the other pages, this passes false as LoadScene's last argument, calls
        // SceneBase.ActiveScene from the attendance-data callback, and does not hide the room UI.
        API.GetDailyAttendanceData(true, () => Singleton<SceneBase>.Instance.ActiveScene());
        Singleton<SceneBase>.Instance.LoadScene("DailyBenefit", LoadSceneMode.Additive, true, false);
    }

    private void OnClickShop()
    {
        Singleton<LoadingManager>.Instance.Show(true, null,null, 5);
        HideRoomUI();
        ResetMobileInput();
        Singleton<SceneBase>.Instance.LoadScene("Shop", LoadSceneMode.Additive, true);
        HideUIWhenOpenShop();
    }

    public void UpdateCurrency()
    {
        currency.UpdateCurrency();
    }

    public void ShowOnlyCurrency()
    {
        nonCurrency.gameObject.SetActive(false);
    }

    public void ShowProfileOther(bool isShow, int countPlayer)
    {
        // Clearing IsMyProfile makes WaitDataLoadSceneProfile skip the wait for inventory data.
        Singleton<ProfileManager>.Instance.IsMyProfile = false;
        profileStranger.InitData(isShow, countPlayer);
    }

    public void ShowProfileOtherScene(bool isShow)
    {
        Singleton<ProfileManager>.Instance.IsMyProfile = false;
        if (isShow) OnClickProfile();
    }

    public void OnclickMyProfile()
    {
        Singleton<ProfileManager>.Instance.IsMyProfile = true;
        // MyInfo is cleared and user info is fetched again before the profile opens.
        Singleton<ProfileManager>.Instance.MyInfo = null;
        API.GetAndUpdateUserInfo(false);
        HideRoomUI();
        OnClickProfile();
    }

    public void ShowOnlyNonCurrency()
    {
        nonCurrency.gameObject.SetActive(true);
    }

    void Update()
    {
        // While IsUseKeyCode is true, Escape is ignored, so a second press does not open another
        // Setting scene; Setting's close handlers call SetNotUseKeyCode.
        if (Singleton<Config>.Instance.IsUseKeyCode) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<Config>.Instance.IsUseKeyCode = true;
            OnClickSetting();
        }
    }
    
    public void ShowMobileInput()
    {
    }

    public void HideMobileInput()
    {
    }

    public void ResetMobileInput()
    {
    }

    /// <summary>
    /// Called before most pages open, so the room popup and the RoomUI scene never stay behind
    /// them.
    /// </summary>
    private void HideRoomUI()
    {
        Singleton<PopupRoot>.Instance.HideRoomUI();
        Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
    }

    /// <summary>
    /// Collapse flag for the menu.
    /// </summary>
    private bool _isCollapse = true;

    /// <summary>
    /// Collapse flag for the quest panel.
    /// </summary>
    private bool _isQuestCollapse = false;

	#region Check Input O adn KeyBoard Vietnam with unikey

    /// <summary>
    /// Returns true only when this frame's typed text, in lower case, is exactly "o", or a
    /// backspace followed by "ò" or by "oo"; a frame with any other characters returns false.
    /// </summary>
    private bool CheckInputOWithUnikey()
    {
        string input = "";
        string getInputString = Input.inputString;
        for (int i = 0; i < getInputString.Length; i++)
        {
            char inputChar = getInputString[i];
            input += inputChar.ToString();
        }
        input = input.ToLower();

        if (input.Equals("o") || input.Equals("\bò") || input.Equals("\boo"))
        {
            return true;
           
        }
        else
        {
            return false;
        }
    }
    #endregion
}
