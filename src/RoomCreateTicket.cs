/*
 * Drives a room-creation form that can attach ticket items as both an entry requirement and a
 * reward. Start wires every input, toggle and dropdown to handlers that trim or filter text,
 * update per-field validity flags and recompute whether the create button is enabled. OnEnable
 * fetches the inventory and fills both item dropdowns from the player's tickets. OnClickCreate
 * checks the player-count and reward ranges, maps the current game type to a region id, builds a
 * CreateRoomDto and sends it through the API. Several toggles also write their choices straight
 * into RoomOptionParam.Instance.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Duck.Http.Service;
using EduGame;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomCreateTicket : MonoBehaviour
{
    [SerializeField] private TMP_InputField ipfName;
    [SerializeField] private TMP_InputField ipfPass;
    [SerializeField] private TMP_InputField ipfMaxPlayer;
    [SerializeField] private Toggle tgPassword;
    [SerializeField] private Toggle tgMaxPlayer;
    [SerializeField] private Toggle tgViewer;
    [SerializeField] private Toggle tgLanguage;
    [SerializeField] private TMP_Dropdown drLanguage;
    [SerializeField] private Button btnCreate;
    [SerializeField] private Button btnExit;
    
    [Space(10f)]
    [SerializeField] private Toggle tgRequireItem;
    [SerializeField] private GameObject itemSelectContent;
    [SerializeField] private TMP_Dropdown drItemSelection;
    [SerializeField] private GameObject requireItemPrefab;
    [SerializeField] private GameObject requireItemIcon;
    
    [Space(10f)] 
    [SerializeField] private Toggle tgRewardItem;
    
    [SerializeField] private GameObject rewardSelectContent;
    [SerializeField] private TMP_Dropdown drRewardItems;
    [SerializeField] private GameObject playersReward;  // Text "Số Người chơi thưởng"
    [SerializeField] private GameObject amountReward; // Text "Số lượng phần thưởng"
    [SerializeField] private TMP_InputField ipfNumberPlayerReward; // nhập "Số Người chơi thưởng"
    [SerializeField] private TMP_InputField ipfAmountReward; // nhập "Số lượng phần thưởng"
    [SerializeField] private GameObject rewardItemPrefab;
    [SerializeField] private GameObject rewardItemIcon;


    /// <summary>
    /// _isStableName starts false, so the form cannot be submitted until a name of at least three
    /// characters is typed. The other flags start true because their fields are optional and only
    /// become required when their toggle is turned on.
    /// </summary>
    private bool _isStableName;
    private bool _isStablePassword = true;
    private bool _isStableMaxPlayer = true;
    private bool _isStableNumberPlayerReward = true;
    private bool _isStableAmountReward = true;
    /// <summary>
    /// These are the defaults used while the matching field is hidden or empty: 6 players, and 1
    /// for both reward counts. The shared item-toggle handler later resets both reward counts to 0.
    /// </summary>
    private int _maxPlayer = 6;
    private int _numberPlayerReward = 1;
    private int _amountReward = 1;
    /// <summary>
    /// Create is allowed only when every flag holds. For example, with the password toggle on and a
    /// one-character password, _isStablePassword is false and the button stays disabled.
    /// </summary>
    private bool _canCreateRoom => _isStableName 
                                   && _isStablePassword 
                                   && _isStableMaxPlayer 
                                   && _isStableNumberPlayerReward
                                   && _isStableAmountReward;
    /// <summary>
    /// Holds the tickets found in the inventory. GetRewardId and GetRequireItemId look items up
    /// here by dropdown option text, and an empty list blocks turning on the item toggles.
    /// </summary>
    private List<ItemInfo> _tickets = new List<ItemInfo>();


    private void Start()
    {
        // The button starts disabled because _isStableName is false until a valid name is entered.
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
        ipfNumberPlayerReward.onValueChanged.AddListener(OnEditNumberPlayerReward);
        ipfAmountReward.onValueChanged.AddListener(OnEditAmountReward);

        // Both item toggles share one handler, which sets the other toggle to the same state, so
        // requirement and reward are always switched together.
        tgRequireItem.onValueChanged.AddListener(OnTgRequireItemOrTgRewardItemChanged);
        tgRewardItem.onValueChanged.AddListener(OnTgRequireItemOrTgRewardItemChanged);
    }

    private void OnEnable()
    {
        bool resultInit = false;

        // The inventory is reloaded on every enable, and the dropdowns are filled only inside the
        // callback, once inventory data is available.
        API.GetInventory(()=>
        {
           resultInit = InitRequireItemAndReward();

           // With no tickets, both item toggles are switched off. For any toggle that was on, this
           // fires the shared handler with false, which hides the item and reward fields.
           if(!resultInit)
           {
               tgRewardItem.isOn = false;
               tgRequireItem.isOn = false;
           }
        });
    }

    /// <summary>
    /// Filters the inventory to TICKET items, stores them in _tickets and rebuilds both dropdowns
    /// with one option per ticket, using the ticket name and the sprite from the reward or
    /// requirement prefab component. When no ticket is found, it clears the static
    /// RoomItem.haveTicket, returns false and leaves the dropdown options untouched.
    /// </summary>
    public bool InitRequireItemAndReward()
    {
        _tickets = Singleton<InventoryManager>.Instance.InventoryTicketDatas.FindAll(x => x.itemType == ItemType.TICKET);
        if (_tickets.IsNullOrEmpty())
        {
            RoomItem.haveTicket = false;
            return false;
        }
        // Options are cleared first so that re-enabling the panel does not append a second copy of
        // every ticket.
        drRewardItems.options.Clear();
        drItemSelection.options.Clear();

        foreach (var ticket in _tickets)
        {
            var ticketSprite = rewardItemPrefab.GetComponent<RewardItemUI>().GetRewardImage(ticket);
            var option = new TMP_Dropdown.OptionData(ticket.name, ticketSprite);
            if (!drRewardItems.options.Contains(option))
            {
                drRewardItems.options.Add(option);
            }
        }

        foreach (var ticket in _tickets)
        {
            var ticketSprite = requireItemPrefab.GetComponent<RequireItem>().GetItemImage(ticket);
            var option = new TMP_Dropdown.OptionData(ticket.name, ticketSprite);
            if (!drItemSelection.options.Contains(option))
            {
                drItemSelection.options.Add(option);
            }
        }

        return true;
    }

    /// <summary>
    /// Writes the trimmed text back into the field. An empty field marks the player limit invalid;
    /// a non-empty one is parsed into _maxPlayer. The 2 to 6 range is only checked later, in
    /// OnClickCreate.
    /// </summary>
    private void OnEditMaxPlayer(string s)
    {
        ipfMaxPlayer.text = s.Trim();
        _isStableMaxPlayer = ipfMaxPlayer.text.Length > 0;
        if (_isStableMaxPlayer)
        {
            _maxPlayer = int.Parse(ipfMaxPlayer.text);
        }
        
        UpdateCreateButtonStatus();
    }
    
    /// <summary>
    /// Follows the same pattern for the rewarded-player count: an empty field blocks creation,
    /// otherwise the parsed value is kept and later checked to lie between 1 and _maxPlayer.
    /// </summary>
    private void OnEditNumberPlayerReward(string s) // Số người chơi thưởng
    {
        ipfNumberPlayerReward.text = s.Trim();
        _isStableNumberPlayerReward = ipfNumberPlayerReward.text.Length > 0;
        if (_isStableNumberPlayerReward)
        {
            _numberPlayerReward = int.Parse(ipfNumberPlayerReward.text);
        }
        
        UpdateCreateButtonStatus();
    }
    
    /// <summary>
    /// Follows the same pattern for the reward amount, which OnClickCreate later requires to be at
    /// least 1 when the reward toggle is on.
    /// </summary>
    private void OnEditAmountReward(string s) // Số lượng phần thưởng
    {
        ipfAmountReward.text = s.Trim();
        _isStableAmountReward = ipfAmountReward.text.Length > 0;
        if (_isStableAmountReward)
        {
            _amountReward = int.Parse(ipfAmountReward.text);
        }
        
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Keeps only ASCII letters and digits, so "ab 1!" becomes "ab1". At least two characters are
    /// needed for the password to count as valid.
    /// </summary>
    private void OnEditPassword(string s)
    {
        ipfPass.text = StandardizePassword(s).Trim();
        _isStablePassword = ipfPass.text.Length > 1;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Strips anything shaped like a tag and requires at least three remaining characters. For
    /// example, "&lt;b&gt;Ab&lt;/b&gt;" leaves "Ab", which is too short.
    /// </summary>
    private void OnEditRoomName(string s)
    {
        ipfName.text = Standardize(s).Trim();
        _isStableName = ipfName.text.Length > 2;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Reads the dropdown's current index when the toggle changes, so the stored language matches
    /// the visible selection even if the dropdown was never touched. The index is cast directly to
    /// LanguageType, so option order must follow the enum order.
    /// </summary>
    private void OnToggleLanguageChanged(bool isOn)
    {
        drLanguage.interactable = isOn;
        RoomOptionParam.Instance.languageType = (LanguageType) drLanguage.value;
        RoomOptionParam.Instance.IsLanguageSelection = isOn;
    }

    private void OnLanguageChanged(int idSelected)
    {
        RoomOptionParam.Instance.languageType = (LanguageType) idSelected;
    }

    private void OnToggleViewerChanged(bool isOn)
    {
        RoomOptionParam.Instance.IsViewer = isOn;
    }

    /// <summary>
    /// Turning the limit on shows an empty field and marks it invalid until a number is typed.
    /// Turning it off clears the field and restores the default of 6.
    /// </summary>
    private void OnToggleMaxPlayerChanged(bool isOn)
    {
        ipfMaxPlayer.gameObject.SetActive(isOn);
        if (!isOn)
        {
            ipfMaxPlayer.text = string.Empty;
            _maxPlayer = 6;
        }
        _isStableMaxPlayer = !isOn;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Turning the password on requires one to be typed before creating. Turning it off clears the
    /// text, so an empty password is sent.
    /// </summary>
    private void OnTogglePassChanged(bool isOn)
    {
        ipfPass.gameObject.SetActive(isOn);
        if (!isOn)
        {
            ipfPass.text = string.Empty;
        }

        _isStablePassword = !isOn;
        UpdateCreateButtonStatus();
    }

    // ticket
    private void OnTgRequireItemOrTgRewardItemChanged(bool isOn)
    {
        // Without tickets, both toggles are forced back off and a notice is shown. The early
        // return skips all layout changes below.
        if (isOn && _tickets.IsNullOrEmpty())
        {
            tgRewardItem.isOn = tgRequireItem.isOn = false;
            Singleton<Notice>.Instance.Show("Thông báo", "Bạn không đủ vé để tạo phòng", "", "Đóng");
            return;
        }
        
        // Reward counts reset to 0 on every change. When the toggles turn on, the fields are empty
        // and the flags below are false, so fresh values must be typed before creating.
        _numberPlayerReward = 0;
        _amountReward = 0;
        // A room with an item requirement or reward cannot have a password. The password toggle is
        // switched off, which clears the password text through OnTogglePassChanged, and both the
        // toggle and the field are locked.
        if (isOn)
            tgPassword.isOn = false;
        tgPassword.interactable = !isOn;
        ipfPass.interactable = !isOn;
        
        // Setting the other toggle fires this handler once more for it. That nested run finds both
        // toggles already equal and just repeats the same layout.
        tgRewardItem.isOn = isOn;
        tgRequireItem.isOn = isOn;
        
        playersReward.gameObject.SetActive(isOn);
        amountReward.gameObject.SetActive(isOn);
        
        ipfNumberPlayerReward.gameObject.SetActive(isOn);
        ipfAmountReward.gameObject.SetActive(isOn);
        
        if (!isOn)
        {
            ipfAmountReward.text = string.Empty;
            ipfNumberPlayerReward.text = string.Empty;
        }

        drItemSelection.interactable = drRewardItems.interactable = isOn;
        drItemSelection.gameObject.SetActive(isOn);
        drRewardItems.gameObject.SetActive(isOn);

        // The reward fields count as required only while the toggles are on.
        _isStableNumberPlayerReward = _isStableAmountReward = !isOn;

        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Hides this panel, returns to the room list and resets the viewer option in RoomOptionParam.
    /// </summary>
    private void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowRoomList();
        RoomOptionParam.Instance.ResetMasterClientViewer();
        
    }

    /// <summary>
    /// Validates in order: player count between 2 and 6, then, if rewards are on, rewarded players
    /// between 1 and _maxPlayer, and an amount of at least 1. Each failure shows a notice and
    /// returns without sending. With the default of 6 players, a rewarded-player count of 7 is
    /// rejected.
    /// </summary>
    private void OnClickCreate()
    {
        if (_maxPlayer < 2 || _maxPlayer > 6)
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Số người chơi phải nằm trong khoảng từ 2-6", "", "Đóng");
            return;
        }
        
        if (tgRewardItem.isOn) // Tick vào toggle tạo phần thưởng
        {
            if (_numberPlayerReward < 1 || _numberPlayerReward > _maxPlayer) // Số người chơi thưởng ko hop le
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Số người được thưởng phải lớn hơn 0 và nhỏ hơn hoặc bằng số người chơi tối đa trong phòng", "", "Đóng");
                return;
            }
        }

        if (tgRewardItem.isOn && _amountReward < 1) // Tick vào toggle tạo phần thưởng
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Số lượng phần thưởng phải lớn hơn 0", "", "Đóng");
            return;
        }
        
        string regionId;
        // The region id is the game type's name for the three supported types. Any other type is
        // logged and nothing is sent.
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.TypingGame:
                regionId = "TypingGame";
                break;
            case GameType.MathBattleGame:
                regionId = "MathBattleGame";
                break;
            case GameType.SailingGame:
                regionId = "SailingGame";
                break;
            default:
                CustomLogger.LogErrorOfOther("Invalid Gametype: " + Singleton<RoomData>.Instance.GameType);
                return;
        }
        
        // RequiredItem and the single-entry reward list come from the dropdown selections.
        // ConfigJson always uses the math battle config shape, with one player per team and as
        // many teams as _maxPlayer.
        var req = new CreateRoomDto
        {
            RegionId = regionId,
            RoomName = ipfName.text,
            Password = ipfPass.text,
            GameType = Singleton<RoomData>.Instance.GameType,
            RoomSize = _maxPlayer,
            RequiredItem = GetRequireItemId(),
            ListRewardItem = tgRewardItem.isOn ? new List<_1.Game.Scripts.DTO.RewardItem> { GetRewardId() } : null,
            NumOfReward = _numberPlayerReward,
            
            ConfigJson = JsonConvert.SerializeObject(new ConfigJsonMathBattleGame
            {
                Team = _maxPlayer,
                PlayersPerTeam = 1,
                IsOnlyViewer = RoomOptionParam.Instance.IsViewer,
            })
        };

        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType; 
        // The create button is disabled before the request is sent.
        btnCreate.interactable = false;

        API.SendCreateRoom(req);

        // The password is stored in RoomOptionParam right after sending. RoomData.HandleCreateRoom
        // clears it again when creation fails.
        RoomOptionParam.Instance.roomPass = req.Password;
        // The logged object lists every request field except Password.
        CustomLogger.LogErrorOfOther("Send create room with ticket :" + JsonConvert.SerializeObject(new
        {
            req.RegionId, req.RoomName, req.GameType, req.RoomSize, req.RequiredItem, req.ListRewardItem, req.NumOfReward, req.ConfigJson
        }));
    }

   

    private void UpdateCreateButtonStatus()
    {
        btnCreate.interactable = _canCreateRoom;
    }

    // tạo tên phòng chống tấn công injection vào chữ
    public string Standardize(string text)
    {
        // The non-greedy match removes each tag separately, so text lying between two tags is
        // kept.
        return Regex.Replace(text, "<.*?>", string.Empty);
    }

    private string StandardizePassword(string text)
    {
        return Regex.Replace(text, "[^0-9a-zA-Z]+", string.Empty);
    }

    /// <summary>
    /// Returns the ticket chosen in the reward dropdown as a RewardItem carrying _amountReward,
    /// matched by uppercased name. Returns null if the toggle is off or no ticket has that name.
    /// </summary>
    private _1.Game.Scripts.DTO.RewardItem GetRewardId()
    {
        if (tgRewardItem.isOn)
        {
            var optionName = drRewardItems.options[drRewardItems.value].text;
            var item = _tickets.Find(ticket => ticket.name.ToUpper() == optionName.ToUpper());
            if (item == null)
            {
                return null;
            }
            else
            {
                return new _1.Game.Scripts.DTO.RewardItem()
                {
                    Id = item.id,
                    Amount = _amountReward,
                    Name = item.name
                };
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the id of the ticket chosen in the requirement dropdown, matched by uppercased name.
    /// Returns an empty string when tgRewardItem is off or no ticket matches.
    /// </summary>
    private string GetRequireItemId()
    {
        if (tgRewardItem.isOn)
        {
            var optionName = drItemSelection.options[drItemSelection.value].text;
            var item = _tickets.Find(ticket => ticket.name.ToUpper() == optionName.ToUpper());
            if (item == null)
            {
                return "";
            }
            else
            {
                return item.id;
            }
        }
        return "";
    }

    /// <summary>
    /// Clears the name and switches the option toggles off, which fires their handlers for any that
    /// were on and hides their fields. tgRewardItem follows tgRequireItem through the shared
    /// handler, and create stays disabled because the name is now empty.
    /// </summary>
    public void ResetData()
    {
        ipfName.text = string.Empty;
        tgPassword.isOn = false;
        tgMaxPlayer.isOn = false;
        tgViewer.isOn = false;
        tgLanguage.isOn = false;
        tgRequireItem.isOn = false;
        
        btnCreate.interactable = false;
        btnExit.interactable = true;

        drItemSelection.value = 0;
        drRewardItems.value = 0;
    }
}
