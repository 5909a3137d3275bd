/*
 * Renders one inventory slot and handles taps on it. Init shows a clothes item with its sprite,
 * tier background, type icon and stat labels, while InitTicket shows a non-clothes item with an
 * amount badge instead of stats. Both must run before the first tap, because the click path reads
 * ItemData, _index and _itemType. A tap on clothes previews the part, loads it into the shared
 * PartChange and toggles selection. A tap on anything else only toggles selection. Selection state
 * is shared through UIInventory.Instance, whose SelectedObj and ItemInfoCurrent this class
 * overwrites.
 */
using System;
using System.Collections.Generic;
using Common;
using Brirovel.ClientSocket;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtAmountTicket;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtSilver;
    [SerializeField] private TextMeshProUGUI txtStatsLucky;
    [SerializeField] private TextMeshProUGUI txtStatsStrength;
    [SerializeField] private TextMeshProUGUI txtStatsIntelligence;
    [SerializeField] private TextMeshProUGUI txtStatsReliability;
    
    [Header("List Object")]
    [SerializeField] private List<GameObject> icons = new List<GameObject>();
    [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();
   
    [Header("GameObject")]
    [SerializeField] private GameObject objSelected;
    [SerializeField] private GameObject objAmount;
    [SerializeField] private GameObject objStats;
  
    [Header("Button")]
    [SerializeField] private Button btnChangeItem;
    
    [Header("Image Item")]
    [SerializeField] private Image imgItemClothes;
    [SerializeField] private Image imgItemTicket;
    [SerializeField] private ListImage imgItems;

    /// <summary>
    /// Only Init assigns this, so the clothes branch of a tap needs Init to have run first.
    /// </summary>
    private PartChange _inventoryPart;
    private int _index;
    /// <summary>
    /// Passed in by the caller rather than taken from ItemData, and handed on to
    /// UIInventory.HideSelected.
    /// </summary>
    private ItemType _itemType;
    /// <summary>
    /// Filled by SetStats, where a missing attribute leaves 0.
    /// </summary>
    private int _statsLucky;
    private int _statsStrength;
    private int _statsIntelligence;
    private int _statsReliability;
    /// <summary>
    /// Flipped on every tap of this slot, and decides whether the next tap selects or deselects.
    /// </summary>
    public bool IsSelected { get; set; }
    public ItemInfo ItemData { get; private set; }


    private void Start()
    {
    } 

    /// <summary>
    /// Resets the slot to clothes mode: stats visible, amount hidden, clothes image shown and
    /// ticket image hidden. It then fills the visuals and stores the item and part target for later
    /// taps. itemData.customAttribute must be non-null, because SetStats reads it without a check.
    /// </summary>
    public void Init(ItemInfo itemData, PartChange inventoryPartChange, ItemType itemType)
    {
        ShowObjStats();
        HideObjAmount();
        imgItemClothes.gameObject.SetActive(true);
        imgItemTicket.gameObject.SetActive(false);
        // One index serves both the sprite row in imgItems and the entry in icons, so both lists
        // must follow the order that ConvertItemTypeToIndex uses.
        int indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        // The row is picked by item type and the column by the item's own index. For example, type
        // index 1 and item index 4 use ImgShopItems[1].img[4].
        imgItemClothes.sprite = imgItems.ImgShopItems[indexItemType].img[itemData.index];
        txtName.text = itemData.name;
        SetBackground((int)itemData.itemTier);
        SetIcon(indexItemType);
        SetStats(itemData.customAttribute);
        ItemData = itemData;
        _inventoryPart = inventoryPartChange;
        _index = itemData.index;
        _itemType = itemType;
    }

    /// <summary>
    /// Switches the slot to ticket mode by hiding stats and swapping the clothes image for the
    /// ticket image. It leaves _inventoryPart as it was.
    /// </summary>
    public void InitTicket(ItemInfo itemData, ItemType itemType)
    {
        HideObjStats();
        SetImgTicket();
        int indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        // Ticket sprites are not addressed by the raw item index; ConvertTiketToIndex maps it to a
        // column in the sprite row first.
        imgItemTicket.sprite = imgItems.ImgShopItems[indexItemType].img[Singleton<InventoryManager>.Instance.ConvertTiketToIndex(itemData.index)];
        txtName.text = itemData.name;
        SetBackground((int)itemData.itemTier);
        SetIcon(indexItemType);
        SetAmount(itemData.amount);
        ItemData = itemData;
        _index = itemData.index;
        _itemType = itemType;
    }

    /// <summary>
    /// Reads the four stat attributes. TryGetValue leaves the out value null when a key is absent.
    /// </summary>
    private void SetStats(Dictionary<string, object> customAttribute)
    {
        customAttribute.TryGetValue("ItemLuckyPoint", out object statsLucky);
        customAttribute.TryGetValue("ItemStrengthPoint", out object statsStrength);
        customAttribute.TryGetValue("ItemIntelligencePoint", out object statsIntelligence);
        customAttribute.TryGetValue("ItemReliabilityPoint", out object statsReliability);
        // Convert.ToInt32(null) returns 0, so a missing stat is stored as 0 without throwing.
        _statsLucky = Convert.ToInt32(statsLucky);
        _statsStrength = Convert.ToInt32(statsStrength);
        _statsIntelligence = Convert.ToInt32(statsIntelligence);
        _statsReliability = Convert.ToInt32(statsReliability);
        // A label is shown only when its key exists, and it shows the stored object's ToString,
        // not the converted int.
        if (statsLucky != null)
        {
            txtStatsLucky.text = statsLucky.ToString();
            txtStatsLucky.gameObject.SetActive(true);
        }
        else txtStatsLucky.gameObject.SetActive(false);
        if (statsStrength != null)
        {
            txtStatsStrength.text = statsStrength.ToString();
            txtStatsStrength.gameObject.SetActive(true);
        }
        else txtStatsStrength.gameObject.SetActive(false);

        if (statsIntelligence != null)
        {
            txtStatsIntelligence.text = statsIntelligence.ToString();
            txtStatsIntelligence.gameObject.SetActive(true);
        }
        else txtStatsIntelligence.gameObject.SetActive(false);
        if (statsReliability != null)
        {
            txtStatsReliability.text = statsReliability.ToString();
            txtStatsReliability.gameObject.SetActive(true);
        }
        else txtStatsReliability.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every tier background and then shows the one at the tier's int value. For example,
    /// tier 2 leaves only backGrounds[2] active. The tier must be a valid index into the list.
    /// </summary>
    private void SetBackground(int tier)
    {
        foreach (var background in backGrounds)
        {
            background.SetActive(false);
        }
        backGrounds[tier].SetActive(true);
    }

    /// <summary>
    /// For lucky, strength and intelligence, works out current total minus default total and passes
    /// the absolute difference to UpdateStatsCompare. The flag is true when the difference is
    /// positive or zero. For example, current 7 and default 10 give a difference of -3, which is
    /// sent as 3 with false. Slots 0, 1 and 2 are lucky, strength and intelligence in that order.
    /// </summary>
    private void CompareStats()
    {
        int errStatsLucky = UIInventory.Instance.TotalStatsLuckyCurrent - UIInventory.Instance.TotalStatsLuckyDefault;
        int errStatsStrength = UIInventory.Instance.TotalStatsStrengthCurrent - UIInventory.Instance.TotalStatsStrengthDefault;
        int errStatsIntelligence = UIInventory.Instance.TotalStatsIntelligenceCurrent - UIInventory.Instance.TotalStatsIntelligenceDefault;
        if (errStatsLucky != 0)
        {
            int value = errStatsLucky < 0 ? 0 : 1;
            bool isCompare = value != 0;
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent, Math.Abs(errStatsLucky), isCompare);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent, 0, true);
        }
        if (errStatsStrength != 0)
        {
            int value = errStatsStrength < 0 ? 0 : 1;
            bool isCompare = value != 0;
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent, Math.Abs(errStatsStrength), isCompare);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent, 0, true);
        }

        if (errStatsIntelligence != 0)
        {
            int value = errStatsIntelligence < 0 ? 0 : 1;
            bool isCompare = value != 0;
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent, Math.Abs(errStatsIntelligence), isCompare);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent, 0, true);

        }
    }

    /// <summary>
    /// Same hide-all-then-show-one pattern as SetBackground, indexed by the converted item type.
    /// </summary>
    private void SetIcon(int indexItemType)
    {
        foreach (var icon in icons)
        {
            icon.SetActive(false);
        }
        icons[indexItemType].SetActive(true);
    }

    /// <summary>
    /// A null amount prints as an empty string, because Nullable.ToString returns "" when there is
    /// no value.
    /// </summary>
    private void SetAmount(int? amount)
    {
        objAmount.gameObject.SetActive(true);
        txtAmountTicket.text = amount.ToString();
    }

    /// <summary>
    /// Records this slot's highlight object as the panel-wide SelectedObj before showing it.
    /// </summary>
    public void ShowObjSelected()
    {
        UIInventory.Instance.SelectedObj = objSelected;
        objSelected.SetActive(true);
    }

    public void HideObjSelected()
    {
        objSelected.SetActive(false);
    }

    public void SetImgTicket()
    {
        imgItemTicket.gameObject.SetActive(true);
        imgItemClothes.gameObject.SetActive(false);
    }

    public void HideObjStats()
    {
        objStats.SetActive(false);
    }

    public void ShowObjStats()
    {
        objStats.SetActive(true);
    }

    public void ShowObjAmount()
    {
        objAmount.SetActive(true);
    }

    public void HideObjAmount()
    {
        objAmount.SetActive(false);
    }

    private void ShowInfoItem()
    {
        UIInventory.Instance.InventoryItemInfo.Init(ItemData);
    }

    /// <summary>
    /// Routes any non-clothes item to ChangeTicket. For clothes, it previews the item, asks
    /// UIInventory to hide selection for this item and type, loads the part, then toggles selection
    /// and recomputes totals.
    /// </summary>
    private void OnClickChangePart()
    {
        if (ItemData.categoryType != CategoryType.Clothes)
        {
            ChangeTicket();
        }
        else
        {
            UIInventory.Instance.ShowPreviewItem(ItemData);
            UIInventory.Instance.HideSelected(ItemData, _itemType);
            // Maps the item type to the body slot used by the part loader, LoadPartDefault and
            // SetSkinInventoryCurrent.
            BodyPositionEnum bodyPos =
                Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(ItemData.itemType);
            // The part is loaded on every tap, including a deselecting one. The deselect branch
            // then calls LoadPartDefault for the same body position.
            _inventoryPart.LoadPart(_index, bodyPos, ItemData.itemId);
            _inventoryPart.Index = _index;
            if (IsSelected)
            {
                IsSelected = false;
                // On deselect, the panel's current item is cleared and the body slot gets its
                // default part back, with true passed to SetSkinInventoryCurrent.
                UIInventory.Instance.ItemInfoCurrent = null;
                UIInventory.Instance.LoadPartDefault(bodyPos);
                UIInventory.Instance.SetSkinInventoryCurrent(bodyPos, ItemData.itemId, true);
                HideObjSelected();

            }
            else
            {
                IsSelected = true;
                // On select, the highlight is shown and the detail panel is given this item before
                // ItemInfoCurrent points at it.
                ShowObjSelected();
                ShowInfoItem();
                UIInventory.Instance.SetSkinInventoryCurrent(bodyPos, ItemData.itemId, false);
                UIInventory.Instance.ItemInfoCurrent = ItemData;
            }
            // Totals are reloaded after the part change and before the comparison, so the
            // comparison sees the new skin state.
            UIInventory.Instance.LoadTotalStatsCurrent();
            UIInventory.Instance.ComparetTotalStats();
        }
    }

    /// <summary>
    /// Toggles selection for a non-clothes item without touching the avatar or stat totals.
    /// </summary>
    private void ChangeTicket()
    {
        UIInventory.Instance.HideSelected(ItemData, _itemType);
        if (IsSelected)
        {
            IsSelected = false;
            UIInventory.Instance.ItemInfoCurrent = null;
            HideObjSelected();
        }
        else
        {
            IsSelected = true;
            ShowObjSelected();
            ShowInfoItem();
            UIInventory.Instance.ItemInfoCurrent = ItemData;
        }
    }

    /// <summary>
    /// Fires on press rather than release, so a tap reacts before the pointer is lifted.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickChangePart();
    }
}
