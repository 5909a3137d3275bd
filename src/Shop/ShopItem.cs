/*
 * Shows one item tile and lets the player try the item on. Init fills the sprite, name, price,
 * tier background, badges, type icon and stat labels from an ItemInfo, and keeps the PartChange
 * used for previewing. A pointer press runs OnClickChangePart, which previews the part on the
 * character and toggles the tile's selection. Selecting records the item as UIShop's current item
 * and shows its info panel; deselecting clears it and restores the default part. Either way,
 * UIShop then recomputes total stats and the tile pushes the differences from the defaults to the
 * comparison display.
 */
using System.Collections.Generic;
using Common;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#nullable enable

namespace Shop
{
    public class ShopItem : MonoBehaviour
    {
        [SerializeField] private GameObject objSelected;
        [SerializeField] private GameObject objHot;
        [SerializeField] private GameObject objNew;

        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private TextMeshProUGUI txtGold;
        [SerializeField] private TextMeshProUGUI txtSilver;
        [SerializeField] private TextMeshProUGUI txtStatsLucky;
        [SerializeField] private TextMeshProUGUI txtStatsStrength;
        [SerializeField] private TextMeshProUGUI txtStatsIntelligence;
        [SerializeField] private TextMeshProUGUI txtStatsReliability;

        [Header("List Object")] [SerializeField] private List<GameObject> icons = new List<GameObject>();
        [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();

        [Header("Button")] [SerializeField] private Button btnChangeItem;

        [Header("Image Item")] [SerializeField]
        private Image imgItem;

    [SerializeField] private ListImage imgItems;

    private PartChange _shopPart;
    
    private int _index;
    
    public bool IsSelected { get; set; }

    public ItemInfo ItemData { get; private set; }
    
    private ItemType _itemType;
    
    private int _statsLucky;
    private int _statsStrength;
    private int _statsIntelligence;
    private int _statsReliability;

    private void Start()
    {
    }

    /// <summary>
    /// Init shopItem
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="shopPartChange"></param>
    /// <param name="itemType"></param>
    public void Init(ItemInfo itemData, PartChange shopPartChange, ItemType itemType)
    {
        // One index picks both the sprite row in ImgShopItems and the type icon. itemData.index
        // then picks the sprite within that row, so both must be in range for their lists.
        var index = ShopManager.Instance.ConvertItemTypeToIndex(itemData.itemType);
        imgItem.sprite = imgItems.ImgShopItems[index].img[itemData.index];
        txtName.text = itemData.name;
        // Init hides the silver label; only gold is shown.
        HideSilver();
        SetGold(itemData.gold);
        SetBackground((int) itemData.itemTier);
        // SetNew must run before SetHot. A hot item hides the New badge, so when both flags are
        // set only Hot shows.
        SetNew(itemData.isNew);
        SetHot(itemData.isHot);
        SetIcon(index);
        SetStats(itemData.customAttribute);
        ItemData = itemData;
        _shopPart = shopPartChange;
        _index = itemData.index;
        _itemType = itemType;
    }

    private void SetStats(Dictionary<string, object> customAttribute)
    {
        // TryGetValue leaves the out value null for a missing key, and Convert.ToInt32(null)
        // returns 0. A missing stat is therefore stored as 0 while its label is hidden below.
        customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
        customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
        customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligence);
        customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out var reliability);

        _statsLucky = System.Convert.ToInt32(lucky);
        _statsStrength = System.Convert.ToInt32(strength);
        _statsIntelligence = System.Convert.ToInt32(intelligence);
        _statsReliability = System.Convert.ToInt32(reliability);

        if (lucky != null)
        {
            txtStatsLucky.text = lucky.ToString();
            txtStatsLucky.gameObject.SetActive(true);
        }
        else
        {
            txtStatsLucky.gameObject.SetActive(false);
        }

        if (strength != null)
        {
            txtStatsStrength.text = strength.ToString();
            txtStatsStrength.gameObject.SetActive(true);
        }
        else
        {
            txtStatsStrength.gameObject.SetActive(false);
        }

        if (intelligence != null)
        {
            txtStatsIntelligence.text = intelligence.ToString();
            txtStatsIntelligence.gameObject.SetActive(true);
        }
        else
        {
            txtStatsIntelligence.gameObject.SetActive(false);
        }

        if (reliability != null)
        {
            txtStatsReliability.text = reliability.ToString();
            txtStatsReliability.gameObject.SetActive(true);
        }
        else
        {
            txtStatsReliability.gameObject.SetActive(false);
        }
    }

    private void SetBackground(int tier)
    {
        foreach (var background in backGrounds)
        {
            background.SetActive(false);
        }

        // The tier's integer value is the list index, e.g. tier 2 shows backGrounds[2] after all
        // others are hidden. It must be less than the list's count.
        backGrounds[tier].SetActive(true);
    }

    

