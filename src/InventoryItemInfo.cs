/*
 * Fills the item detail panel from an ItemInfo. Init only stores the item; OnEnable reads it and
 * fills every field, so Init must come before the panel is enabled. Clothes get equip controls and
 * a stat comparison against the default part for the same body slot. Food and material items get a
 * use button backed by a confirmation dialog. Equipping updates UIInventory totals, the
 * SkinManager skin, the server and the saved avatar, in that order.
 */
using System.Collections.Generic;
using Common;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using TMPro;
using UISupport;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtType;
    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private TextMeshProUGUI txtReliability;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private TextMeshProUGUI txtFunctionDes;
    [SerializeField] private TextMeshProUGUI txtDateRecived;
    [SerializeField] private TextMeshProUGUI txtAmount;

    [Header("GameObjet")]
    [SerializeField] private GameObject objHot;
    [SerializeField] private GameObject objNew;
    [SerializeField] private GameObject objLevel;
    [SerializeField] private GameObject objAmount;
    [SerializeField] private GameObject objWeight;
    [SerializeField] private GameObject objEquiped;
    [SerializeField] private GameObject objDesscription;
    [SerializeField] private GameObject objFunctionDes;
    [SerializeField] private GameObject objSourceReceive;
    [SerializeField] private GameObject objStats;
    [SerializeField] private GameObject groupButtons;
    [SerializeField] private InventoryStatsItem statsItem;

    [Header("List")]
    [SerializeField] private List<InventorySourceReceive> sourceReceives;
    [SerializeField] private List<GameObject> status;
    [SerializeField] private List<GameObject> backgrounds;

    [Header("Button")]
    [SerializeField] private Button btnSell;
    [SerializeField] private Button btnEquip;
    [SerializeField] private Button btnUseItem;
    [SerializeField] private Button btnOpenSourceReceive;
    [SerializeField] private Button btnHideSourceReceive;
    
    [Header("Image Item")]
    [SerializeField] private Image imgItem;
    [SerializeField] private Image iconItem;
    [SerializeField] private ListImage imgItems;

    private int _statsLucky;
    private int _statsStrength;
    private int _statsIntelligence;
    private int _statsReliability;
    private ItemInfo _itemInfo;

    /// <summary>
    /// Vietnamese UI label prefixes. The methods below build their text with inline literals.
    /// </summary>
    const string DATERECEIVED = "<b>Ngày nhận: </b>";
    const string DESCRPITION = "<b>Mô tả: </b>";
    const string SHOP = "Cửa hàng";
    const string QUEST = "Nhiệm vụ";
    /// <summary>
    /// Sell stays disabled, and the other buttons are wired once here.
    /// </summary>
    void Start()
    {
        btnSell.interactable = false;
        btnUseItem.onClick.AddListener(OnClickUseItem);
        btnEquip.onClick.AddListener(OnClickEquip);
        btnOpenSourceReceive.onClick.AddListener(ShowSourceReceive);
        btnHideSourceReceive.onClick.AddListener(HideSourceReceive);
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so on the very first enable the HideSourceReceive listener
    /// that Start adds is not attached yet. _itemInfo must be set, or the first access throws.
    /// </summary>
    private void OnEnable()
    {
        btnHideSourceReceive.onClick.Invoke();
        int indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(_itemInfo.itemType);
        txtName.text = _itemInfo.name;
        LoadData();
        // Non-clothes items use the ticket sprite mapping and the use button. Clothes use the raw
        // item index, start unequipped, and are then marked equipped if they are worn.
        if (_itemInfo.categoryType != CategoryType.Clothes)
        {
            imgItem.sprite = imgItems.ImgShopItems[indexItemType].img[Singleton<InventoryManager>.Instance.ConvertTiketToIndex(_itemInfo.index)];
            SetCanNotEquipItem();
            SetUseItem();

        }
        else
        {
            imgItem.sprite = imgItems.ImgShopItems[indexItemType].img[_itemInfo.index];
            SetUnequip();
            SetItemInfoEquip(_itemInfo);
        }
    }

    /// <summary>
    /// Stores the item only. A call made while the panel is already enabled shows no change until
    /// the next OnEnable.
    /// </summary>
    public void Init(ItemInfo itemInfo)
    {
        _itemInfo = itemInfo;
    }

    private void LoadData()
    {
        SetType();
        SetLevel();
        SetReliability();
        SetAmount();
        SetTextDateReceived();
        SetDescription();
        SetFunctionDes();
        SetStats();
        SetTier();
        SetSourceReceive();
    }

    /// <summary>
    /// Only food and material can be used. The same check guards OnClickUseItem.
    /// </summary>
    private void SetUseItem()
    {
        if (_itemInfo.categoryType == CategoryType.Food || _itemInfo.categoryType == CategoryType.Material)
        {
            btnUseItem.interactable = true;
        }
        else btnUseItem.interactable = false;
    }

    /// <summary>
    /// Shows only the background whose index equals the tier's int value, so the list must have an
    /// entry for every tier.
    /// </summary>
    private void SetTier()
    {
        int tier = (int)_itemInfo.itemTier;
        foreach (var background in backgrounds)
        {
            background.SetActive(false);
        }
        backgrounds[tier].SetActive(true);
    }

    /// <summary>
    /// Looks up the inventory entry for each worn skin id and marks the panel equipped when that
    /// entry has the same itemId as the shown item.
    /// </summary>
    private void SetItemInfoEquip(ItemInfo itemInfo)
    {
        var inventoryModels = Singleton<InventoryManager>.Instance.InventoryClothesDatas;
        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            var itemInfoDefault = inventoryModels.Find(x => x.itemId.Equals(skin.Value));
            if (itemInfo.itemId == itemInfoDefault.itemId)
            {
                SetEquip();
            }
        }
    }

    /// <summary>
    /// Default clothes state: equip button shown and clickable, use button and equipped badge
    /// hidden.
    /// </summary>
    private void SetUnequip()
    {
        btnEquip.gameObject.SetActive(true);
        btnEquip.interactable = true;
        btnUseItem.gameObject.SetActive(false);
        objEquiped.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only disables the equip button and shows the badge, and it leaves button visibility as
    /// SetUnequip set it.
    /// </summary>
    private void SetEquip()
    {
        btnEquip.interactable = false;
        objEquiped.gameObject.SetActive(true);
    }

    /// <summary>
    /// Non-clothes state: equip button hidden, use button shown, badge hidden.
    /// </summary>
    private void SetCanNotEquipItem()
    {
        btnEquip.gameObject.SetActive(false);
        btnUseItem.gameObject.SetActive(true);
        objEquiped.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hidden when there are no attributes, when the reliability key is missing, or when its value
    /// prints as "0".
    /// </summary>
    private void SetReliability()
    {
        if (_itemInfo.customAttribute == null || _itemInfo.customAttribute.Count == 0)
        {
            txtReliability.gameObject.SetActive(false); return;
        }

        txtReliability.gameObject.SetActive(true);
        _itemInfo.customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out var statsReliability);
        if (statsReliability == null || statsReliability.ToString().Equals("0"))
        {
            txtReliability.gameObject.SetActive(false); return;
        }
        // The same value fills both sides of the slash, so a reliability of 50 shows as 50/50.
        txtReliability.text = "Độ bền: <b>" + statsReliability.ToString() + "/" + statsReliability.ToString() + "</b>";
    }
    /// <summary>
    /// A null date hides the line. Otherwise the string is parsed with the current culture,
    /// converted to UTC and back to local time, and shown as day-month-year.
    /// </summary>
    private void SetTextDateReceived()
    {
        if (_itemInfo.receivedDate == null)
        {
            txtDateRecived.gameObject.SetActive(false);
            return;
        }
        else
        {
            txtDateRecived.gameObject.SetActive(true);
        }
        var a = System.DateTime.Parse(_itemInfo.receivedDate).ToUniversalTime();
        txtDateRecived.text = "Ngày nhận: <b>" + a.ToLocalTime().ToString("dd-MM-yyyy") + "</b>";  
    }

    private void SetFunctionDes()
    {
        if (_itemInfo.functionDescription == null)
        {
            objFunctionDes.SetActive(false);
        }
        else
        {
            objFunctionDes.SetActive(true);
            txtFunctionDes.text = _itemInfo.functionDescription;
        }
    }
    private void SetDescription()
    {
        if (string.IsNullOrEmpty(_itemInfo.description))
        {
            objDesscription.gameObject.SetActive(false);
        }
        else
        {
            objDesscription.SetActive(true);
            txtDescription.text = _itemInfo.description;
        }
    }

    /// <summary>
    /// The category and item type enums index the name arrays directly, so those arrays must follow
    /// the enum order.
    /// </summary>
    private void SetType()
    {
        txtType.text = "Loại: <b>" + imgItems.NameCategoryType[(int)_itemInfo.categoryType] + "-"
            + imgItems.NameItemType[(int)_itemInfo.itemType] + "</b>";
    }

    private void SetLevel()
    {
        txtLevel.text = "Cấp: <b>" + _itemInfo.level.ToString() + "</b>";
    }

    /// <summary>
    /// A null amount hides the row, which is the usual case for clothes.
    /// </summary>
    private void SetAmount()
    {
        if (_itemInfo.amount == null)
        {
            objAmount.SetActive(false);
        }
        else
        {
            objAmount.SetActive(true);
            txtAmount.text = "Số lượng: <b>" + _itemInfo.amount.ToString() + "</b>";
        }
    }

    /// <summary>
    /// With no sources, the open button is disabled and the method returns early. Otherwise each
    /// slot i is shown only if some source's int value equals i.
    /// </summary>
    private void SetSourceReceive()
    {
        if (_itemInfo.itemSources == null || _itemInfo.itemSources.Count == 0)
        {
            btnOpenSourceReceive.interactable = false; return;
        }
        else
        {
            btnOpenSourceReceive.interactable = true;
        }
        for (int i = 0; i < sourceReceives.Count; i++)
        {
            var objSource = sourceReceives[i];
            objSource.gameObject.SetActive(false);
            foreach (var source in _itemInfo.itemSources)
            {
                // A source whose int value is 2 appears in sourceReceives[2]. Sources with values
                // at or past the list's count get no slot.
                if ((int)source == i)
                {
                    objSource.gameObject.SetActive(true);
                    objSource.Init(source);
                }
            }
        }
    }

    /// <summary>
    /// Maps shop and quest to their labels and returns an empty string for any other source.
    /// </summary>
    private string GetStringSourceReceive(ItemSourceEnum source)
    {
        switch (source)
        {
            case ItemSourceEnum.SHOP:
                return SHOP;
            case ItemSourceEnum.QUEST:
                return QUEST;
            default: return "";
        }
    }

    /// <summary>
    /// Clothes only. Each stat is compared with the default part's stat for the same body slot and
    /// handed to statsItem as index, value, absolute difference and a flag that is true when the
    /// difference is zero or more. customAttribute must be non-null here.
    /// </summary>
    private void SetStats()
    {
        var customAttribute = _itemInfo.customAttribute;
        var itemType = _itemInfo.itemType;
        if (_itemInfo.categoryType != CategoryType.Clothes)
        {
           objStats.SetActive(false);
           return;
        }
        objStats.SetActive(true);
        ShowObjStats();
        var bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemType);
        // A default stat that is missing converts to 0 below, because Convert.ToInt32(null) is 0.
        var statsDefault = UIInventory.Instance.GetStatsDefault(bodyPos);
        
        customAttribute.TryGetValue("ItemLuckyPoint", out object statsLucky);
        customAttribute.TryGetValue("ItemStrengthPoint", out object statsStrength);
        customAttribute.TryGetValue("ItemIntelligencePoint", out object statsIntelligence);
        
        statsDefault.TryGetValue("ItemLuckyPoint", out object statsLuckyDefault);
        statsDefault.TryGetValue("ItemStrengthPoint", out object statsStrengthDefault);
        statsDefault.TryGetValue("ItemIntelligencePoint", out object statsIntelligenceDefault);
        // A missing stat counts as 0, because the fields are reset here.
        _statsLucky = 0;
        _statsStrength = 0;
        _statsIntelligence = 0;
        if (statsLucky != null)
        {
            _statsLucky = System.Convert.ToInt32(statsLucky);
        }
        if (statsStrength != null)
        {
            _statsStrength = System.Convert.ToInt32(statsStrength);
        }
        if (statsIntelligence != null)
        {
            _statsIntelligence = System.Convert.ToInt32(statsIntelligence);
        }

        // For example, lucky 5 on this item against a default of 8 gives -3, which becomes
        // statsItem.Init(0, 5, 3, false).
        var errStatsLucky = _statsLucky - System.Convert.ToInt32(statsLuckyDefault);
        var errStatsStrength = _statsStrength - System.Convert.ToInt32(statsStrengthDefault);
        var errStatsIntelligence = _statsIntelligence - System.Convert.ToInt32(statsIntelligenceDefault);

        int valueLucky = errStatsLucky < 0 ? 0 : 1;
        bool isCompareLucky = valueLucky != 0;
        statsItem.Init(0, _statsLucky, System.Math.Abs(errStatsLucky), isCompareLucky);

        int valueStrength = errStatsStrength < 0 ? 0 : 1;
        bool isCompareStrength = valueStrength != 0;
        statsItem.Init(1, _statsStrength, System.Math.Abs(errStatsStrength), isCompareStrength);

        int valueIntelligence = errStatsIntelligence < 0 ? 0 : 1;
        bool isCompareIntelligence = valueIntelligence != 0;
        statsItem.Init(2, _statsIntelligence, System.Math.Abs(errStatsIntelligence), isCompareIntelligence);

    }

    /// <summary>
    /// Equips the shown clothes item through UIInventory, sets the skin part and the part default,
    /// recomputes totals, refreshes this panel, then notifies the server, pushes the skin update
    /// and saves the avatar.
    /// </summary>
    private void OnClickEquip()
    {
        UIInventory.Instance.EquipItem(_itemInfo);
        BodyPositionEnum bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(_itemInfo.itemType);
        Singleton<SkinManager>.Instance.SetPartSkin(bodyPos, _itemInfo.itemId);
        UIInventory.Instance.SetPartDefault(bodyPos, _itemInfo.itemId);
        // Defaults are reloaded before current totals and the comparison, so the comparison
        // measures against the newly equipped part.
        UIInventory.Instance.LoadTotalStatsDefault();
        UIInventory.Instance.LoadTotalStatsCurrent();
        UIInventory.Instance.ComparetTotalStats();
        SetEquip();
        // SetStats runs after SetPartDefault, so the comparison now uses the new default for this
        // body slot.
        SetStats();
        Brirovel.ClientSocket.UserSocketClient.SendCharacterEquipmentRequest();
        Singleton<SkinManager>.Instance.SendUpdateSkin(Singleton<SkinManager>.Instance.SkinUsers);
        Singleton<Config>.Instance.SaveAvatarLogout();
    }

    /// <summary>
    /// Asks for confirmation first; UseItem runs only from the dialog's confirm callback.
    /// </summary>
    private void OnClickUseItem()
    {
        if (_itemInfo.categoryType == CategoryType.Food || _itemInfo.categoryType == CategoryType.Material)
        {
            Singleton<Notice>.Instance.Show("THÔNG BÁO", "Bạn có muốn sử dụng vật phẩm", "Sử dụng", "Đóng", () => UseItem(), null, false, true);
        }
    }

    /// <summary>
    /// Uses exactly one unit per confirmation. The request's result is not handled here.
    /// </summary>
    private void UseItem()
    {
        API.UseInventoryItem(new UseItemDTO()
        {
            Amount = 1,
            ItemId = _itemInfo.itemId
        });
    }

    public void ShowObjStats()
    {
        objStats.SetActive(true);
    }

    public void HideObjStats()
    {
        objStats.SetActive(false);
    }

    /// <summary>
    /// Swaps the button group for the source panel. A null source list leaves the view unchanged;
    /// HideSourceReceive reverses the swap.
    /// </summary>
    private void ShowSourceReceive()
    {
        if (_itemInfo.itemSources == null)
        {
            return;
        }
        objSourceReceive.gameObject.SetActive(true);
        groupButtons.SetActive(false);
    }

    private void HideSourceReceive()
    {
        objSourceReceive.gameObject.SetActive(false);
        groupButtons.SetActive(true);
    }
}
