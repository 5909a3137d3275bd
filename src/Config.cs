/*
 * Holds one shared instance of client-side session state: login data, currencies, the local player
 * and sprite tables that other managers read through Singleton access. On Start it loads the
 * socket certificate, the avatar and trophy sprites, and the vibration option, and it starts a
 * background thread that empties the socket manager's API-call list. Localization text is loaded
 * from a JSON resource the first time it is read. Credentials, avatar, level and sound options are
 * stored in PlayerPrefs under fixed keys. Two static counters track how many callers want key-code
 * input and how many want movement locked, and they are applied to the local player's controller
 * and camera.
 */
using EduGame.APIDataType;
using Brirovel.Common;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TrophyHouse;
using UnityEngine;
using static Brirovel.Common.Constant.ErrorCode;
using System.Threading;
using NetCoreServer;
using SslSocket.SocketService;
using Chat;

/// <summary>
/// Serializable container for head and upper-body sprite lists; Start fills both lists from
/// Resources, and the avatar lookups fall back to element 0 of each list.
/// </summary>
[System.Serializable]
public class ImageAvatar
{
    public List<Sprite> imgHeads;

    public List<Sprite> imgUpperBodys;
}

public class Config : Singleton<Config>
{
    /// <summary>
    /// PlayerPrefs keys for the remembered login; SaveAvatarLogout, SaveUsername and SavePassword
    /// write them, and the Remove and IsSaved methods act on the same keys.
    /// </summary>
    const string OLD_USERNAME = "login_userName";
    const string OLD_LEVEL = "login_level";
    const string OLD_PASSWORD = "login_password";
    static string OLD_AVATAR = "login_avatar";

    /// <summary>
    /// PlayerPrefs keys for sound and vibration options; the sound keys default to 1 and vibration
    /// defaults to on when nothing is stored.
    /// </summary>
    const string OPTION_SFX = "OPTION_SFX";
    const string OPTION_BG = "OPTION_BG";
    const string OPTION_VIBRATION = "OPTION_VIBRATION";

    public static Vector3 DefaultPosition = default;

    const string localize_path = "JsonDataGame/language";
    Dictionary<string, List<string>> _localizes = new Dictionary<string, List<string>>();
    public Dictionary<string, List<string>> Localizes
    {
        get
        {
            // Loads the JSON only while the cache is empty, so the first read parses the resource
            // and later reads reuse it; each key maps to a two-item list with vn at index 0 and en
            // at index 1. Dictionary.Add throws if the JSON repeats a key.
            if (_localizes.Count == 0)
            {
                var localizeList = JsonConvert.DeserializeObject<Localize[]>((Resources.Load(localize_path) as TextAsset).ToString());
                foreach (var localize in localizeList)
                {
                    var l = new List<string>();
                    l.Add(localize.vn);
                    l.Add(localize.en);
                    _localizes.Add(localize.key, l);
                }
            }

            return _localizes;
        }
    }
    public List<MapId> MapIds { get; set; } = new List<MapId>();

    public MessageDetails UserData { get; set; } = null;
    public string AccessToken
    {
        get
        {
            // Gives an empty string when no login response is stored, so callers get a string
            // either way.
            return UserData != null ? UserData.data.access_token : string.Empty;
        }
    }
    public UserInfo UserInfo { get; set; }
    public List<LevelMapping> LevelMappings { get; set; } = new List<LevelMapping>();
    public List<Notification> Notifications { get; set; } = new List<Notification>();
    public List<Characters> Characters { get; set; } = new List<Characters>();
    public Vector3 SpawnerPlace { get; set; }
    public ImageAvatar ImgAvatars { get; set; } = new ImageAvatar();
    public Dictionary<AchievementTypeEnum, List<Sprite>> ImgTropies = new Dictionary<AchievementTypeEnum, List<Sprite>>();

    bool _isUiActive = false;
    public bool IsUIActive
    {
        get
        {
            return _isUiActive;
        }
        set
        {
            _isUiActive = value;
        }
    }

    public bool IsChangeMap { get; set; }
    public SceneStatus SceneStatus { get; set; }

