/*
 * Runs the clothes shop screen: browsing, trying on, comparing stats and buying items. Start wires
 * the buttons, hides loading and calls LoadData, which resets stats, shows gold and opens the
 * first category type. A category's items are filtered to clothes not yet received and shown in an
 * EnhancedScroller, with numberOfColumnItem items per row. Two skin maps are kept side by side:
 * SkinManager.SkinUsers (equipped) drives the "Default" stats and owner previews, and
 * ShopManager.SkinShopCurrent (being tried on) drives the "Current" stats. A purchase sends
 * _itemInfoBuy through API.BuyItemInShop; HandleBoughtItem then records ownership, updates gold
 * and refreshes the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using Brirovel.Common;
using TMPro;
using Brirovel.Common.Enum;

namespace Shop
{
    public class UIShop : MonoBehaviour, IEnhancedScrollerDelegate
    {
        [SerializeField] private ShopItemCellView cellViewPrefab;
        [SerializeField] private EnhancedScroller scroller;

        [Space(10)]
        [SerializeField] private GameObject objInfoItem;
        [SerializeField] private GameObject objStatus;
        [SerializeField] private GameObject objCategory;
        [SerializeField] private GameObject objItemPanel;
        /// <summary>
        /// Items per scroller row. GetNumberOfCells divides the item count by it, and GetCellView
        /// multiplies a row index by it to get each row's first item.
        /// </summary>
        [SerializeField] private int numberOfColumnItem = 5;

        [SerializeField] private TextMeshProUGUI txtScene;
        [SerializeField] private TMP_Text txtGold;
        [SerializeField] private TextMeshProUGUI txtStatus;
        [SerializeField] private Button btnCancel;
        [SerializeField] private Button btnReset;
        [SerializeField] private Button btnShowInfo;
        [SerializeField] private Button btnHideInfo;

        /// <summary>
        /// Keys 0, 1 and 2 hold the lucky, strength and intelligence totals, in the order
        /// LoadStatsDefault writes them; each key is also the index passed to statsItems.Init.
        /// </summary>
        Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();

        [Header("Script")]
        [SerializeField] private ShopItemInfo tryItemInfo;
        [SerializeField] private ShopItemInfo ownerItemInfo;
        [SerializeField] private ShopStatsItem statsItems;
        [SerializeField] private ShopPopup shopPopup;
        
        [Header("List")]
        [SerializeField] private List<ShopCategories> categories;
        [SerializeField] private List<ShopCategoryType> categoryTypes;
        [SerializeField] private List<ShopPreviewItem> previewItems;
        [SerializeField] private List<PartChange> partChanges;

        [SerializeField] private VerticalLayoutGroup ownerContent;
        [SerializeField] private VerticalLayoutGroup tryContent;

        /// <summary>
        /// Items currently listed in the scroller, rebuilt by LoadItemsToScroller; row cells read
        /// slices of it.
        /// </summary>
        private SmallList<ItemInfo> _data;
        /// <summary>
        /// Equipped item per item type, filled by LoadCurrentSkin. GetOwnerItemInfo indexes it
        /// directly, so asking for a type never loaded throws KeyNotFoundException.
        /// </summary>
        private Dictionary<ItemType, ItemInfo> _ownerItemInfos = new Dictionary<ItemType, ItemInfo>();
        /// <summary>
        /// Item chosen for purchase through SetItemBuy; BuyItem sends it and HandleBoughtItem
        /// consumes it and clears it.
        /// </summary>
        private ItemInfo _itemInfoBuy;

        /// <summary>
        /// Assigned in Awake so other shop scripts can reach this screen without a reference.
        /// </summary>
        public static UIShop Instance;

        public List<PartChange> PartChanges
        {
            get
            {
                return partChanges;
            }
        }

        public ShopItemInfo TryItemInfo
        {
            get
            {
                return tryItemInfo;
            }
        }

        public ShopItemInfo OwnerItemInfo
        {
            get
            {
                return ownerItemInfo;
            }
        }

        private ItemInfo _itemInfoCurrent;
        public ItemInfo ItemInfoCurrent
        {
            get
            {
                return _itemInfoCurrent;
            }
            // Besides storing the item, the setter shows the info button only while an item is
            // selected; assigning null hides it.
            set
            {
                _itemInfoCurrent = value;
                SetActiveBtnPopupInfo(_itemInfoCurrent != null);
            }
        }
        public ItemType CurrentType
        {
            get; set;
        }

        public GameObject SelectedObj
        {
            get; set;
        }

        /// <summary>
        /// The Default totals sum stats over the equipped skin (SkinUsers); the Current totals
        /// below sum over SkinShopCurrent.
        /// </summary>
        public int TotalStatsLuckyDefault
        {
            get; set;
        }

        public int TotalStatsStrengthDefault
        {
            get; set;
        }

        public int TotalStatsIntelligenceDefault
        {
            get; set;
        }

        public int TotalStatsLuckyCurrent
        {
            get; set;
        }

        public int TotalStatsStrengthCurrent
        {
            get; set;
        }

        public int TotalStatsIntelligenceCurrent
        {
            get; set;
        }

        private string SHOP_NAME = "Cửa hàng";
        private int indexItemClick = -1;
        /// <summary>
        /// Copied from numberOfColumnItem each time GetCellView builds a row.
        /// </summary>
        private int CurrentNumberOfColumnItem;

        /// <summary>
        /// Awake runs before any Start, so Instance is set before other scripts' Start methods use
        /// it.
        /// </summary>
        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // The delegate is set before LoadData so the scroller's count and cell callbacks reach
            // this class when data reloads.
            scroller.Delegate = this;
            btnCancel.onClick.AddListener(OnClickCancel);
            btnReset.onClick.AddListener(OnClickReset);
            btnShowInfo.onClick.AddListener(ShowObjInfoItem);
            btnHideInfo.onClick.AddListener(HideObjInfoItem);
            Singleton<LoadingManager>.Instance.Hide();
            LoadData();
        }

        public ItemInfo GetOwnerItemInfo(ItemType itemType)
        {
            return _ownerItemInfos[itemType];
        }

        #region Load Data

        public void LoadData()
        {
            // Going through the property also hides the info button, because no item is selected
            // yet.
            ItemInfoCurrent = null;
            txtScene.text = SHOP_NAME;
            ResetStats();
            HideObjStatus();
            ShowGold();
            LoadTypeCategory();
        }

        public void LoadTypeCategory()
        {
            SetButtonCategoryTypeOff();
            // Every category-type highlight is cleared first, then the first type is selected and
            // its categories are loaded as the default tab.
            categoryTypes[0].ShowSelected();
            categoryTypes[0].LoadCategory();
        }

        private void LoadCurrentSkin()
        {
            List<ItemInfo> shopDatas = ShopManager.Instance.ShopClothesDatas;
            // For each equipped body position, the item is looked up by id, stored as the owner
            // item of its type, shown as an owner preview and applied to the matching character
            // part. Every equipped id must exist in ShopClothesDatas, because a failed Find
            // returns null and the member access then throws.
            foreach (KeyValuePair<BodyPositionEnum, string> skin in SkinManager.Instance.SkinUsers)
            {
                ItemInfo itemInfo = shopDatas.Find(x => x.itemId.Equals(skin.Value));
                // ConvertBodyPosToIndex gives the partChanges slot for this body position.
                int index = ShopManager.Instance.ConvertBodyPosToIndex(skin.Key);

                _ownerItemInfos[itemInfo.itemType] = itemInfo;

                ShowPreviewItem(itemInfo, true);
                partChanges[index].LoadPart(itemInfo.index, skin.Key, skin.Value);
            }
        }

        /// <summary>
        /// Restores a single body position to its equipped item; other positions are untouched.
        /// </summary>
        public void LoadPartDefault(BodyPositionEnum bodyPos)
        {
            List<ItemInfo> shopDatas = ShopManager.Instance.ShopClothesDatas;
            foreach (KeyValuePair<BodyPositionEnum, string> skin in SkinManager.Instance.SkinUsers)
            {
                if (skin.Key == bodyPos)
                {
                    ItemInfo itemInfo = shopDatas.Find(x => x.itemId.Equals(skin.Value));
                    int index = ShopManager.Instance.ConvertBodyPosToIndex(skin.Key);

                    ShowPreviewItem(itemInfo, true);
                    partChanges[index].LoadPart(itemInfo.index, skin.Key, skin.Value);
                }
            }
        }

        public void LoadStatsDefault()
        {
            ResetStats();
            // Also cleared inside ResetStats; the totals start from zero because the loop adds to
            // them.
            _dicStatsDefault.Clear();

            List<ItemInfo> shopDatas = ShopManager.Instance.ShopClothesDatas;
            foreach (KeyValuePair<BodyPositionEnum, string> skin in SkinManager.Instance.SkinUsers)
            {
                ItemInfo itemInfo = shopDatas.Find(x => x.itemId.Equals(skin.Value));
                // A missing stat key leaves the out value null, and Convert.ToInt32(null) is 0, so
                // items without that stat add nothing.
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligence);

                // Example: equipped items with lucky 3 and 5 give TotalStatsLuckyDefault = 8.
                TotalStatsLuckyDefault += Convert.ToInt32(lucky);
                TotalStatsStrengthDefault += Convert.ToInt32(strength);
                TotalStatsIntelligenceDefault += Convert.ToInt32(intelligence);

                // The dictionary is overwritten with running totals each pass, so after the loop
                // it holds the final sums. If nothing is equipped it stays empty, and the Init
                // loop below does nothing.
                _dicStatsDefault[0] = TotalStatsLuckyDefault;
                _dicStatsDefault[1] = TotalStatsStrengthDefault;
                _dicStatsDefault[2] = TotalStatsIntelligenceDefault;
            }
            // Before any try-on, the Current totals equal the Default totals.
            TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
            TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
            TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;

            // Sends each of the three default totals to its stat row, using the dictionary key as
            // the row index.
            for (int i = 0; i < _dicStatsDefault.Count; i++)
            {
                int statsDefault = _dicStatsDefault[i];
                statsItems.Init(i, statsDefault);
            }
        }

        /// <summary>
        /// Recomputes the Current totals from the tried-on skin map only; no stat row is updated
        /// here.
        /// </summary>
        public void LoadTotalStatsCurrent()
        {
            TotalStatsLuckyCurrent = 0;
            TotalStatsStrengthCurrent = 0;
            TotalStatsIntelligenceCurrent = 0;

            List<ItemInfo> shopDatas = ShopManager.Instance.ShopClothesDatas;
            foreach (KeyValuePair<BodyPositionEnum, string> skin in ShopManager.Instance.SkinShopCurrent)
            {
                ItemInfo itemInfo = shopDatas.Find(x => x.itemId.Equals(skin.Value));
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
                itemInfo.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligence);

                TotalStatsLuckyCurrent += Convert.ToInt32(lucky);
                TotalStatsStrengthCurrent += Convert.ToInt32(strength);
                TotalStatsIntelligenceCurrent += Convert.ToInt32(intelligence);
            }
        }

        public Dictionary<string, object> GetStatsDefault(BodyPositionEnum bodyPos)
        {
            // If the position is not equipped, skinId stays null and the Find below matches
            // nothing.
            SkinManager.Instance.SkinUsers.TryGetValue(bodyPos, out string skinId);
            return ShopManager.Instance.ShopClothesDatas.Find(x => x.itemId.Equals(skinId)).customAttribute;
        }

        /// <summary>
        /// Forwards to the stat row at index; the compare value and direction default to 0 and
        /// "up".
        /// </summary>
        public void UpdateStatsCompare(int index, int stats, int statsCompare = 0, bool isUp = true)
        {
            statsItems.Init(index, stats, statsCompare, isUp);
        }

        /// <summary>
        /// All previews are cleared, then the equipped skin is shown again, both skin maps go
        /// through SetDicSkin, and default stats are recomputed. OnClickReset does the same steps
        /// but calls SetDicSkin before LoadCurrentSkin.
        /// </summary>
        public void ResetData()
        {
            foreach (ShopPreviewItem preview in previewItems)
            {
                preview.HideItem();
            }

            LoadCurrentSkin();
            SkinManager.Instance.SetDicSkin(SkinManager.Instance.SkinUsers, ShopManager.Instance.SkinShopCurrent);
            LoadStatsDefault();
        }

        /// <summary>
        /// Zeros every Default and Current total and clears the default stats dictionary.
        /// </summary>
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

        #endregion

        #region POPUP INFO ITEM

        public void SetButtonCategoryTypeOff()
        {
            foreach (ShopCategoryType category in categoryTypes)
            {
                category.HideSelected();
            }
        }

        /// <summary>
        /// Tells every category type to turn off its category buttons; categoryTypes selection
        /// highlights are handled by SetButtonCategoryTypeOff.
        /// </summary>
        public void SetButtonCategoryOff()
        {
            foreach (ShopCategoryType category in categoryTypes)
            {
                category.SetOffButtonCateogry();
            }
        }

        #endregion

        public void HideSelected(ItemInfo shopItemInfo, ItemType index)
        {
            // ItemType.NONE uses its own numeric value as the categories index; every other type
            // goes through ConvertItemTypeToIndex.
            int findIndex = index == ItemType.NONE ? (int)index : ShopManager.Instance.ConvertItemTypeToIndex(index);
            categories[findIndex].HideObjSelected(shopItemInfo);
        }

        #region OnClick and Show UI Obj

        private void ShowObjInfoItem()
        {
            objInfoItem.SetActive(true);
            StartCoroutine(IEUpdateInfoCanvas());
        }

        /// <summary>
        /// Both layout groups are disabled and re-enabled at the end of the frame, after the panel
        /// is active, so they lay out their content again.
        /// </summary>
        IEnumerator IEUpdateInfoCanvas()
        {
            ownerContent.enabled = false;
            tryContent.enabled = false;
            yield return new WaitForEndOfFrame();
            ownerContent.enabled = true;
            tryContent.enabled = true;
        }

        private void HideObjInfoItem()
        {
            objInfoItem.SetActive(false);
        }

        public void ShowPreviewItem(ItemInfo itemData, bool isOwner = false)
        {
            // ConvertTypeToIndexPos maps the item type to its preview slot; isOwner is passed
            // through to the preview.
            int index = ShopManager.Instance.ConvertTypeToIndexPos(itemData.itemType);
            previewItems[index].ShowItem(itemData, isOwner);
        }

        public void ShowPopup(string text, int gold, bool isBuy)
        {
            shopPopup.Init(text, gold, isBuy);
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

        public void SetActiveBtnPopupInfo(bool active)
        {
            btnShowInfo.gameObject.SetActive(active);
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

        #endregion

        private void ShowGold()
        {
            // Zero gold is shown as formatted. Any other amount has commas swapped for dots, so a
            // formatted "1,200" is displayed as "1.200".
            if (Config.Instance.Gold == 0)
            {
                txtGold.text = Utils.ConvertMoneyToString(Config.Instance.Gold, 0);
                return;
            }
            txtGold.text = Utils.ConvertMoneyToString(Config.Instance.Gold, 0).Replace(",", ".");
        }

        public void SetItemBuy(ItemInfo item)
        {
            _itemInfoBuy = item;
        }

        #region BUY_ITEM

        public void BuyItem()
        {
            // Buys exactly one unit by the item's id. With nothing set, it only shows the
            // BUY_ERROR popup with 0 gold.
            if (_itemInfoBuy != null)
            {
                API.BuyItemInShop(new ShopBuyItem
                {
                    marketPlaceItemId = _itemInfoBuy.id,
                    amount = 1
                });
            }
            else
            {
                shopPopup.Init(ShopManager.BUY_ERROR, 0, false);
            }
        }

        /// <summary>
        /// Needs _itemInfoBuy still set from SetItemBuy. The gold argument replaces
        /// Config.Instance.Gold outright rather than being subtracted from it.
        /// </summary>
        public void HandleBoughtItem(long gold)
        {
            InventoryManager.Instance.InventoryItemDatas.Add(_itemInfoBuy);
            shopPopup.Init(ShopManager.BUY_SUCCESS, _itemInfoBuy.gold.Value, false);
            // Marking the item received removes it from the scroller list the next time items are
            // loaded.
            SetItemReceived(_itemInfoBuy.itemType, _itemInfoBuy.id);
            int index = ShopManager.Instance.IndexCategory;

            Config.Instance.Gold = gold;
            ShowGold();

            // The scroller is reloaded, then the current category re-shows its items with
            // IsResetScroll turned off first.
            scroller.ReloadData();
            categories[index].IsResetScroll = false;
            categories[index].ShowItem();
            HideObjInfoItem();
            // Cleared so that a repeat BuyItem without a new SetItemBuy shows the error popup.
            _itemInfoBuy = null;
        }

        private void SetItemReceived(ItemType itemType, string id)
        {
            // Only the four body item types update a per-type list. Any other type, such as NONE,
            // leaves both that list and ShopClothesDatas unmarked.
            switch (itemType)
            {
                case ItemType.HEAD:
                    UpdateValueReceived(ShopManager.Instance.ShopHeadDatas, id);
                    break;
                case ItemType.UPPER_BODY:
                    UpdateValueReceived(ShopManager.Instance.ShopUpperBodyDatas, id);
                    break;
                case ItemType.LOWER_BODY:
                    UpdateValueReceived(ShopManager.Instance.ShopLowerBodyDatas, id);
                    break;
                case ItemType.FOOT:
                    UpdateValueReceived(ShopManager.Instance.ShopFootDatas, id);
                    break;
            }
        }

        private void UpdateValueReceived(List<ItemInfo> shopDatas, string id)
        {
            // Marks every entry with this id in the per-type list, then the entry in the combined
            // ShopClothesDatas. Both views must agree because LoadItemsToScroller filters on
            // received.
            foreach (ItemInfo shopItem in shopDatas)
            {
                if (shopItem.id.Equals(id))
                {
                    shopItem.received = true;
                }
            }

            ItemInfo value = ShopManager.Instance.ShopClothesDatas.Find(x => x.id.Equals(id));
            value.received = true;
        }
        #endregion

        public void SetSkinShopCurrent(BodyPositionEnum bodyPos, string itemID, bool isDefault = false)
        {
            // With isDefault set, itemID is ignored and the position is reset to its equipped item
            // id; if that position is not equipped, SkinShopCurrent keeps its old value.
            if (isDefault)
            {
                foreach (KeyValuePair<BodyPositionEnum, string> skin in SkinManager.Instance.SkinUsers)
                {
                    if (skin.Key == bodyPos)
                    {
                        ShopManager.Instance.SkinShopCurrent[bodyPos] = skin.Value;
                    }
                }
            }
            else
            {
                ShopManager.Instance.SkinShopCurrent[bodyPos] = itemID;
            }
        }

        #region ONCLICK
        /// <summary>
        /// Clears the selection, resets the character parts through categories[0], reloads the
        /// active category type without resetting scroll, hides previews, syncs the skin maps and
        /// reloads the equipped skin and its default stats.
        /// </summary>
        void OnClickReset()
        {
            ItemInfoCurrent = null;
            int index = ShopManager.Instance.IndexCategory;
            int indexCategoryType = ShopManager.Instance.IndexTypeCategoryCurrent;
            categories[0].ResetPartCharacter();
            categories[index].IsResetScroll = false;
            categoryTypes[indexCategoryType].LoadCategory();
            foreach (ShopPreviewItem preview in previewItems)
            {
                preview.HideItem();
            }
            
            SkinManager.Instance.SetDicSkin(SkinManager.Instance.SkinUsers, ShopManager.Instance.SkinShopCurrent);
            LoadCurrentSkin();
            LoadStatsDefault();
        }

        /// <summary>
        /// Removes the "Shop" scene, changes key input handling through Config and shows the global
        /// UI again.
        /// </summary>
        void OnClickCancel()
        {
            SceneBase.Instance.RemoveScene("Shop");
            Config.Instance.SetNotUseKeyCode();
            UIGlobal.Instance.ShowUIAll();
        }

        #endregion

        #region FUNC SCROLLER

        private void CellViewSelected(ShopItemRowView cellView)
        {
            if (cellView == null)
                return;

            // The clicked cell's DataIndex is compared with every item index; all items are
            // deselected except one equal index, or all of them when none matches.
            var updatedIndex = cellView.DataIndex * 1;
            for (int i = 0; i < _data.Count; ++i)
                _data[i].IsSelected = (updatedIndex == i);
        }

        public void SelectOneItem(ShopItemRowView cellView)
        {
            // Same selection rule as CellViewSelected, and it also records the clicked index.
            indexItemClick = cellView.DataIndex;
            for (int i = 0; i < _data.Count; i++)
            {
                if (cellView.DataIndex == i) _data[i].IsSelected = true;
                else _data[i].IsSelected = false;
            }
        }

        public void LoadItemsToScroller(List<ItemInfo> infos)
        {
            if (_data != null)
            {
                // Handlers on the old items are detached before the list is replaced, so those
                // items stop calling back into cells built for the previous list.
                for (int i = 0; i < _data.Count; i++)
                {
                    _data[i].selectedChanged = null;
                }
            }

            _data = new SmallList<ItemInfo>();
            for (int i = 0; i < infos.Count; i++)
            {
                // Selection is reset on every incoming item, including ones filtered out. Only
                // clothes not yet received are listed: for example, 7 infos with 2 received give 5
                // items.
                infos[i].IsSelected = false;
                if (!infos[i].received && infos[i].categoryType == CategoryType.Clothes)
                    _data.Add(infos[i]);
            }
            scroller.ReloadData();
            // Reset to 0 after a reload, even when the new list is empty.
            indexItemClick = 0;

            CheckBuyAll();
        }

        public void CheckBuyAll()
        {
            // An empty list hides the item panel and shows the BUY_ALL status instead.
            if (_data.Count <= 0)
            {
                HideObjItemPanel();
                ShowObjStatus();
                SetStatus(ShopManager.BUY_ALL);
            }
            else
            {
                ShowObjItemPanel();
                HideObjStatus();
            }
        }

        #endregion

        #region EnhancedScroller Handlers

        /// <summary>
        /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
        /// This function is normally only called when the topmost scroller is reloaded.
        /// </summary>
        /// <param name="scroller">The scroller that is requesting this information</param>
        /// <returns>The number of cells</returns>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Rows, not items: 12 items in 5 columns give CeilToInt(2.4) = 3 rows, so the last row
            // is partial.
            return Mathf.CeilToInt((float)_data.Count / (float)numberOfColumnItem);
        }

        /// <summary>
        /// This returns the height of the cell view at dataIndex index.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell size</param>
        /// <param name="dataIndex">The index of the cell that the scroller is requesting</param>
        /// <returns>The width of the cell</returns>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every row has the same fixed size of 185, whatever dataIndex is.
            return 185;
        }

        /// <summary>
        /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
        /// Some examples of this would be headers, footers, and other grouping cells.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell</param>
        /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
        /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
        /// <returns>The cell for the scroller to use</returns>
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            ShopItemCellView cellView = scroller.GetCellView(cellViewPrefab) as ShopItemCellView;
            // dataIndex is a row index: row 2 with 5 columns starts at item 10 and is named "Cell
            // 10 to 14". The name always shows the full span, even for a partial last row.
            int startIndex = dataIndex * numberOfColumnItem;

            cellView.name = "Cell " + (startIndex).ToString() + " to " + (startIndex + numberOfColumnItem - 1).ToString();
            CurrentNumberOfColumnItem = numberOfColumnItem;

            // The row gets the whole list by ref, its start offset, its column count and
            // CellViewSelected as its selection callback.
            cellView.SetData(ref _data, startIndex, CurrentNumberOfColumnItem, CellViewSelected);
            return cellView;
        }

        #endregion
    }
}
