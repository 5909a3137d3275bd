/*
 * Renders one inventory row and toggles that item's selection when the row's button is clicked.
 * SetData binds an ItemInfo to the row. It picks a sprite from imgItems by item-type index, with
 * tickets using a remapped index. It then shows stats for the four outfit types or an amount for
 * other items, sets the tier background and type icon, and subscribes to the item's
 * selectedChanged event so the highlight follows the data. OnClickChangePart branches on category:
 * clothes go through preview, part loading and stat totals on UIInventory, while others use
 * ChangeTicket. Both paths flip _data.IsSelected and update UIInventory's current item, so SetData
 * must run before any click.
 */
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.GridSelection;

public class InventoryItemRowView : MonoBehaviour
{
    [SerializeField]
    private Image objSelected = default;
    [SerializeField]
    private TextMeshProUGUI txtName = default;

    [SerializeField]
    private TextMeshProUGUI txtGold = default;
    [SerializeField]
    private TextMeshProUGUI txtSilver = default;

    public InventoryItemSelectedDelegate selected;

    [SerializeField]
    private TextMeshProUGUI txtStatsLucky = default;
    [SerializeField]
    private TextMeshProUGUI txtStatsStrength = default;
    [SerializeField]
    private TextMeshProUGUI txtStatsIntelligence = default;
    [SerializeField]
    private TextMeshProUGUI txtStatsReliability = default;

    public bool IsSelected { get; set; }

    public ItemInfo ItemData { get; private set; }

    public int DataIndex { get; private set; }

    [SerializeField]
    private TextMeshProUGUI txtAmountTicket = default;

    [Header("List Object")]
    [SerializeField]
    private List<GameObject> icons = new List<GameObject>();

    [SerializeField]
    private List<GameObject> backGrounds = new List<GameObject>();

    [Header("Button")]
    [SerializeField]
    private Button btnChangeItem = default;

    [Header("Image Item")]
    [SerializeField]
    private Image imgItemClothes = default;
    [SerializeField]
    private Image imgItemTicket = default;
    [SerializeField]
    private Common.ListImage imgItems = default;

    private PartChange _inventoryPart;

    private int _index;

    private ItemType _itemType;

    private ItemInfo _data;

    private int _statsLucky;

    private int _statsStrength;

    private int _statsIntelligence;

    private int _statsReliability;
    