    private WorldPlayer _myPlayer;
    public WorldPlayer MyPlayer
    {
        get { return _myPlayer; }
        set
        {
            _myPlayer = value;

            // Lock and Unlock change nothing while MyPlayer is null, so setting the player
            // reapplies the current movement-lock count to it; a lock requested before the player
            // existed takes effect here.
            UpdateCursorState();
        }
    }
    public Texture2D AvatarTexture { get; set; }
    public string UserName { get; private set; }
    public string Password { get; private set; }
    public string MapId { get; set; }
    public int IndexMap { get; set; }
    public List<string> TipsAndTricks { get; set; }

    /// <summary>
    /// These counters are static, so every Config instance shares them; they count open requests
    /// rather than holding a flag, which lets nested panels overlap.
    /// </summary>
    static int _numberShowCursor = 0;
    static int _numberLockMovement = 0;

    long _gold;
    public long Gold
    {
        get => _gold;
        // Every assignment refreshes the currency display through UIGlobal, including the one made
        // by AddGold.
        set
        {
            _gold = value;
            UIGlobal.Instance.UpdateCurrency();
        }
    }
    public int Energy { get; set; }

    public int Silver { get; set; }

    public int Passport { get; set; }

    public static readonly List<string> MapNames = new List<string>() {
        "CityMapNew",
        "CountryMap",  "IslandMap"
    };
    public static readonly List<string> MapShortNames = new List<string>() {
        "K.1",
        "K.2",
        "K.3"
    };
    public static readonly List<string> MapNameMini = new List<string>() {
        "Thành phố" ,
        "Nông thôn" ,
        "Biển"
    };

    public static int NumberSyncInputPerSecond = 60;
    public bool IsUseKeyCode { get; set; }
    public static int CollapsePos = -260;
    public static int ExpandPos = 0;

    float _sfxVolume;
    public float SfxVolume
    {
        // The getter rereads PlayerPrefs on each access and overwrites the cached field, so the
        // stored value, defaulting to 1, is always what is returned.
        get { return _sfxVolume = PlayerPrefs.GetFloat(OPTION_SFX, 1); }
        set
        {
            // The setter saves the value and pushes it to SoundManager right away, so the change
            // is heard and kept across sessions.
            _sfxVolume = value;
            PlayerPrefs.SetFloat(OPTION_SFX, _sfxVolume);
            SoundManager.Instance.SetSfxSoundVolume(_sfxVolume);
        }
    }

    float _bgVolume;
    public float BgVolume
    {
        // Same pattern as SfxVolume: read from PlayerPrefs with default 1, and on set save and
        // apply to the background channel.
        get { return _bgVolume = PlayerPrefs.GetFloat(OPTION_BG, 1); }
        set
        {
            _bgVolume = value;
            PlayerPrefs.SetFloat(OPTION_BG, _bgVolume);
            SoundManager.Instance.SetBackgroundSoundVolume(_bgVolume);
        }
    }

    bool _isVibrateOn;
    public bool IsVibrateOn
    {
        get { return _isVibrateOn; }
        set
        {
            _isVibrateOn = value;
            // Stored as 1 or 0; Start reads it back with any value above 0 meaning on.
            PlayerPrefs.SetInt(OPTION_VIBRATION, (_isVibrateOn) ? 1 : 0);
        }
    }

    public bool IsAPIRequestDone { get; set; } = false;

    private void Start()
    {
        SocketMainService.Certificate = Resources.Load<SslCertificateAsset>("SslCertificateAsset");

        // Only the vibration flag is loaded here; both volumes are read lazily by their getters.
        _isVibrateOn = PlayerPrefs.GetInt(OPTION_VIBRATION, 1) > 0;

        ImgAvatars.imgHeads = Resources.LoadAll<Sprite>(RESOURCES_AVATAR_HEAD).ToList();
        ImgAvatars.imgUpperBodys = Resources.LoadAll<Sprite>(RESOURCES_AVATAR_BODY).ToList();

        LoadImageTrophy();

        // Runs ClearListUserCallApi on a separate thread, because that method sleeps in a loop and
        // would block the main thread.
        SocketUtils.StartNewThread(ClearListUserCallApi, true);
    }

