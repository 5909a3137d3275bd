/*
 * Drives the inventory screen. It waits until the inventory manager has item data, loads a
 * category, and fills a scroller of item rows plus a grid of spawned cells under content, padding
 * short lists with blanks. The worn outfit comes from the skin manager's SkinUsers map and is
 * shown through preview slots and part changers. Lucky, strength and intelligence totals are
 * summed from item attributes for the worn outfit and for SkinInventoryCurrent, then compared per
 * stat. Awake publishes a static Instance, and Start wires the buttons and the scroller delegate
 * before LoadData runs.
 */
using DG.Tweening;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Facebook.Unity;
using Brirovel.Common.Enum;
using SslSocket.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as its own scroller delegate, so the scroller asks it for the row count, the row height and
/// the row views.
/// </summary>
public class UIInventory : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] InventoryItemCellView cellViewPrefab;
    /// <summary>
    /// Minimum number of grid slots shown. With fewer items, the grid is padded with blanks and the
    /// scroller still reports enough rows for this many items.
    /// </summary>
    [SerializeField] int numberItemInView = 20;
    /// <summary>
    /// Items per scroller row. GetNumberOfCells divides by it, and GetCellView uses it to find each
    /// row's first item index.
    /// </summary>
    [SerializeField] int numberOfColumnItem = 5;
    [SerializeField] EnhancedScroller scroller;

    [SerializeField] GameObject objInfoItem;
    [SerializeField] GameObject objStatus;
    [SerializeField] GameObject objCategory;
    [SerializeField] GameObject objItemPanel;

    [SerializeField] TextMeshProUGUI txtScene;
    [SerializeField] TextMeshProUGUI txtGold;
    [SerializeField] TextMeshProUGUI txtStatus;

    [SerializeField] Button btnCancel;
    [SerializeField] Button btnReset;
    [SerializeField] Button btnShowInfo;
    [SerializeField] Button btnHideInfo;

    [SerializeField] VerticalLayoutGroup itemInfoContent;

    [Header("Script")]
    [SerializeField] InventoryItemInfo inventoryItemInfo;
    [SerializeField] InventoryStatsItem statsItems;
    [SerializeField] InventoryPopup inventoryPopup;

    [Header("List")]
    [SerializeField] List<InventoryCategories> categories;
    [SerializeField] List<InventoryCategoryType> categoryTypes;
    [SerializeField] List<InventoryPreviewItem> previewItems;
    [SerializeField] List<PartChange> partChanges;
    [SerializeField] InventoryItem inventoryItem;
    [SerializeField] Transform content;
    [SerializeField] GameObject inventoryItemBlank;

    [Header("Effect")]
    [SerializeField] ParticleSystem effectBonusExp;
    [SerializeField] ParticleSystem effectBonusGold;
    [SerializeField] Text txtBonus;
    [SerializeField] Animator effectTextBonus;

    /// <summary>
    /// Default stat totals keyed 0 for lucky, 1 for strength and 2 for intelligence, the same
    /// indices passed to statsItems.Init.
    /// </summary>
    Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();
    /// <summary>
    /// Last item equipped for each item type. ShowPreviewItem marks a previewed item as owned when
    /// its id matches this entry.
    /// </summary>
    Dictionary<ItemType, ItemInfo> _ownerItemInfos = new Dictionary<ItemType, ItemInfo>();
    /// <summary>
    /// Title text written into txtScene by LoadData.
    /// </summary>
    string INVENTORY_NAME = "Túi đồ";
    /// <summary>
    /// Set in Awake. The spawning methods also read ItemInfoCurrent through it.
    /// </summary>
    public static UIInventory Instance;
    public List<PartChange> PartChanges => partChanges;

    /// <summary>
    /// Items currently fed to the scroller. LoadItemsToScroller replaces it as a whole, and it is
    /// passed by reference to each row view.
    /// </summary>
    SmallList<ItemInfo> _data;

    /// <summary>
    /// Index of the last clicked item. SelectOneItem sets it, and it goes back to 0 whenever a new
    /// list is loaded.
    /// </summary>
    int indexItemClick = -1;
    int CurrentNumberOfColumnItem;

    bool _isExpandDetail = false;
    ItemInfo _itemInfoCurrent;

    /// <summary>
    /// Setting this shows the info button when an item is chosen and hides it when the value is
    /// cleared to null.
    /// </summary>
    public ItemInfo ItemInfoCurrent
    {
        get => _itemInfoCurrent;
        set
        {
            _itemInfoCurrent = value;
            SetActiveBtnPopupInfo(_itemInfoCurrent != null);
        }
    }


    public InventoryItemInfo InventoryItemInfo => inventoryItemInfo;

    public GameObject SelectedObj { get; set; }
    public int TotalStatsLuckyDefault { get; set; }
    public int TotalStatsStrengthDefault { get; set; }
    public int TotalStatsIntelligenceDefault { get; set; }
    public int TotalStatsLuckyCurrent { get; set; }
    public int TotalStatsStrengthCurrent { get; set; }
    public int TotalStatsIntelligenceCurrent { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Must be set before any ReloadData, because the scroller pulls its counts and views from
        // this object.
        scroller.Delegate = this;

        btnCancel.onClick.AddListener(OnClickCancel);
        btnReset.onClick.AddListener(OnClickReset);
        btnHideInfo.onClick.AddListener(HideObjInfoItem);
        btnShowInfo.onClick.AddListener(ShowObjInfoItem);
        Singleton<LoadingManager>.Instance.Hide();
        LoadData();
    }

    public void LoadData()
    {
        // Clears the selection and all stat totals, hides the info and status panels, and
        // refreshes the gold text. It then waits for inventory data before loading a category.
        ItemInfoCurrent = null;
        txtScene.text = INVENTORY_NAME;
        ResetStats();
        HideObjInfoItem();
        HideObjStatus();
        ShowGold();
        StartCoroutine(IE_SetUpData());
    }

    IEnumerator IE_SetUpData()
    {
        // Polls once per frame. While the inventory manager holds no item data, no category is
        // loaded, so this keeps waiting for as long as the data stays empty.
        while (Singleton<InventoryManager>.Instance.InventoryItemDatas.Count == 0)
        {
            yield return null;
        }

        LoadTypeCategory();
    }

    public void LoadTypeCategory()
    {
        // Loads the category at index 2 of categoryTypes as the initial one.
        categoryTypes[2].LoadCategory();
    }

    public void LoadTypeCategory(int index)
    {
        // Loads the category at the given index and refreshes the gold text. The index must be
        // within categoryTypes.
        categoryTypes[index].LoadCategory();
        ShowGold();
    }

    public void EquipItem(ItemInfo item)
    {
        // Records the item as worn for its type before previewing it, so ShowPreviewItem treats it
        // as owned.
        _ownerItemInfos[item.itemType] = item;
        ShowPreviewItem(item);
    }

    void LoadCurrentSkin()
    {
        // For each body position and item id in SkinUsers, this looks up the clothes item by id
        // and equips it. It then loads the item into the part changer whose index comes from the
        // body position.
        List<ItemInfo> data = Singleton<InventoryManager>.Instance.InventoryClothesDatas;
        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo item = data.Find(x => x.itemId.Equals(skin.Value));
            int index = Singleton<InventoryManager>.Instance.ConvertBodyPosToIndex(skin.Key);

            EquipItem(item);
            partChanges[index].LoadPart(item.index, skin.Key, skin.Value);
        }
    }

    public void LoadPartDefault(BodyPositionEnum bodyPos)
    {
        // Does the same lookup as LoadCurrentSkin, but only for bodyPos. It previews without
        // recording the item in _ownerItemInfos, so the preview shows as not owned unless that
        // item was already equipped.
        List<ItemInfo> data = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            if (skin.Key == bodyPos)
            {
                ItemInfo item = data.Find(x => x.itemId.Equals(skin.Value));
                int index = Singleton<InventoryManager>.Instance.ConvertBodyPosToIndex(skin.Key);
                ShowPreviewItem(item);
                partChanges[index].LoadPart(item.index, skin.Key, skin.Value);
            }
        }
    }

    public void LoadStatsDefault()
    {
        // Starts from zero and sums the three attributes of every item in SkinUsers. It copies
        // those sums into the current totals and pushes each default stat to statsItems with no
        // comparison.
        ResetStats();
        _dicStatsDefault.Clear();

        List<ItemInfo> data = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo item = data.Find(x => x.itemId.Equals(skin.Value));

            // A missing attribute leaves the out value null, and Convert.ToInt32(null) gives 0, so
            // absent stats add nothing. For example, two items with lucky 3 and 5 and no strength
            // give lucky 8 and strength 0.
            item.customAttribute.TryGetValue("ItemLuckyPoint", out object ItemLuckyPoint);
            item.customAttribute.TryGetValue("ItemStrengthPoint", out object ItemStrengthPoint);
            item.customAttribute.TryGetValue("ItemIntelligencePoint", out object ItemIntelligencePoint);

            TotalStatsLuckyDefault += Convert.ToInt32(ItemLuckyPoint);
            TotalStatsStrengthDefault += Convert.ToInt32(ItemStrengthPoint);
            TotalStatsIntelligenceDefault += Convert.ToInt32(ItemIntelligencePoint);

            // These entries are rewritten on each pass, so after the loop they hold the full sums.
            // With an empty SkinUsers, the dictionary stays empty and no stats are pushed.
            _dicStatsDefault[0] = TotalStatsLuckyDefault;
            _dicStatsDefault[1] = TotalStatsStrengthDefault;
            _dicStatsDefault[2] = TotalStatsIntelligenceDefault;
        }
        TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
        TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
        TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;
        // Relies on the keys being exactly 0, 1 and 2. Index i serves both as the key and as the
        // stats row passed to Init.
        for (int i = 0; i < _dicStatsDefault.Count; i++)
        {
            int stats = _dicStatsDefault[i];
            statsItems.Init(i, stats, 0);
        }
    }

    public void LoadTotalStatsDefault()
    {
        // Recomputes only the default totals from SkinUsers, leaving the current totals and the
        // stats panel untouched.
        TotalStatsLuckyDefault = 0;
        TotalStatsStrengthDefault = 0;
        TotalStatsIntelligenceDefault = 0;

        List<ItemInfo> data = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo item = data.Find(x => x.itemId.Equals(skin.Value));

            item.customAttribute.TryGetValue("ItemLuckyPoint", out object ItemLuckyPoint);
            item.customAttribute.TryGetValue("ItemStrengthPoint", out object ItemStrengthPoint);
            item.customAttribute.TryGetValue("ItemIntelligencePoint", out object ItemIntelligencePoint);

            TotalStatsLuckyDefault += Convert.ToInt32(ItemLuckyPoint);
            TotalStatsStrengthDefault += Convert.ToInt32(ItemStrengthPoint);
            TotalStatsIntelligenceDefault += Convert.ToInt32(ItemIntelligencePoint);
        }
    }

    public void LoadTotalStatsCurrent()
    {
        // Sums from SkinInventoryCurrent instead of SkinUsers. ComparetTotalStats compares these
        // totals against the defaults.
        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;

        List<ItemInfo> data = Singleton<InventoryManager>.Instance.InventoryClothesDatas;
        foreach (var skin in Singleton<InventoryManager>.Instance.SkinInventoryCurrent)
        {
            ItemInfo item = data.Find(x => x.itemId.Equals(skin.Value));

            item.customAttribute.TryGetValue("ItemLuckyPoint", out object ItemLuckyPoint);
            item.customAttribute.TryGetValue("ItemStrengthPoint", out object ItemStrengthPoint);
            item.customAttribute.TryGetValue("ItemIntelligencePoint", out object ItemIntelligencePoint);

            TotalStatsLuckyCurrent += Convert.ToInt32(ItemLuckyPoint);
            TotalStatsStrengthCurrent += Convert.ToInt32(ItemStrengthPoint);
            TotalStatsIntelligenceCurrent += Convert.ToInt32(ItemIntelligencePoint);
        }
    }

    public Dictionary<string, object> GetStatsDefault(BodyPositionEnum bodyPos)
    {
        // Finds the item id worn at bodyPos and returns that clothes item's custom attribute
        // dictionary, the same dictionary that holds the stat points.
        Singleton<SkinManager>.Instance.SkinUsers.TryGetValue(bodyPos, out string skinId);
        return Singleton<InventoryManager>.Instance.InventoryClothesDatas.Find(x => x.itemId.Equals(skinId)).customAttribute;
    }

    public void ComparetTotalStats()
    {
        // Each difference is current minus default. For example, current lucky 12 and default 9
        // give 3, so row 0 shows 12 with 3 up. Current 5 and default 9 give -4, so it shows 5 with
        // 4 down.
        int diffLuckyValue = TotalStatsLuckyCurrent - TotalStatsLuckyDefault;
        int diffStrengthValue = TotalStatsStrengthCurrent - TotalStatsStrengthDefault;
        int diffIntelligenceValue = TotalStatsIntelligenceCurrent - TotalStatsIntelligenceDefault;

        if (diffLuckyValue != 0)
        {
            bool isUp = diffLuckyValue < 0 ? false : true;
            UpdateStatsCompare(0, TotalStatsLuckyCurrent, Math.Abs(diffLuckyValue), isUp);
        }
        else
        {
            // When the values are equal, the parameter defaults apply: a comparison of 0 marked as
            // up.
            UpdateStatsCompare(0, TotalStatsLuckyCurrent);
        }

        if (diffStrengthValue != 0)
        {
            bool isUp = diffStrengthValue < 0 ? false : true;
            UpdateStatsCompare(1, TotalStatsStrengthCurrent, Math.Abs(diffStrengthValue), isUp);
        }
        else
        {
            UpdateStatsCompare(1, TotalStatsStrengthCurrent);
        }

        if (diffIntelligenceValue != 0)
        {
            bool isUp = diffIntelligenceValue < 0 ? false : true;
            UpdateStatsCompare(2, TotalStatsIntelligenceCurrent, Math.Abs(diffIntelligenceValue), isUp);
        }
        else
        {
            UpdateStatsCompare(2, TotalStatsIntelligenceCurrent);
        }
    }

    public void UpdateStatsCompare(int index, int stats, int statsCompare = 0, bool isUp = true)
    {
        // Index 0 is lucky, 1 is strength and 2 is intelligence, matching _dicStatsDefault.
        statsItems.Init(index, stats, statsCompare, isUp);
    }

    public void ResetData()
    {
        // Hides every preview slot and calls SetDicSkin twice with SkinUsers first, once with
        // SkinInventoryCurrent and once with SkinDefault. It then re-equips the worn outfit and
        // recomputes the default stats.
        foreach (var item in previewItems)
        {
            item.HideItem();
        }
        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinInventoryCurrent);
        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinDefault);
        LoadCurrentSkin();
        LoadStatsDefault();
    }

    void ResetStats()
    {
        // Zeroes both sets of totals and clears the default stats map. LoadData and
        // LoadStatsDefault call this before summing.
        TotalStatsLuckyDefault = 0;
        TotalStatsIntelligenceDefault = 0;
        TotalStatsStrengthDefault = 0;
        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;
        _dicStatsDefault.Clear();
    }

    public void SetActiveBtnPopupInfo(bool active)
    {
        btnShowInfo.gameObject.SetActive(active);
    }

    public void ShowItems()
    {
        // Clears the selection and turns every category button off, then shows the clothes
        // sub-category bar only for Clothes. It loads the current category's list into the
        // scroller, and only the Clothes branch also spawns grid cells under content.
        ItemInfoCurrent = null;
        SetButtonCategoryOff();

        if (Singleton<InventoryManager>.Instance.CurrentCategoryType == CategoryType.Clothes)
        {
            ShowObjCategory();
        }
        else
        {
            HideObjCategory();
            ItemInfoCurrent = null;
        }
        switch (Singleton<InventoryManager>.Instance.CurrentCategoryType)
        {
            case CategoryType.Clothes:
                switch (Singleton<InventoryManager>.Instance.CurrentItemType)
                {
                    // The ticket item type under Clothes loads nothing.
                    case ItemType.TICKET:
                        break;
                    case ItemType.NONE:
                        categories[0].SetOn();
                        LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryClothesDatas);

                        // With fewer clothes than numberItemInView, the blank-padded grid is
                        // spawned and the method returns. With that many or more, only the
                        // scroller is loaded.
                        if (Singleton<InventoryManager>.Instance.InventoryClothesDatas.Count < numberItemInView)
                        {
                            SpawnItemWithBlank(Singleton<InventoryManager>.Instance.InventoryClothesDatas);
                            return;
                        }
                        break;
                    case ItemType.HEAD:
                        categories[1].SetOn();
                        LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryHeadDatas);
                        // Each body part sub-category turns its button on, feeds the scroller, and
                        // then spawns grid cells for that list.
                        SpawnItem(ItemType.HEAD, Singleton<InventoryManager>.Instance.InventoryHeadDatas);
                        break;
                    case ItemType.UPPER_BODY:
                        categories[2].SetOn();
                        LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryUpperBodyDatas);
                        SpawnItem(ItemType.UPPER_BODY, Singleton<InventoryManager>.Instance.InventoryUpperBodyDatas);
                        break;
                    case ItemType.LOWER_BODY:
                        categories[3].SetOn();
                        LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryLowerBodyDatas);
                        SpawnItem(ItemType.LOWER_BODY, Singleton<InventoryManager>.Instance.InventoryLowerBodyDatas);
                        break;
                    case ItemType.FOOT:
                        categories[4].SetOn();
                        LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryFootDatas);
                        SpawnItem(ItemType.FOOT, Singleton<InventoryManager>.Instance.InventoryFootDatas);
                        break;
                    default:
                        break;
                }
                break;
            case CategoryType.Food:
                LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryFoodDatas);
                break;
            case CategoryType.Material:
                LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryMaterialDatas);
                break;
            // Ticket and any unmatched category both show the ticket list.
            case CategoryType.Ticket:
            default:
                LoadItemsToScroller(Singleton<InventoryManager>.Instance.InventoryTicketDatas);
                break;
        }
    }

    void SpawnItem(ItemType itemType, List<ItemInfo> inventoryDatas)
    {
        // Lists shorter than numberItemInView go to the padded overload. Longer lists spawn one
        // cell per item with no blanks, each tied to the part changer for itemType.
        if (inventoryDatas.Count < numberItemInView)
        {
            SpawnItemWithBlank(itemType, inventoryDatas);
            return;
        }

        int index = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemType);
        foreach (var itemInfo in inventoryDatas)
        {
            InventoryItem item = Instantiate(inventoryItem, content);
            item.Init(itemInfo, partChanges[index], itemType);

            // Marks the cell as selected when its item id matches ItemInfoCurrent.
            if (Instance.ItemInfoCurrent != null)
            {
                if (Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                {
                    item.ShowObjSelected();
                }
            };
        }
    }

    void SpawnItemWithBlank(List<ItemInfo> itemInfos)
    {
        // Always spawns exactly numberItemInView cells. For example, with 7 items and 20 slots, it
        // spawns 7 item cells and then 13 blanks.
        for (int i = 0; i < numberItemInView; i++)
        {
            if (i >= itemInfos.Count)
            {
                Instantiate(inventoryItemBlank, content);
                continue;
            }

            ItemInfo itemInfo = itemInfos[i];
            // The part changer index is taken from the item's own type value minus 2. Only clothes
            // items use it; other items are set up through InitTicket.
            int index = (int)itemInfo.itemType - 2;

            InventoryItem item = Instantiate(inventoryItem, content);

            if (itemInfo.categoryType == CategoryType.Clothes)
            {
                item.Init(itemInfo, partChanges[index], ItemType.NONE);
            }
            else
            {
                item.InitTicket(itemInfo, ItemType.NONE);
            }

            if (Instance.ItemInfoCurrent != null)
            {
                if (Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                {
                    item.ShowObjSelected();
                }
            };
        }
    }

    void SpawnItemWithBlank(ItemType itemType, List<ItemInfo> inventoryDatas)
    {
        for (int i = 0; i < numberItemInView; i++)
        {
            if (i >= inventoryDatas.Count)
            {
                Instantiate(inventoryItemBlank, content);
                continue;
            }

            ItemInfo itemInfo = inventoryDatas[i];
            // Unlike the list-only overload, every cell here uses the passed itemType for both its
            // part changer index and its Init type.
            int index = (int)itemType - 2;

            InventoryItem item = Instantiate(inventoryItem, content);
            item.Init(itemInfo, partChanges[index], itemType);

            if (Instance.ItemInfoCurrent != null)
            {
                if (Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                {
                    item.ShowObjSelected();
                }
            };
        }
    }

    public void HideSelected(ItemInfo inventoryItemInfo, ItemType index)
    {

    }

    #region Show/Hide UI
    void ShowObjInfoItem()
    {
        // Activates the info panel, then rebuilds its layout on the next frame.
        objInfoItem.SetActive(true);
        StartCoroutine(IEUpdateInfoCanvas());
    }

    public void ShowEffect(RewardTypeEnum type, long bonus)
    {
        // Gold rewards tint the bonus text one colour and play the gold particles, while every
        // other type uses a second colour and the exp particles. The text is a plus sign followed
        // by the bonus, for example +150.
        if (type == RewardTypeEnum.GOLD)
        {
            txtBonus.color = new Color(255 / 255f, 220 / 255f, 10 / 255f);
            effectBonusGold.Play();
        }
        else
        {
            txtBonus.color = new Color(147 / 255f, 206 / 255f, 26 / 255f);
            effectBonusExp.Play();
        }

        txtBonus.text = string.Format("+{0}", bonus);
        txtBonus.gameObject.SetActive(true);
        effectTextBonus.enabled = true;

        // Also clears the reward manager's CanShowLevelUp flag.
        Singleton<PopupRewardManager>.Instance.CanShowLevelUp = false;
    }

    IEnumerator IEUpdateInfoCanvas()
    {
        // Switching the layout group off and back on after one frame makes it lay out the newly
        // activated content again.
        itemInfoContent.enabled = false;
        yield return new WaitForEndOfFrame();

        itemInfoContent.enabled = true;
    }

    public void HideObjInfoItem()
    {
        objInfoItem.SetActive(false);
    }

    public void ShowPreviewItem(ItemInfo itemData)
    {
        // The item counts as owned when its id matches the entry EquipItem stored for its type.
        // Non-clothes items return before any preview; clothes go to the preview slot chosen by
        // ConvertTypeToIndexPos.
        bool isOwnered = false;
        _ownerItemInfos.TryGetValue(itemData.itemType, out ItemInfo itemInfo);
        if (itemInfo != null && itemInfo.itemId.Equals(itemData.itemId))
        {
            isOwnered = true;
        }

        if (itemData.categoryType != CategoryType.Clothes)
        {
            return;
        }
        int index = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemData.itemType);
        previewItems[index].ShowItem(itemData, isOwnered);

    }

    public void ShowObjItemPanel()
    {
        objItemPanel.SetActive(true);
    }
    public void HideObjItemPanel()
    {
        objItemPanel.SetActive(false);
    }
    public void ShowObjCategory()
    {
        objCategory.SetActive(true);
    }
    public void HideObjCategory()
    {
        objCategory.SetActive(false);
    }
    public void SetStatus(string text)
    {
        txtStatus.text = text;
    }
    public void ShowObjStatus()
    {
        objStatus.SetActive(true);
    }
    public void HideObjStatus()
    {
        objStatus.SetActive(false);
    }

    public void ShowGold()
    {
        // For nonzero amounts, every comma in the formatted string is replaced with a dot. Zero is
        // shown exactly as formatted.
        if (Singleton<Config>.Instance.Gold == 0)
            txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold);
        else
            txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold).Replace(",", ".");
    }
    #endregion

    public void SetPartDefault(BodyPositionEnum bodyPos, string itemId)
    {
        // Writes itemId directly into SkinInventoryCurrent for bodyPos.
        Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = itemId;
    }

    public void SetSkinInventoryCurrent(BodyPositionEnum bodyPos, string itemID, bool isDefault = false)
    {
        // When isDefault is true, the itemID argument is ignored and the worn id for bodyPos is
        // copied from SkinUsers instead. If SkinUsers has no entry for bodyPos, nothing changes.
        if (isDefault)
        {
            foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
            {
                if (skin.Key == bodyPos)
                {
                    Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = skin.Value;
                }
            }
        }
        else
        {
            Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = itemID;
        }
    }

    #region Button Listener
    void OnClickReset()
    {
        // Clears the selection, resets the character parts through the first category and reloads
        // the category matching the current type. It then hides the previews, re-applies the worn
        // outfit and default stats, and closes the info panel.
        ItemInfoCurrent = null;
        CategoryType type = Singleton<InventoryManager>.Instance.CurrentCategoryType;

        categories[0].ResetPartCharacter();
        // Uses the CategoryType value as an index, so categoryTypes must be ordered like that
        // enum.
        categoryTypes[(int)type].LoadCategory();

        foreach (var item in previewItems)
        {
            item.HideItem();
        }

        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinInventoryCurrent);
        LoadCurrentSkin();
        LoadStatsDefault();
        HideObjInfoItem();
    }

    void OnClickCancel()
    {
        // Removes the inventory scene, calls SetNotUseKeyCode on the config, and shows the global
        // UI again.
        Singleton<SceneBase>.Instance.RemoveScene("Inventory");
        Singleton<Config>.Instance.SetNotUseKeyCode();
        UIGlobal.Instance.ShowUIAll();
    }
    #endregion

    #region Button Control
    public void SetButtonCategoryTypeOff()
    {
        // Clears the highlight on every top-level category type button.
        foreach (InventoryCategoryType btn in categoryTypes)
        {
            btn.HideSelected();
        }
    }

    public void SetButtonCategoryOff()
    {
        foreach (InventoryCategories btn in categories)
        {
            btn.SetOff();
        }
    }
    #endregion

    #region Scroller
    private void CellViewSelected(InventoryItemRowView cellView)
    {
        // Marks only the item at the cell view's DataIndex as selected and clears all the others.
        // Each row view receives this method as its selection callback.
        if (cellView == null) return;
        var dataIndex = cellView.DataIndex;
        for (int i = 0; i < _data.Count; i++)
        {
            _data[i].IsSelected = (dataIndex == i);
        }
    }

    public void SelectOneItem(InventoryItemRowView cellView)
    {
        // Makes the same selection as CellViewSelected but also records the index in
        // indexItemClick. A DataIndex outside _data leaves every item unselected.
        indexItemClick = cellView.DataIndex;
        for (int i = 0; i < _data.Count; i++)
        {
            if (cellView.DataIndex == i)
                _data[i].IsSelected = true;
            else
                _data[i].IsSelected = false;
        }
    }

    public void ReloadDataScroller()
    {
        scroller.ReloadData();
    }

    public void LoadItemsToScroller(List<ItemInfo> infos)
    {
        // Old items lose their selectedChanged callback, so they stop notifying after the list is
        // replaced.
        if (_data != null)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                _data[i].selectedChanged = null;
            }
        }

        _data = new SmallList<ItemInfo>();

        for (int i = 0; i < infos.Count; i++)
        {
            // Clears the selection flag on each incoming item itself before adding it.
            infos[i].IsSelected = false;
            _data.Add(infos[i]);
        }

        // Reloading makes the scroller call GetNumberOfCells and GetCellView again for the new
        // list.
        this.scroller.ReloadData();
        indexItemClick = 0;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Counts rows, not items. With numberItemInView 20 and 5 columns, 7 items still give
        // ceil(20/5) = 4 rows, while 23 items give ceil(23/5) = 5 rows.
        if (_data.Count < numberItemInView)
        {
            return Mathf.CeilToInt((float)numberItemInView / (float)numberOfColumnItem);
        }
        return Mathf.CeilToInt((float)_data.Count / (float)numberOfColumnItem);
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row is a fixed 185 units tall.
        return 185f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        InventoryItemCellView cellView = scroller.GetCellView(cellViewPrefab) as InventoryItemCellView;
        // dataIndex is a row index, and its first item is dataIndex times the column count. Row 2
        // with 5 columns covers items 10 to 14, which also becomes the cell view's name.
        var elementIndex = dataIndex * numberOfColumnItem;
        cellView.name = "Cell " + (elementIndex).ToString() + " to " + (elementIndex + numberOfColumnItem - 1).ToString();
        CurrentNumberOfColumnItem = numberOfColumnItem;
        // Passes _data by reference, together with the row's first index, the column count and
        // CellViewSelected as the selection callback.
        cellView.SetData(ref _data, elementIndex, CurrentNumberOfColumnItem, CellViewSelected);
        return cellView;
    }
    #endregion
}
