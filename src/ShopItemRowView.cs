/*
 * Shows one shop item in a grid slot and lets the player try it on. The slot holds the picture,
 * name, gold price, tier background, new and hot badges, type icon and up to four stats. SetData
 * binds the view to an item and subscribes to its selection event, so the marker follows the item.
 * Clicking the change button loads the item's mesh onto the matching body part and toggles the
 * item's selection. It then updates the shop's current item and skin and pushes the stat
 * differences from the defaults to the shop.
 */
using System.Collections.Generic;
using EnhancedScrollerDemos.GridSelection;
using Brirovel.Common.Enum;
using Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemRowView : MonoBehaviour
{
    [SerializeField] private Image objSelected;
    [SerializeField] private GameObject objHot;
    [SerializeField] private GameObject objNew;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtSilver;
    [SerializeField] private TextMeshProUGUI txtStatsLucky;
    [SerializeField] private TextMeshProUGUI txtStatsStrength;
    [SerializeField] private TextMeshProUGUI txtStatsIntelligence;
    [SerializeField] private TextMeshProUGUI txtStatsReliability;
    [Header("List Object")]
    [SerializeField] private List<GameObject> icons = new List<GameObject>();
    [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();

    [Header("Button")]
    [SerializeField] private Button btnChangeItem;
    [Header("Image Item")]
    [SerializeField] private Image imgItem;
    /// <summary>
    /// Sprites indexed first by item-type index, then by the item's own index.
    /// </summary>
    [SerializeField] private Common.ListImage imgItems;
    private ItemInfo _data;
    public int DataIndex { get; private set; }
    public ShopItemSelectedDelegate selected { get; set; }
    public ItemInfo Data
    {
        get
        {
            return _data;
        }
    }
    int _statsLucky;
    int _statsStrength;
    int _statsIntelligence;
    int _statsReliability;
    /// <summary>
    /// Set in SetData and used when the change button is clicked.
    /// </summary>
    PartChange _shopPart;
    int _index;

    /// <summary>
    /// The shop's current type at bind time, passed to HideSelected on click.
    /// </summary>
    ItemType _itemType;

    /// <summary>
    /// Runtime listeners are cleared first so the click handler is registered only once.
    /// </summary>
    void Start()
    {
        btnChangeItem.onClick.RemoveAllListeners();
        btnChangeItem.onClick.AddListener(OnClickChangePart);
    }
    /// <summary>
    /// Unsubscribes so the item's event no longer calls into a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }
    }

    /// <summary>
    /// Scroller views are reused, so the handler is first removed from the item bound before.
    /// Otherwise that item would keep driving this view's marker.
    /// </summary>
    public void SetData(int dataIndex, ItemInfo data, ShopItemSelectedDelegate selected)
    {
        this.selected = selected;

        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }

        DataIndex = dataIndex;
        _data = data;
        // The type index picks both the sprite set and the icon, and the tier indexes the
        // backgrounds, so all must be in range.
        int indexType = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(_data.itemType);
        imgItem.sprite = imgItems.ImgShopItems[indexType].img[_data.index];
        txtName.text = _data.name;
        HideSilver();
        SetGold(_data.gold);
        SetBackground((int)_data.itemTier);
        SetNew(_data.isNew);
        SetHot(_data.isHot);
        SetIcon(indexType);
        SetStats(_data.customAttribute);

        // A separate position index picks which shop PartChange receives this item's mesh.
        int index =  Singleton<ShopManager>.Instance.ConvertTypeToIndexPos(_data.itemType);
        _shopPart = UIShop.Instance.PartChanges[index];
        _index = _data.index;

        _itemType = UIShop.Instance.CurrentType;

        if (data != null)
        {
            // Removing before adding avoids a double subscription when the same item is bound
            // again.
            _data.selectedChanged -= SelectedChanged;
            _data.selectedChanged += SelectedChanged;
            // sync the views up to the data model since it may have been selected/unselected by the user
            SelectedChanged(data.IsSelected);
        }

        // ShowObjSelected also records this marker as the shop's selected object.
        if(_data.IsSelected)
        {
            ShowObjSelected();
        }
        else
        {
            HideObjSelected();
        }
    }
    /// <summary>
    /// A missing stat comes back as null. Convert.ToInt32 turns it into 0 and its label is hidden.
    /// A stat that is present shows its ToString text.
    /// </summary>
    void SetStats(Dictionary<string, object> customAttribute)
    {
        customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out object statsLucky);
        customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out object statsStrength);
        customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object statsIntelligence);
        customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out object statsReliability);
        _statsLucky = System.Convert.ToInt32(statsLucky);
        _statsStrength = System.Convert.ToInt32(statsStrength);
        _statsIntelligence = System.Convert.ToInt32(statsIntelligence);
        _statsReliability = System.Convert.ToInt32(statsReliability);
        if (statsLucky != null)
        { txtStatsLucky.gameObject.SetActive(true); txtStatsLucky.text = statsLucky.ToString(); }
        else
        { txtStatsLucky.gameObject.SetActive(false); }

        if (statsStrength != null)
        { txtStatsStrength.gameObject.SetActive(true); txtStatsStrength.text = statsStrength.ToString(); }
        else
        { txtStatsStrength.gameObject.SetActive(false); }
        if (statsIntelligence != null)
        { txtStatsIntelligence.gameObject.SetActive(true); txtStatsIntelligence.text = statsIntelligence.ToString(); }
        else
        { txtStatsIntelligence.gameObject.SetActive(false); }

        if (statsReliability != null)
        { txtStatsReliability.gameObject.SetActive(true); txtStatsReliability.text = statsReliability.ToString(); }
        else
        { txtStatsReliability.gameObject.SetActive(false); }
    }

    #region SetItem

    /// <summary>
    /// Shows only the background at index tier and turns the marker on. SetData then corrects the
    /// marker from the item's state.
    /// </summary>
    void SetBackground(int tier)
    {
        foreach (GameObject item in backGrounds)
        {
            item.SetActive(false);
        }
        backGrounds[tier].SetActive(true);
        objSelected.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rows 0, 1 and 2 (lucky, strength, intelligence) get the current total and the absolute
    /// difference from the default. The flag is true when current is at or above default. For
    /// example, current 12 and default 15 give difference 3 and flag false.
    /// </summary>
    void CompareStats()
    {
        int statsLucky = UIShop.Instance.TotalStatsLuckyCurrent - UIShop.Instance.TotalStatsLuckyDefault;
        int statsStrength = UIShop.Instance.TotalStatsStrengthCurrent - UIShop.Instance.TotalStatsStrengthDefault;
        int statsIntelligence = UIShop.Instance.TotalStatsIntelligenceCurrent - UIShop.Instance.TotalStatsIntelligenceDefault; ;
        if(statsLucky != 0)
        {
            int index;
            if(statsLucky < 0)
                index = 0;
            else
                index = 1;
            bool isAsc = index != 0 ? true : false;
            UIShop.Instance.UpdateStatsCompare(0, UIShop.Instance.TotalStatsLuckyCurrent, System.Math.Abs(statsLucky), isAsc);
        }
        else
        {
            UIShop.Instance.UpdateStatsCompare(0, UIShop.Instance.TotalStatsLuckyCurrent, 0, true);
        }
        if(statsStrength != 0)
        {
            int index;
            if(statsStrength < 0)
                index = 0;
            else
                index = 1;
            bool isAsc = index != 0 ? true : false;
            UIShop.Instance.UpdateStatsCompare(1, UIShop.Instance.TotalStatsStrengthCurrent, System.Math.Abs(statsStrength), isAsc);
        }
        else
        {
            UIShop.Instance.UpdateStatsCompare(1, UIShop.Instance.TotalStatsStrengthCurrent, 0, true);
        }

        if(statsIntelligence != 0)
        {
            int index;
            if(statsIntelligence < 0)
                index = 0;
            else
                index = 1;
            bool isAsc = index != 0 ? true : false;
            UIShop.Instance.UpdateStatsCompare(2, UIShop.Instance.TotalStatsIntelligenceCurrent, System.Math.Abs(statsIntelligence), isAsc);
        }
        else
        {
            UIShop.Instance.UpdateStatsCompare(2, UIShop.Instance.TotalStatsIntelligenceCurrent, 0, true);
        }
    }

    void HideSilver()
    {
        txtSilver.gameObject.SetActive(false);
    }
    /// <summary>
    /// Groups digits and swaps commas for dots, so 1234567 becomes 1.234.567 under a culture that
    /// groups with commas.
    /// </summary>
    void SetSilver(float silver)
    {
        txtSilver.text = string.Format("{0:#,#}",silver).Replace(",",".");
    }
    /// <summary>
    /// Zero is written directly because the #,# pattern prints nothing for 0. Other values use dot
    /// grouping, so 25000 shows as 25.000.
    /// </summary>
    void SetGold(long? gold)
    {
        if(gold == 0)
        {
            txtGold.text = gold.ToString();
        }
        else
        {
            txtGold.text = string.Format("{0:#,#}",gold).Replace(",",".");
        }
    }
    void SetNew(bool isNew)
    {
        if(isNew)
            objNew.gameObject.SetActive(true);
        else
            objNew.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs after SetNew, so a hot item hides the new badge and shows only the hot one.
    /// </summary>
    void SetHot(bool isHot)
    {
        if(isHot)
        {
            objNew.gameObject.SetActive(false); 
            objHot.gameObject.SetActive(true); 
        }
        else
        {
            objHot.gameObject.SetActive(false); 
        }
    }
    void SetIcon(int indexItemType)
    {
        foreach (var item in icons)
        {
            item.SetActive(false);
        }
        icons[indexItemType].SetActive(true);
    }
    #endregion

    /// <summary>
    /// The recorded marker is what ShopCategoryType hides when a category loads.
    /// </summary>
    public void ShowObjSelected()
    {
        UIShop.Instance.SelectedObj = objSelected.gameObject;
        objSelected.gameObject.SetActive(true);
    }

    public void HideObjSelected()
    {
        objSelected.gameObject.SetActive(false);
    }

    /// <summary>
    /// The part is loaded and Index is set whether the item is being selected or deselected.
    /// Deselecting clears the current item and reloads the default part for that body position.
    /// Selecting makes this the only selected row and fills the try-on and owner info. Stats are
    /// then recomputed and compared.
    /// </summary>
    void OnClickChangePart()
    {
        UIShop.Instance.ShowPreviewItem(_data, false);
        UIShop.Instance.HideSelected(_data, _itemType);
        ShowObjSelected();
        Brirovel.Common.Enum.BodyPositionEnum bodyPositionCurrent =  Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(_data.itemType);

        _shopPart.LoadPart(_index, bodyPositionCurrent, _data.itemId);
        _shopPart.Index = _index;

        if(_data.IsSelected)
        {
            _data.IsSelected = false;
            UIShop.Instance.ItemInfoCurrent = null;
            UIShop.Instance.LoadPartDefault(bodyPositionCurrent);
            UIShop.Instance.SetSkinShopCurrent(bodyPositionCurrent, _data.itemId, true);
            HideObjSelected();
        }
        else
        {
            _data.IsSelected = true;
            UIShop.Instance.SelectOneItem(this);
            ShowObjSelected();
            UIShop.Instance.TryItemInfo.Init(_data);
            UIShop.Instance.ItemInfoCurrent = _data;
            UIShop.Instance.SetSkinShopCurrent(bodyPositionCurrent, _data.itemId, false);
            UIShop.Instance.OwnerItemInfo.InitOwnerData(_data.itemType);
        }
        UIShop.Instance.LoadTotalStatsCurrent();
        CompareStats();

    }
    /// <summary>
    /// Handler for the item's selection event, which updates only the marker.
    /// </summary>
    private void SelectedChanged(bool selected)
    {
        objSelected.gameObject.SetActive(selected);
    }

    /// <summary>
    /// Calls the delegate given in SetData, if one was given.
    /// </summary>
    public void OnSelected()
    {
        if (selected != null)
        {
            selected(this);
        }
    }
}
