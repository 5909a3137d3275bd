/*
 * Fills a profile screen for either the player's own profile or another user's, as set by
 * ProfileManager.IsMyProfile. Start wires the buttons and calls SetUpdata, which starts a
 * coroutine that waits frame by frame for the profile data and then runs Init to fill in the gold,
 * like state, like count, skin previews and summed stats. Three tab buttons switch between the
 * info, achievement and action-history panels. Like and unlike clicks send a reaction and disable
 * their button, and HandleLike applies the result when it arrives.
 */
using DG.Tweening;
using UnityEngine.PlayerLoop;
using Brirovel.LobbyApi;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIProfile : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtScene;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtNumberLike;
    [SerializeField] private TextMeshProUGUI txtPopupLiked;

    [Header("Button")][SerializeField] private Button btnBack;
    [SerializeField] private Button btnLike;
    [SerializeField] private Button btnUnLike;
    [SerializeField] private Button btnProfile;
    [SerializeField] private Button btnAchievement;
    [SerializeField] private Button btnActionHistory;
    [SerializeField] private Button btnExitPopupLiked;
    
    [Header("GameObject")]
    [SerializeField] private GameObject objSkinPanel;
    [SerializeField] private GameObject objCharacter;
    [SerializeField] private GameObject objGold;
    [SerializeField] private GameObject objPopupLiked;
    [SerializeField] private GameObject objName1;
    [SerializeField] private GameObject objName2;
    
    [Header("Script")]
    [SerializeField] private ProfileInfo profileInfo;
    [SerializeField] private ProfileAchievement profileAchievement;
    [SerializeField] private ProfileActionHistory profileActionHistory;
    
    [Header("Image")]
    
    [Header("List")]
    [SerializeField] private List<TextMeshProUGUI> listTxtStats;
    [SerializeField] private List<ProfilePreviewItem> previewItems;
    [SerializeField] private List<PartChange> partChanges;
    public int numberPopUpActive { set; get; }
    
    private string PROFILE_NAME = "Hồ sơ cá nhân";
    
    
    /// <summary>
    /// Keys 0, 1 and 2 hold the lucky, strength and intelligence totals, which LoadStats writes to
    /// the listTxtStats labels at the same indexes.
    /// </summary>
    private Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();
    public Common.ListImage listImageItem;
    /// <summary>
    /// Set in Awake, so other scripts reach the most recently woken profile screen.
    /// </summary>
    public static UIProfile Instance;
    public AddFriendPopup addFriendPopup;

    /// <summary>
    /// The Default totals are sums over the equipped skins, and LoadStats sets the Current totals
    /// equal to them each time it runs.
    /// </summary>
    public int TotalStatsLuckyDefault { set; get; }
    public int TotalStatsStrengthDefault { set; get; }
    public int TotalStatsIntelligenceDefault { set; get; }
    public int TotalStatsLuckyCurrent { set; get; }
    public int TotalStatsStrengthCurrent { set; get; }
    public int TotalStatsIntelligenceCurrent { get; set; }

    /// <summary>
    /// The like count on screen. Init seeds it from the loaded profile, and HandleLike moves it by
    /// one on each successful like or unlike, never below zero.
    /// </summary>
    private int _totalLike;
    private int _valueLike;
    #region SET UP
    private void Awake()
    {
        Instance = this;
        LoadingManager.Instance.Hide();
    }
    private void Start()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnLike.onClick.AddListener(OnClickLike);
        btnUnLike.onClick.AddListener(OnClickUnLike);
        btnProfile.onClick.AddListener(OnClickProfile);
        btnAchievement.onClick.AddListener(OnClickAchievement);
        btnActionHistory.onClick.AddListener(OnClickActionHistory);
        
        btnExitPopupLiked.onClick.AddListener(OnClickExitPopupLiked);
        // This runs after the listeners are added because Init invokes btnProfile's click to open
        // the info tab.
        SetUpdata();
    }
    private void Update()
    {
        KeyCode enter = KeyCode.Return;
        KeyCode keypadEnter = KeyCode.KeypadEnter;
        if (Input.GetKeyDown(enter) || Input.GetKeyDown(keypadEnter)) // ENTER
        {
        }
    }

    public void SetUpdata()
    {
        txtScene.text = PROFILE_NAME;
        // The own profile waits for inventory data and MyInfo, while another user's profile waits
        // only for OtherInfo.
        if (ProfileManager.Instance.IsMyProfile)
        {
            StartCoroutine(IE_DataMine());
        }
        else
        {
            StartCoroutine(IE_DataOther());
        }
    }
    public IEnumerator IE_DataMine()
    {
        // Polls once per frame until the inventory's reply and own profile info have arrived.
        while (!ProfileManager.Instance.IsRecievedInventoryData || ProfileManager.Instance.MyInfo == null)
        {
            yield return null;
        }
        Init();
    }
    public IEnumerator IE_DataOther()
    {
        // This is checked once per frame, so Init runs on the first frame after OtherInfo is set.
        while (ProfileManager.Instance.OtherInfo == null)
        {
            yield return null;
        }
        Init();
    }
    private void Init()
    {
        // All preview slots are hidden first, so slots for parts the shown user does not wear stay
        // hidden after LoadSkin.
        ResetData();
        // This runs before totalLike is read from ProfileManager.Instance.ProfileInfo two lines
        // below.
        ProfileManager.Instance.SetData(ProfileManager.Instance.IsMyProfile);
        // Invoking the click runs OnClickProfile, so every load opens on the info tab with its
        // button disabled.
        btnProfile.onClick.Invoke();
        _totalLike = ProfileManager.Instance.ProfileInfo.totalLike;
        SetGold();
        SetStatusLike();
        SetTotalLike(_totalLike);
        LoadSkin();
        LoadStats();
        LoadingManager.Instance.Hide();
    }

    public void ResetData()
    {
        _totalLike = 0;
        foreach (var item in previewItems)
        {
            item.HideItem();
        }
    }

    private void ResetStats()
    {
        TotalStatsLuckyDefault = 0;
        TotalStatsIntelligenceDefault = 0;
        TotalStatsStrengthDefault = 0;
        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;
        _dicStatsDefault.Clear();
    }
    public void LoadStats()
    {
        ResetStats();
        _dicStatsDefault.Clear();
        List<ItemInfo> shopItemDatas = ShopManager.Instance.ShopItemDatas;
        // Each entry pairs a body position key with an item id, and the id is looked up in the
        // shop catalogue to read that item's stat attributes.
        foreach (var skin in ProfileManager.Instance.SkinCurrentUser)
        {
            ItemInfo itemSkin = shopItemDatas.Find(x => x.itemId.Equals(skin.Value));
            // A missing attribute leaves the out value null, and Convert.ToInt32(null) returns 0,
            // so that item adds nothing to the stat. For example, skins with lucky 2 and lucky 3
            // and no strength give lucky 5 and strength 0.
            itemSkin.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out object luckyValue);
            itemSkin.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out object strengthValue);
            itemSkin.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object intelligenceValue);
            this.TotalStatsLuckyDefault += Convert.ToInt32(luckyValue);
            this.TotalStatsStrengthDefault += Convert.ToInt32(strengthValue);
            this.TotalStatsIntelligenceDefault += Convert.ToInt32(intelligenceValue);
            // The keys are rewritten on every pass, so after the loop each holds the full total.
            // With no equipped skins the dictionary stays empty and no label is updated.
            this._dicStatsDefault[0] = this.TotalStatsLuckyDefault;
            this._dicStatsDefault[1] = this.TotalStatsStrengthDefault;
            this._dicStatsDefault[2] = this.TotalStatsIntelligenceDefault;
        }

        TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
        TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
        TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;
        // Indexes 0 to Count-1 match the keys 0, 1 and 2, which map in order to the lucky,
        // strength and intelligence labels.
        for (int i = 0; i < _dicStatsDefault.Count; i++)
        {
            var stat = _dicStatsDefault[i];
            listTxtStats[i].text = stat.ToString();
        }
        
    }
    private void LoadSkin()
    {
        List<ItemInfo> shopItemDatas = ShopManager.Instance.ShopItemDatas;
        foreach (var skin in ProfileManager.Instance.SkinCurrentUser)
        {
            ItemInfo itemSkin = shopItemDatas.Find(x => x.itemId.Equals(skin.Value));
            // The body position picks the PartChange slot that shows the part, while
            // ShowPreviewItem picks the preview slot from the item type.
            int index = ShopManager.Instance.ConvertBodyPosToIndex(skin.Key);
            ShowPreviewItem(itemSkin);
            partChanges[index].LoadPart(itemSkin.index, skin.Key, skin.Value);
        }
    }

    public void ShowPreviewItem(ItemInfo itemData)
    {
        int index = ShopManager.Instance.ConvertTypeToIndexPos(itemData.itemType);
        previewItems[index].ShowItem(itemData);
    }
    #endregion
    #region FUNCTIONAL
    private void SetGold()
    {
        // A zero amount is shown as formatted. Otherwise every comma in the formatted text becomes
        // a dot, so a result of 1,500 shows as 1.500.
        if (Config.Instance.Gold == 0)
        {
            txtGold.text = Utils.ConvertMoneyToString(Config.Instance.Gold, decimalAfterDot: 0);
        }
        else
        {
            txtGold.text = Utils.ConvertMoneyToString(Config.Instance.Gold, decimalAfterDot: 0).Replace(",", ".");
        }
    }
    private void SetTotalLike(int totalLike)
    {
        txtNumberLike.text = totalLike.ToString();
    }
    private void SetStatusLike()
    {
        // The own profile always shows the unlike button, but OnClickUnLike returns early there,
        // so no reaction is sent.
        if (ProfileManager.Instance.IsMyProfile)
        {
            ShowBtnUnLike();
            return;
        }
        // For another user the button offered is the opposite of the current state: a liked
        // profile shows unlike and an unliked one shows like.
        if (ProfileManager.Instance.ProfileInfo.isLiked)
        {
            ShowBtnUnLike();
        }
        else
        {
            ShowBtnLike();
        }
    }
    public void ShowGold()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            objGold.SetActive(true);
        }
        else
        {
            objGold.SetActive(false);
        }
    }
    #endregion
    #region BUTTON PANEL LEFT
    private void ShowBtnLike()
    {
        btnLike.gameObject.SetActive(true);
        btnUnLike.gameObject.SetActive(false);
    }
    private void ShowBtnUnLike()
    {
        btnLike.gameObject.SetActive(false);
        btnUnLike.gameObject.SetActive(true);
    }
    private void ShowPopupLiked()
    {
        Notice.Instance.Show("Thông báo", $"Bạn đã thích <b>{ProfileManager.Instance.ProfileInfo.displayName}</b>", "", "Đóng", null, null, true, false);
    }
    private void ShowPopupUnLiked()
    {
        Notice.Instance.Show("Thông báo", $"Bạn đã bỏ thích <b>{ProfileManager.Instance.ProfileInfo.displayName}</b>", "", "Đóng", null, null, true, false);
    }
    public void ShowLeftPanel()
    {
        objCharacter.SetActive(true);
        objSkinPanel.SetActive(true);
    }
    public void HideLeftPanel()
    {
        objCharacter.SetActive(false);
        objSkinPanel.SetActive(false);
    }
    #endregion
    #region HANDLE ACHIEVEMENTS HERE

    public void ShowAchievementInfo(BEAchievementDto achievement)
    {
        profileAchievement.ShowProfileAchievementInfo(achievement);
    }

    public void HideAchievementInfo()
    {
        profileAchievement.HideProfileAchievementInfo();
    }

    public void HideAllSelectAchivementItem(BEAchievementDto bEAchievement)
    {
        profileAchievement.HideAllSelectAchivementItem(bEAchievement);
    }

    public void ShowTrophyItems()
    {
        profileInfo.ShowTrophyItems();
    }

    #endregion

    #region ACHIEVEMENT
    public void ShowTrophySelect()
    {
        profileInfo.ShowTrophySelect();
    }

    public void CheckSelectedButton(bool isSelected)
    {
        profileInfo.CheckUIButtonTrophy(isSelected);
    }

    public void HideUIButtonTrophy()
    {
        profileInfo.HideUIButtonTrophy();
    }

    public TropyItem GetTropyItem(string id)
    {
        return profileInfo.GetTropyItem(id);
    }
    #endregion

    #region HANDLE RESULT API

    public void HandleChangeStatistic(bool isTrue)
    {
        if (isTrue)
        {
            CustomLogger.LogErrorOfOther($"Change Description Successful");
        }
        else
        {
            CustomLogger.LogErrorOfOther($"Can't change Description");

        }
    }

    public void HandleLike(bool isTrue)
    {
        if (isTrue)
        {
            // The action that succeeded is taken from whichever button is visible: the like button
            // means a like was just sent, and anything else means an unlike.
            if (btnLike.gameObject.activeInHierarchy==true)
            {
                _totalLike += 1;
                SetTotalLike(_totalLike);
                // The button is re-enabled before it is hidden, so it can be clicked the next time
                // it is shown.
                btnLike.interactable = true;
                ShowBtnUnLike();
                ShowPopupLiked();
            }
            else
            {
                _totalLike -= 1;
                // The count is clamped, so an unlike at a count of 0 shows 0 rather than -1.
                if (_totalLike < 0)
                {
                    _totalLike = 0;
                }
                SetTotalLike(_totalLike);
                btnUnLike.interactable = true;
                ShowBtnLike();
                ShowPopupUnLiked();
            }
        }
        else
        {
            // On failure both buttons are re-enabled and the shown button and count stay as they
            // were, so the user can try again.
            CustomLogger.LogErrorOfOther("LIKE UNSUCCES");
            btnLike.interactable = true;
            btnUnLike.interactable = true;
        }
    }

    public void ChangeFrame(Sprite wing,Sprite banner, int index)
    {
        profileInfo.ChangeFrameAvatar(wing,banner, index);
    }

    public void ReloadAchievement(BEAchievementDto _achievementItem)
    {
        profileAchievement.ShowAchivement();
        this.ShowAchievementInfo(_achievementItem);
        profileAchievement.ShowObjSelected(_achievementItem.AchievementId);
        
    }
    
    #endregion
    #region ACTIVE PROFILE
    /// <summary>
    /// Enables all three tab buttons and then disables only btn, which marks it as the open tab.
    /// </summary>
    private void DeActiveButton(Button btn)
    {
        btnProfile.interactable = true;
        btnAchievement.interactable = true;
        btnActionHistory.interactable = true;
        btn.interactable = false;
    }
    
    private void OnClickProfile()
    {
        DeActiveButton(btnProfile);
        profileAchievement.gameObject.SetActive(false);
        profileActionHistory.gameObject.SetActive(false);
        profileInfo.gameObject.SetActive(true);
        ShowLeftPanel();
        profileInfo.Init();
        SetNameOther();
    }
    /// <summary>
    /// Unlike the other two tabs, this one does not call ShowLeftPanel, so the character and skin
    /// panels keep their current state.
    /// </summary>
    private void OnClickAchievement()       // Click Thanh tich nè
    {
        DeActiveButton(btnAchievement);
        profileInfo.gameObject.SetActive(false);
        profileActionHistory.gameObject.SetActive(false);
        profileAchievement.gameObject.SetActive(true);
        profileAchievement.ShowAchivement();
        SetNameOther();
    }
    private void OnClickActionHistory()
    {
        DeActiveButton(btnActionHistory);
        profileInfo.gameObject.SetActive(false);
        profileAchievement.gameObject.SetActive(false);
        profileActionHistory.gameObject.SetActive(true);
        profileActionHistory.ShowActivity();
        ShowLeftPanel();
        SetNameHistory();
    }
    private void SetNameHistory()
    {
    }
    private void SetNameOther()
    {
    }
    #endregion
    #region BUTTON PROFILE
    private void OnClickLike()
    {
        // No reaction is sent for the own profile. Disabling the button blocks repeat clicks until
        // HandleLike enables it again.
        if (ProfileManager.Instance.IsMyProfile)
        {
            return;
        }
        btnLike.interactable = false;

        // A value of 1 marks a like, and OnClickUnLike sends the same request with a value of 0.
        API.SendReaction(new ReactionDTO()
        {
            userId = Config.Instance.UserInfo.id,
            userIdReaction = ProfileManager.Instance.ProfileInfo.id,
            value = 1
        });
    }
    private void OnClickUnLike()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            return;
        }
        btnUnLike.interactable = false;

        API.SendReaction(new ReactionDTO()
        {
            userId = Config.Instance.UserInfo.id,
            userIdReaction = ProfileManager.Instance.ProfileInfo.id,
            value=0
        });
    }
    private void OnClickBack()
    {
        // Leaving removes this scene, clears the key-input flag and shows the global UI again.
        SceneBase.Instance.RemoveScene("Profile");
        Config.Instance.IsUseKeyCode = false;
        UIGlobal.Instance.ShowUIAll();
    }
    private void OnClickExitPopupLiked()
    {
        objPopupLiked.gameObject.SetActive(false);
    }
    #endregion
    #region HANDLE UPDATE STATISTIC
    private void UpdateStatitic()
    {
        if (profileInfo.IsChangeDescription())
        {
            profileInfo.ChangeDescription();
        }
    }
    #endregion
    #region HANDLE SEND ADD FRIEND
    public void SetUpButtonFriend()
    {
        profileInfo.SetUpButtonFriend();
    }
    #endregion

    /// <summary>
    /// Only the achievement and history tabs are toggled, and btnProfile keeps its state.
    /// </summary>
    public void SetInteractTrueBtnTab()
    {
        btnAchievement.interactable = true;
        btnActionHistory.interactable = true;
    }
    public void SetInteractFalseBtnTab()
    {
        btnAchievement.interactable = false;
        btnActionHistory.interactable = false;
    }
}