    private void CompareStats()
    {
        // Each difference is the current total minus the default total. For example, luck 12
        // against 10 sends slot 0 the values 12, 2 and true, while 7 against 10 sends 7, 3 and
        // false. Slots 0, 1 and 2 are luck, strength and intelligence.
        var calLucky = UIShop.Instance.TotalStatsLuckyCurrent - UIShop.Instance.TotalStatsLuckyDefault;

        var calStrength = UIShop.Instance.TotalStatsStrengthCurrent - UIShop.Instance.TotalStatsStrengthDefault;

        var calIntelligence = UIShop.Instance.TotalStatsIntelligenceCurrent - UIShop.Instance.TotalStatsIntelligenceDefault;

        if (calLucky != 0)
        {
            var isPositive = calLucky < 0 ? !true : true;
            UIShop.Instance.UpdateStatsCompare(0, UIShop.Instance.TotalStatsLuckyCurrent, System.Math.Abs(calLucky), isPositive);
        }
        else
        {
            // A zero difference sends 0 and true, the same values the positive path would produce.
            UIShop.Instance.UpdateStatsCompare(0, UIShop.Instance.TotalStatsLuckyCurrent, 0, true);
        }

        if (calStrength != 0)
        {
            var isPositive = calStrength < 0 ? !true : true;
            UIShop.Instance.UpdateStatsCompare(1, UIShop.Instance.TotalStatsStrengthCurrent, System.Math.Abs(calStrength), isPositive);
        }
        else
        {
            UIShop.Instance.UpdateStatsCompare(1, UIShop.Instance.TotalStatsStrengthCurrent, 0, true);
        }

        if (calIntelligence != 0)
        {
            var isPositive = calIntelligence < 0 ? !true : true;
            UIShop.Instance.UpdateStatsCompare(2, UIShop.Instance.TotalStatsIntelligenceCurrent, System.Math.Abs(calIntelligence), isPositive);
        }
        else
        {
            UIShop.Instance.UpdateStatsCompare(2, UIShop.Instance.TotalStatsIntelligenceCurrent, 0, true);
        }
    }

    private void HideSilver()
    {
        txtSilver.gameObject.SetActive(false);
    }

    private void SetSilver(float silver)
    {
        txtSilver.text =
            $"{silver:#,#}".Replace(",", ".");
    }

    private void SetGold(long? gold)
    {
        // The custom format "#,#" prints nothing for zero, so zero is written with ToString. Other
        // values are grouped and the commas replaced by dots, e.g. 1234567 becomes 1.234.567 under
        // a culture that groups with commas. A null gold gives empty text.
        if (gold == 0)
        {
            txtGold.text = gold.ToString();
        }
        else
        {
            txtGold.text =
                $"{gold:#,#}".Replace(",", ".");
        }
    }

    private void SetNew(bool isNew)
    {
        if (isNew)
        {
            objNew.gameObject.SetActive(true);
        }
        else
        {
            objNew.gameObject.SetActive(false);
        }
    }

    private void SetHot(bool isHot)
    {
        if (isHot)
        {
            objNew.gameObject.SetActive(false);
            objHot.gameObject.SetActive(true);
        }
        else
        {
            objHot.gameObject.SetActive(false);
        }
    }

    private void SetIcon(int indexItemType)
    {
        foreach (var icon in icons)
        {
            icon.SetActive(false);
        }

        icons[indexItemType].SetActive(true);
    }

    public void ShowObjSelected()
    {
        // UIShop keeps a reference to the most recently highlighted object.
        UIShop.Instance.SelectedObj = objSelected;
        objSelected.SetActive(true);
    }

    public void HideObjSelected()
    {
        objSelected.SetActive(false);
    }

    private void ShowInfoItem()
    {
        UIShop.Instance.TryItemInfo.Init(ItemData);
    }

    private void OnClickChangePart()
    {
        UIShop.Instance.ShowPreviewItem(ItemData, false);
        // Order: preview first, then HideSelected for this item and type, then highlight this
        // tile. The toggle below decides whether the highlight stays.
        UIShop.Instance.HideSelected(ItemData, _itemType);
        ShowObjSelected();
        var bodyPos = SkinManager.Instance.ConvertItemTypeToBodyPos(ItemData.itemType);
        _shopPart.LoadPart(_index, bodyPos, ItemData.itemId);
        _shopPart.Index = _index;
        // IsSelected belongs to this tile. A second press on it deselects, clears UIShop's current
        // item, reloads the default part and hides the highlight shown above.
        if (IsSelected)
        {
            IsSelected = false;
            UIShop.Instance.ItemInfoCurrent = null;
            UIShop.Instance.LoadPartDefault(bodyPos);
            UIShop.Instance.SetSkinShopCurrent(bodyPos, ItemData.itemId, true);
            HideObjSelected();
        }
        else
        {
            IsSelected = true;
            ShowObjSelected();
            ShowInfoItem();
            UIShop.Instance.ItemInfoCurrent = ItemData;
            UIShop.Instance.SetSkinShopCurrent(bodyPos, ItemData.itemId, false);
        }

        // Totals are refreshed before CompareStats, which reads UIShop's current and default
        // totals.
        UIShop.Instance.LoadTotalStatsCurrent();
        CompareStats();
    }

    /// <summary>
    /// The press entry point; it only forwards to OnClickChangePart.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickChangePart();
    }
    }
}