    const string RESOURCES_AVATAR_HEAD = "AvatarHead";
    const string RESOURCES_AVATAR_BODY = "AvatarBody";
    private void LoadImageTrophy()
    {
        // Each folder holds the sprites for one achievement type, and the resulting list is stored
        // under the matching enum value below.
        var LEVEL = Resources.LoadAll<Sprite>("Trophies/0.LEVEL - Đấu sĩ huyền thoại").ToList();
        var NUMBER_ADD_FRIEND = Resources.LoadAll<Sprite>("Trophies/1.NUMBER_ADD_FRIEND - Người bạn quảng giao").ToList();
        var NUMBER_SEND_GIFT = Resources.LoadAll<Sprite>("Trophies/2.NUMBER_SEND_GIFT - Bằng hữu tốt bụng").ToList();
        var NUMBER_ITEMS_OWNER = Resources.LoadAll<Sprite>("Trophies/3.NUMBER_ITEMS_OWNER-Nhà tạo mẫu").ToList();
        var NUMBER_COMPETITION = Resources.LoadAll<Sprite>("Trophies/4.NUMBER_COMPETITION - Đệ nhất cao thủ").ToList();
        var NUMBER_EARN_GOLD = Resources.LoadAll<Sprite>("Trophies/5.NUMBER_EARN_GOLD - Thiếu gia giàu có").ToList();
        var NUMBER_PRATICE = Resources.LoadAll<Sprite>("Trophies/6.NUMBER_PRATICE - Bậc thầy khổ luyện").ToList();
        var NUMBER_FINISH_DAILYQUEST = Resources.LoadAll<Sprite>("Trophies/7.NUMBER_FINISH_DAILYQUEST - Đấu sĩ bền bỉ").ToList();
        var NUMBER_SPEND_GOLD = Resources.LoadAll<Sprite>("Trophies/8.NUMBER_SPEND_GOLD - Đại gia chịu chi").ToList();
        var NUMBER_RECEIVE_GIFT = Resources.LoadAll<Sprite>("Trophies/9.NUMBER_RECEIVE_GIFT - Thần tượng học đường").ToList();
        var TOTAL_START = Resources.LoadAll<Sprite>("Trophies/10.TOTAL_START - Người gác cổng").ToList();
        var CRAZY_FAN = Resources.LoadAll<Sprite>("Trophies/11.CRAZY_FAN - Fan cuồng nhiệt").ToList();
        var CHICKEN_BLANKET = Resources.LoadAll<Sprite>("Trophies/12.CHICKEN_BLANKET - Cao thủ chăn gà").ToList();
        var CHICKEN_DRIVE = Resources.LoadAll<Sprite>("Trophies/13.CHICKEN_DRIVE - Bậc thầy lùa gà").ToList();
        var CHALLENGER = Resources.LoadAll<Sprite>("Trophies/14.CHALLENGER - Kẻ thách thức").ToList();

        // Dictionary.Add throws on a key that is already present, so this method must run once per
        // instance; Start is its only caller here.
        ImgTropies ??= new Dictionary<AchievementTypeEnum, List<Sprite>>();
        ImgTropies.Add(AchievementTypeEnum.LEVEL, LEVEL);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_ADD_FRIEND, NUMBER_ADD_FRIEND);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_SEND_GIFT, NUMBER_SEND_GIFT);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_ITEMS_OWNER, NUMBER_ITEMS_OWNER);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_COMPETITION, NUMBER_COMPETITION);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_EARN_GOLD, NUMBER_EARN_GOLD);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_PRATICE, NUMBER_PRATICE);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_FINISH_DAILYQUEST, NUMBER_FINISH_DAILYQUEST);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_SPEND_GOLD, NUMBER_SPEND_GOLD);
        ImgTropies.Add(AchievementTypeEnum.NUMBER_RECEIVE_GIFT, NUMBER_RECEIVE_GIFT);
        ImgTropies.Add(AchievementTypeEnum.TOTAL_START, TOTAL_START);
        ImgTropies.Add(AchievementTypeEnum.CRAZY_FAN, CRAZY_FAN);
        ImgTropies.Add(AchievementTypeEnum.CHICKEN_BLANKET, CHICKEN_BLANKET);
        ImgTropies.Add(AchievementTypeEnum.CHICKEN_DRIVE, CHICKEN_DRIVE);
        ImgTropies.Add(AchievementTypeEnum.CHALLENGER, CHALLENGER);
    }

    public const float TimePing = 10, CountDisconnectGame = 15, TimeOutLogin = 60;
    public const int NumberRetryPing = 3, MaxPlayerInMap = 20;

    public void ClearListUserCallApi()
    {
        // The loop stops as soon as the manager is gone or its list is found empty, including on
        // the first check. Otherwise it waits three seconds and then posts the clear to the main
        // thread, so the list is only changed there.
        while (Singleton<SocketDataManager>.Instance && Singleton<SocketDataManager>.Instance.UserCallApiInfos.Count > 0)
        {
            Thread.Sleep(3000);
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Checked again inside the action because the manager may be destroyed between
                // posting the action and running it.
                if (Singleton<SocketDataManager>.Instance != null)
                {
                    Singleton<SocketDataManager>.Instance.UserCallApiInfos.Clear();
                }
            });
        }
    }

    public ItemInfo GetItemInfo(string id)
    {
        // Shop items are added before tickets, so when both hold the same itemId the shop entry is
        // the one returned.
        var temp = new List<ItemInfo>();
        temp.AddRange(Singleton<ShopManager>.Instance.ShopItemDatas);
        temp.AddRange(Singleton<InventoryManager>.Instance.AllTickets);

        var pp = temp.FirstOrDefault(x => x.itemId.Equals(id));
        if (pp != null)
        {
            return pp;
        }

        Debug.LogError("Item Info NULL");
        // A miss logs an error and returns a new empty ItemInfo, so callers never get null from
        // this method.
        return new ItemInfo();
    }

    public Sprite GetImageAvatarHead(string idHead)
    {
        // GetIndexItem returns 0 for an id not in the shop data, so an unknown head id shows the
        // first sprite; for example, an id whose shop index is 7 with only 5 head sprites logs and
        // also falls back to index 0.
        var index = GetIndexItem(idHead);
        if (index >= ImgAvatars.imgHeads.Count || ImgAvatars.imgHeads[index] == null)
        {
            CustomLogger.LogEDG($"EDG Get Image Avatar Head with index {index} is null");
            return ImgAvatars.imgHeads[0];
        }
        return ImgAvatars.imgHeads[index];
    }

    public Sprite GetImageAvatarUppberBody(string idbody)
    {
        // Same lookup as the head version, against the upper-body list.
        var index = GetIndexItem(idbody);
        if (index >= ImgAvatars.imgUpperBodys.Count || ImgAvatars.imgUpperBodys[index] == null)
        {
            CustomLogger.LogEDG($"EDG Get Image Avatar Body with index {index} is null");
            return ImgAvatars.imgUpperBodys[0];
        }
        return ImgAvatars.imgUpperBodys[index];
    }

    public Sprite GetImageAvatarHead(int indexHead)
    {
        // Takes the sprite index directly; an index at or past the list end, or pointing to a null
        // sprite, returns element 0 after logging.
        if (indexHead >= ImgAvatars.imgHeads.Count || ImgAvatars.imgHeads[indexHead] == null)
        {
            CustomLogger.LogEDG($"EDG Get Image Avatar Head with index {indexHead} is null");
            return ImgAvatars.imgHeads[0];
        }
        return ImgAvatars.imgHeads[indexHead];
    }

    public Sprite GetImageAvatarUppberBody(int indexBody)
    {
        if (indexBody >= ImgAvatars.imgUpperBodys.Count || ImgAvatars.imgUpperBodys[indexBody] == null)
        {
            CustomLogger.LogEDG($"EDG Get Image Avatar Body with index {indexBody} is null");
            return ImgAvatars.imgUpperBodys[0];
        }
        return ImgAvatars.imgUpperBodys[indexBody];
    }

    public void AddGold(long gold)
    {
        // Adds the same amount to totalStar and to Gold, so UserInfo must be set first; the Gold
        // setter also refreshes the currency display.
        UserInfo.totalStar += gold;
        Gold += gold;
    }

    public void AddExp(int exp)
    {
        UserInfo.totalExp += exp;
    }

    public void SaveAvatarLogout()
    {
        if (Singleton<SkinManager>.Instance.SkinUsers != null && Singleton<SkinManager>.Instance.SkinUsers.Count > 0)
        {
            // Stores the shop index, not the item id, for each body position, and GetSavedAvatar
            // returns this same dictionary shape.
            var dicidAvatar = new Dictionary<BodyPositionEnum, int>();

            foreach (var item in Singleton<SkinManager>.Instance.SkinUsers)
            {
                dicidAvatar[item.Key] = GetIndexItem(item.Value);
            }

            var strListId = JsonConvert.SerializeObject(dicidAvatar);
            PlayerPrefs.SetString(OLD_AVATAR, strListId);
        }

        // Level is saved as text and only when UserInfo is present; the avatar part above is
        // skipped when there are no skins, so the two keys can be saved separately.
        if (UserInfo != null)
        {
            PlayerPrefs.SetString(OLD_LEVEL, UserInfo.level.ToString());
        }
    }

    public void SetUserName(string username)
    {
        // Trimmed so that surrounding spaces typed into the login field are not sent or saved.
        username = username.Trim();
        UserName = username;
    }

    public void SaveUsername()
    {
        PlayerPrefs.SetString(OLD_USERNAME, UserName);
    }

    public void SetPassWord(string password)
    {
        password = password.Trim();
        Password = password;
    }

    public void SavePassword()
    {
        // The password is encrypted with AesCrypto before saving, and GetSavedPassword decrypts it
        // on read.
        PlayerPrefs.SetString(OLD_PASSWORD, AesCrypto.EncryptString(Password));
    }

    private bool TryDecryptPassword()
    {
        try
        {
            // The decrypted text is discarded; the call only tests whether the stored value still
            // decrypts without throwing.
            AesCrypto.DecryptString(PlayerPrefs.GetString(OLD_PASSWORD));
            return true;
        }
        catch (System.Exception)
        {
            Debug.LogError("DecryptPassword Error");
            return false;
        }
    }

    public void RemoveUsername()
    {
        PlayerPrefs.DeleteKey(OLD_USERNAME);
    }

    public void RemovePassword()
    {
        PlayerPrefs.DeleteKey(OLD_PASSWORD);
    }

    public void RemoveOldAvatarAndOldLevel()
    {
        PlayerPrefs.DeleteKey(OLD_AVATAR);
        PlayerPrefs.DeleteKey(OLD_LEVEL);
    }

    public bool IsSavedAvatarAndLevel()
    {
        // Both keys are needed, because SaveAvatarLogout can write the level without the avatar.
        return PlayerPrefs.HasKey(OLD_AVATAR) && PlayerPrefs.HasKey(OLD_LEVEL);
    }

    public bool IsSavedUserName()
    {
        return PlayerPrefs.HasKey(OLD_USERNAME);
    }

    public bool IsSavedPassword()
    {
        // A stored password counts as saved only if it also decrypts, so a value that fails to
        // decrypt is reported as not saved.
        return PlayerPrefs.HasKey(OLD_PASSWORD) && TryDecryptPassword();
    }

    public string GetSavedUsername()
    {
        return PlayerPrefs.GetString(OLD_USERNAME);
    }

    public string GetSavedPassword()
    {
        return AesCrypto.DecryptString(PlayerPrefs.GetString(OLD_PASSWORD));
    }

    public Dictionary<BodyPositionEnum, int> GetSavedAvatar()
    {
        return JsonConvert.DeserializeObject<Dictionary<BodyPositionEnum, int>>(PlayerPrefs.GetString(OLD_AVATAR));
    }
    public string GetSavedLevel()
    {
        return PlayerPrefs.GetString(OLD_LEVEL);
    }

    public int GetIndexItem(string itemId)
    {
        // Matches on itemId and returns the shop index; when the id is missing, 0 is returned,
        // which the sprite lookups treat as their default.
        var item = Singleton<ShopManager>.Instance.ShopItemDatas.Find(x => x.itemId == itemId);
        if (item != null)
        {
            return item.index;
        }
        return 0;
    }

    public void AddNumberShowCursor()
    {
        _numberShowCursor++;
        // Each call marks key-code input as in use; for example, two opened panels raise the count
        // to 2.
        SetUseKeyCode();
    }

    public void MinusNumberShowCursor()
    {
        _numberShowCursor--;
        // Checks for <= 0 rather than == 0, so after the two panels close the count goes 2, 1, 0
        // and only the last close clears key-code use.
        if (_numberShowCursor <= 0)
        {
            SetNotUseKeyCode();
        }
    }

    public void UpdateCursorState()
    {
        // sync to lock movement
        if (_numberLockMovement > 0)
        {
            LockMovement();
        }
        else
        {
            UnlockMovement();
        }
    }

    public void ResetNumberShowCursor()
    {
        _numberShowCursor = 0;
        // Unlike the counted methods, a reset also locks the cursor and turns off key-code use
        // directly.
        Cursor.lockState = CursorLockMode.Locked;
        IsUseKeyCode = false;
    }

    public void AddNumberLockMovement()
    {
        // The lock is applied on every increment, so nested callers stay locked until each of them
        // has called MinusNumberLockMovement.
        _numberLockMovement++;
        LockMovement();
    }

    public void MinusNumberLockMovement()
    {
        _numberLockMovement--;
        if (_numberLockMovement <= 0)
        {
            UnlockMovement();
        }
    }

    public void ResetNumberLockMovement()
    {
        // Drops all outstanding lock requests at once and unlocks the player if one is set.
        _numberLockMovement = 0;
        UnlockMovement();
    }

    public void LockMovement()
    {
        if (MyPlayer != null)
        {
            MyPlayer.VThirdPersonController.lockMovement = true;
            MyPlayer.VThirdPersonController.lockRotation = true;
            MyPlayer.VThirdPersonCamera.lockCamera = true;
            // IsUIActive changes only when a player exists, so with no player both the lock and
            // the flag stay as they were.
            _isUiActive = true;
        }
    }

    public void UnlockMovement()
    {
        if (MyPlayer != null)
        {
            MyPlayer.VThirdPersonController.lockMovement = false;
            MyPlayer.VThirdPersonController.lockRotation = false;
            MyPlayer.VThirdPersonCamera.lockCamera = false;
            _isUiActive = false;
        }
    }

    // khi dùng bàn chím thì luôn gọi hàm này
    public void SetUseKeyCode()
    {
        IsUseKeyCode = true;
    }

    // khi nào không dùng phím có showcursor thì gọi hàm này
    public void SetNotUseKeyCode()
    {
        IsUseKeyCode = false;
    }

    public void ResetDataLogout()
    {
        // Clears session data held by several managers and the chat history so that the next login
        // starts without values left from this account.
        IsAPIRequestDone = false;
        Singleton<ShopManager>.Instance.IsReceivedShopData = false;
        Singleton<InventoryManager>.Instance.InventoryItemDatas.Clear();
        Singleton<NPCData>.Instance.ListNPCInfo = null;
        Singleton<SyncData>.Instance.ListPlayerInMap.Clear();
        Singleton<RoomData>.Instance.IsOpenListRoom = false;
        ChatData.GlobalChats.Clear();
        ChatData.RoomChats.Clear();
        Singleton<GlobalChatCountDown>.Instance.StopTimeCountDown();
        // After stopping the countdown, sending in global chat is allowed again.
        Singleton<GlobalChatCountDown>.Instance.sendPermission = true;
        Singleton<MathBattleGameCollectData>.Instance.IsReconnect = false;
    }

    public string GetLocalizeText(string localizeKey)
    {
        if (!Localizes.ContainsKey(localizeKey))
        {
            // A key that is not present returns a fixed fallback message instead of throwing.
            return "Có lỗi xảy ra";
        }

        // Index 0 is the vn field loaded from the JSON, so this always returns that entry.
        return Localizes[localizeKey][0];
    }

    public bool IsPointerOverUIElement()
    {
        return Utils.IsPointerOverUIElement();
    }

    public bool CheckMine(string id)
    {
        // Compares against the logged-in user's id, so UserInfo must be set before this is called.
        return UserInfo.id.Equals(id);
    }
}