    // Start is called before the first frame update
    void Start()
    {
        // Clearing before adding leaves OnClickChangePart as the only click listener registered at
        // runtime.
        btnChangeItem?.onClick.RemoveAllListeners();
        btnChangeItem?.onClick.AddListener(OnClickChangePart);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the item data, which can outlive this row, from calling into a
        // destroyed view.
        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }
    }

    public void SetData(int dataIndex, ItemInfo data, InventoryItemSelectedDelegate selected)
    {
        this.selected = selected;

        // SetData can be called again to show a different item, so the row detaches from the
        // previous item first; otherwise the old item would keep toggling this row's highlight.
        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }

        DataIndex = dataIndex;
        ItemData = data;

        _data = data;

        // _index is the item's own index, used for sprite lookup and LoadPart, and is distinct
        // from DataIndex, the position supplied by the caller.
        _index = data.index;

        int indexItemType = 0;

        // Returning here leaves the name, background, icon and selection unchanged, though
        // DataIndex, ItemData and _data are already updated.
        if (imgItemClothes == null) return;

        if (_data.itemType != ItemType.TICKET)
        {
            // ConvertItemTypeToIndex subtracts 1, so enum value 1 maps to ImgShopItems[0]; the
            // same index later chooses the icon.
            indexItemType = InventoryManager.Instance.ConvertItemTypeToIndex(_data.itemType);

            // Non-ticket sprites are taken directly at the item's own index within its type's
            // sprite array.
            imgItemClothes.sprite = imgItems.ImgShopItems[indexItemType].img[_data.index];

            // Only these four outfit types get stats and a PartChange slot; other non-ticket items
            // show a count instead.
            if (_data.itemType == ItemType.HEAD || _data.itemType == ItemType.UPPER_BODY || _data.itemType == ItemType.LOWER_BODY || _data.itemType == ItemType.FOOT)
            {
                // ConvertTypeToIndexPos subtracts 2, so an enum value of 2 selects PartChanges[0].
                int indexTypeOutfit = InventoryManager.Instance.ConvertTypeToIndexPos(_data.itemType);

                _inventoryPart = UIInventory.Instance.PartChanges[indexTypeOutfit];

                SetStats(_data.customAttribute);

                txtAmountTicket.gameObject.SetActive(false);
            }
            else
            {
                SetAmount(_data.amount);
            }

            SetImgClothes();
        }
        else
        {
            indexItemType = InventoryManager.Instance.ConvertItemTypeToIndex(_data.itemType);

            // Ticket indexes of 101 or more are shifted down by 101 (e.g. 103 gives sprite 3);
            // smaller indexes are used unchanged.
            int indexTicket = InventoryManager.Instance.ConvertTiketToIndex(_data.index);

            imgItemTicket.sprite = imgItems.ImgShopItems[indexItemType].img[indexTicket];

            SetAmount(_data.amount);

            SetImgTicket();
        }

        // The tier and the type index computed above then choose the single background and icon
        // left visible.
        txtName.text = _data.name;

        // chỉnh background
        SetBackground((int)_data.itemTier);

        // chỉnh icon
        SetIcon(indexItemType);

        // Cached for the click handlers, which pass it to UIInventory.HideSelected.
        _itemType = _data.itemType;

        if (data != null)
        {
            // Removing before adding keeps exactly one subscription even when the same item is
            // bound again.
            _data.selectedChanged -= SelectedChanged;
            _data.selectedChanged += SelectedChanged;

            // Applies the current state immediately, since the event only reports later changes.
            SelectedChanged(data.IsSelected);
        }

        // ShowObjSelected also registers the highlight as UIInventory.SelectedObj, which the
        // SelectedChanged toggle above does not.
        if (_data.IsSelected)
        {
            ShowObjSelected();
        }
        else
        {
            HideObjSelected();
        }
    }

    /// <summary>
    /// A missing stat hides its text. Convert.ToInt32 turns a missing (null) value into 0, so the
    /// stored totals still add up. A stat that is present shows its text again.
    /// </summary>
    void SetStats(Dictionary<string, object> customAttribute)
    {
        customAttribute.TryGetValue(InventoryManager.STATS_LUCKY, out object statsLucky);
        customAttribute.TryGetValue(InventoryManager.STATS_STRENGTH, out object statsStrength);
        customAttribute.TryGetValue(InventoryManager.STATS_INTELLIGENCE, out object statsIntelligence);
        customAttribute.TryGetValue(InventoryManager.STATS_RELIABILITY, out object statsReliability);

        // Convert.ToInt32 accepts any boxed numeric type or a numeric string; a non-numeric string
        // throws FormatException.
        _statsLucky = Convert.ToInt32(statsLucky);
        _statsStrength = Convert.ToInt32(statsStrength);
        _statsIntelligence = Convert.ToInt32(statsIntelligence);
        _statsReliability = Convert.ToInt32(statsReliability);

        if (statsLucky != null)
        {
            // The raw attribute's ToString is displayed, not the converted int, so the text
            // mirrors the value as received.
            txtStatsLucky.text = statsLucky.ToString();
            txtStatsLucky.gameObject.SetActive(true);
        }
        else
        {
            txtStatsLucky.gameObject.SetActive(false);
        }

        if (statsStrength != null)
        {
            txtStatsStrength.text = statsStrength.ToString();
            txtStatsStrength.gameObject.SetActive(true);
        }
        else
        {
            txtStatsStrength.gameObject.SetActive(false);
        }

        if (statsIntelligence != null)
        {
            txtStatsIntelligence.text = statsIntelligence.ToString();
            txtStatsIntelligence.gameObject.SetActive(true);
        }
        else
        {
            txtStatsIntelligence.gameObject.SetActive(false);
        }

        if (statsReliability != null)
        {
            txtStatsReliability.text = statsReliability.ToString();
            txtStatsReliability.gameObject.SetActive(true);
        }
        else
        {
            txtStatsReliability.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Exactly one background stays active; tier is a list index, so it must be below
    /// backGrounds.Count or the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    void SetBackground(int tier)
    {
        foreach (GameObject img in backGrounds)
        {
            img.SetActive(false);
        }

        backGrounds[tier].SetActive(true);
    }

    /// <summary>
    /// For lucky, strength and intelligence, sends UIInventory the current total, the size of its
    /// difference from the default total, and whether that difference is not a decrease. For
    /// example, current 12 and default 15 give -3, sent as 3 with false. Reliability is not
    /// compared.
    /// </summary>
    void CompareStats()
    {
        int statsLucky = UIInventory.Instance.TotalStatsLuckyCurrent - UIInventory.Instance.TotalStatsLuckyDefault;

        int statsStrength = UIInventory.Instance.TotalStatsStrengthCurrent - UIInventory.Instance.TotalStatsStrengthDefault;

        int statsIntelligence = UIInventory.Instance.TotalStatsIntelligenceCurrent - UIInventory.Instance.TotalStatsIntelligenceDefault;

        if (statsLucky != 0)
        {
            // Slots 0, 1 and 2 passed to UpdateStatsCompare correspond to lucky, strength and
            // intelligence.
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent, Math.Abs(statsLucky), statsLucky < 0 ? false : true);
        }
        else
        {
            // A zero difference is sent as 0 with true, the same flag as a gain.
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent, 0, true);
        }

        if (statsStrength != 0)
        {
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent, Math.Abs(statsStrength), statsStrength < 0 ? false : true);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent, 0, true);
        }

        if (statsIntelligence != 0)
        {
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent, Math.Abs(statsIntelligence), statsIntelligence < 0 ? false : true);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent, 0, true);
        }
    }

    /// <summary>
    /// Like SetBackground, leaves one icon active, indexed by the 0-based type index from
    /// ConvertItemTypeToIndex.
    /// </summary>
    void SetIcon(int indexItemType)
    {
        foreach (GameObject img in icons)
        {
            img.SetActive(false);
        }
        icons[indexItemType].SetActive(true);
    }

    /// <summary>
    /// A null amount becomes empty text, since Nullable&lt;int&gt;.ToString returns an empty string
    /// when there is no value.
    /// </summary>
    void SetAmount(int? amount)
    {
        txtAmountTicket.gameObject.SetActive(true);
        txtAmountTicket.text = amount.ToString();
    }

    public void ShowObjSelected()
    {
        // Records this row's highlight on UIInventory before showing it.
        UIInventory.Instance.SelectedObj = objSelected.gameObject;
        objSelected.gameObject.SetActive(true);
    }

    public void HideObjSelected()
    {
        objSelected.gameObject.SetActive(false);
    }

    /// <summary>
    /// SetImgTicket and SetImgClothes are exclusive: each shows one image and hides the other.
    /// </summary>
    public void SetImgTicket()
    {
        imgItemTicket.gameObject.SetActive(true);
        imgItemClothes.gameObject.SetActive(false);
    }

    public void SetImgClothes()
    {
        imgItemTicket.gameObject.SetActive(false);
        imgItemClothes.gameObject.SetActive(true);
    }

    void OnClickChangePart()
    {
        // Non-clothes categories take the shorter ChangeTicket path, with no preview, part loading
        // or stat totals.
        if (ItemData.categoryType != CategoryType.Clothes)
        {
            ChangeTicket();
        }
        else
        {
            // Preview and hiding of the other selection happen before this item's selection is
            // toggled.
            UIInventory.Instance.ShowPreviewItem(_data);

            UIInventory.Instance.HideSelected(_data, _itemType);

            // The body position drives part loading, the default-part fallback and the skin
            // bookkeeping below.
            BodyPositionEnum bodyPos = SkinManager.Instance.ConvertItemTypeToBodyPos(_data.itemType);

            // Set ui sẽ sử dụng partchange với cùng 1 index
            _inventoryPart.LoadPart(_index, bodyPos, _data.itemId);

            // After loading, the shared PartChange records which item index it currently displays.
            _inventoryPart.Index = _index;

            // Bỏ sử dụng sẽ bỏ chọn partchange
            if (_data.IsSelected)
            {
                // Deselect branch: clears the current item, reloads the default part for this body
                // position, and reports the skin with true, where the select branch passes false.
                _data.IsSelected = false;

                UIInventory.Instance.ItemInfoCurrent = null;

                UIInventory.Instance.LoadPartDefault(bodyPos);

                UIInventory.Instance.SetSkinInventoryCurrent(bodyPos, _data.itemId, true);

                HideObjSelected();
            }
            else
            {
                // Select branch: SelectOneItem receives this row, then the highlight, info panel
                // and skin record are updated and this item becomes ItemInfoCurrent.
                _data.IsSelected = true;

                UIInventory.Instance.SelectOneItem(this);

                ShowObjSelected();

                // Show thông tin trang bị trong ui
                UIInventory.Instance.InventoryItemInfo.Init(_data);

                UIInventory.Instance.SetSkinInventoryCurrent(bodyPos, _data.itemId, false);

                UIInventory.Instance.ItemInfoCurrent = _data;
            }

            // Totals are reloaded and compared after both branches, so the stat display reflects
            // the outfit after the toggle.
            if (_data.categoryType == CategoryType.Clothes)
            {
                // Load total ui hiện tại
                UIInventory.Instance.LoadTotalStatsCurrent();

                // So sánh các trang bị với skin default
                UIInventory.Instance.ComparetTotalStats();
            }
        }
    }

    /// <summary>
    /// Same select/deselect toggle as the clothes path, but only the selection state, highlight,
    /// info panel and current item change.
    /// </summary>
    private void ChangeTicket()
    {
        UIInventory.Instance.HideSelected(ItemData, _itemType);

        if (_data.IsSelected)
        {
            _data.IsSelected = false;

            UIInventory.Instance.ItemInfoCurrent = null;

            HideObjSelected();
        }
        else
        {
            _data.IsSelected = true;

            UIInventory.Instance.SelectOneItem(this);

            ShowObjSelected();

            // Show thông tin trang bị trong ui
            UIInventory.Instance.InventoryItemInfo.Init(_data);

            UIInventory.Instance.ItemInfoCurrent = _data;
        }
    }

    /// <summary>
    /// Handler for ItemInfo.selectedChanged; it only toggles the highlight and leaves
    /// UIInventory.SelectedObj as it is.
    /// </summary>
    private void SelectedChanged(bool selected)
    {
        this.objSelected.gameObject.SetActive(selected);
    }
}
