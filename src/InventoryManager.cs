/*
 * Keeps the player's inventory as a master list plus per-category and per-slot lists derived from
 * it. HandleGetInventoryList deserializes a server response into the master list. FilterData then
 * splits it into the derived lists and sorts them, and ConvertItemsData indexes clothes by itemId.
 * HandleUseInventoryItem applies an item use by subtracting the used amount, adding rewards and
 * dropping zero-amount entries, then clears and rebuilds the derived lists. Because FilterData
 * only appends, the derived lists must be empty before it runs. Small helpers convert enum values
 * into the array indexes the row view uses.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brirovel.Common.Enum;
using System.Linq;
using System;
using Brirovel;
using SslSocket.Enum;
using SslSocket.ResponseDTO;
using EduGame.APIDataType;

public class InventoryManager : Singleton<InventoryManager>
{
    /// <summary>
    /// Full ticket catalogue from HandleGetAllTickets, searched by GetInfoTicket, separate from the
    /// owned tickets in InventoryTicketDatas.
    /// </summary>
    public List<ItemInfo> AllTickets { get; set; } = new List<ItemInfo>();

    /// <summary>
    /// Master list; every category and slot list below is derived from it by FilterData.
    /// </summary>
    public List<ItemInfo> InventoryItemDatas { get; set; } =new List<ItemInfo>();
    public List<ItemInfo> InventoryCharacterDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryBalloonDatas { get; set; } = new List<ItemInfo>();

    public List<ItemInfo> InventoryClothesDatas { get; set; } = new List<ItemInfo>();

    public List<ItemInfo> InventoryHeadDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryUpperBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryLowerBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryFootDatas { get; set; } = new List<ItemInfo>();

    public List<ItemInfo> InventoryFoodDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryMaterialDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryTicketDatas { get; set; } = new List<ItemInfo>();

    public List<ItemInfo> InventoryBlankDatas { get; set; } = new List<ItemInfo>();

    /// <summary>
    /// Filled only from clothes, keyed by itemId; a repeated itemId keeps the last item because the
    /// indexer overwrites.
    /// </summary>
    public Dictionary<string, ItemInfo> DicItemDatas { get; set; } =new Dictionary<string, ItemInfo>();

    public CategoryType CurrentCategoryType { get; set; } = CategoryType.Clothes;

    public ItemType CurrentItemType { get; set; }

    #region SkinPart

    public Dictionary<BodyPositionEnum, string> SkinInventoryCurrent { get; set; } = new Dictionary<BodyPositionEnum, string>();

    public Dictionary<BodyPositionEnum, string> SkinDefault { get; set; } = new Dictionary<BodyPositionEnum, string>();

    #endregion

    #region BodyPosition

    private delegate void Handle(UnityWebRequest webdata);

    #endregion

    #region Item

    /// <summary>
    /// Keys looked up in ItemInfo.customAttribute by the row view's SetStats.
    /// </summary>
    public const string STATS_LUCKY = "ItemLuckyPoint";
    public const string STATS_INTELLIGENCE = "ItemIntelligencePoint";
    public const string STATS_STRENGTH = "ItemStrengthPoint";
    public const string STATS_RELIABILITY = "ItemReliabilityPoint";

    /// <summary>
    /// User-facing message texts for buying and amount display.
    /// </summary>
    public const string CONFIRM_BUY = "Bạn có muốn mua vật phẩm này không?";
    public const string CAN_NOT_BUY = "Bạn không đủ vàng để mua";
    public const string BUY_SUCCESS = "Bạn đã mua thành công!";
    public const string BUY_ERROR = "Mua thất bại. Vui lòng kiểm tra lại!";
    public const string NOT_BUY = "Vật phẩm tạm thời chưa mở bán bạn quay lại sau nhé!";
    public const string BUY_ALL = "Bạn đã mua hết vật phẩm trong cửa hàng";

    public const string AMOUNT = "Số lượng: ";

    /// <summary>
    /// Channels are divided by 255 because Color takes floats from 0 to 1.
    /// </summary>
    public static Color COLOR_UP = new Color(80f / 255, 213f / 255, 0f, 255f / 255);
    public static Color COLOR_DOWN = new Color(254f / 255, 119f / 255, 127f / 255, 255f / 255);

    /// <summary>
    /// Appends each item to its category list, and clothes also to a slot list. Items of unlisted
    /// categories are skipped, and clothes of type TICKET go only to InventoryClothesDatas. It
    /// never clears anything.
    /// </summary>
    private void FilterData()
    {
        foreach (ItemInfo itemInfo in InventoryItemDatas)
        {
            switch (itemInfo.categoryType)
            {
                case CategoryType.Character:
                    InventoryCharacterDatas.Add(itemInfo);
                    break;
                case CategoryType.Balloon:
                    InventoryBalloonDatas.Add(itemInfo);
                    break;
                case CategoryType.Clothes:
                    InventoryClothesDatas.Add(itemInfo);
                    switch (itemInfo.itemType)
                    {
                        case ItemType.TICKET:
                            break;
                        case ItemType.HEAD:
                            InventoryHeadDatas.Add(itemInfo);
                            break;
                        case ItemType.UPPER_BODY:
                            InventoryUpperBodyDatas.Add(itemInfo);
                            break;
                        case ItemType.LOWER_BODY:
                            InventoryLowerBodyDatas.Add(itemInfo);
                            break;
                        case ItemType.FOOT:
                            InventoryFootDatas.Add(itemInfo);
                            break;
                    }
                    break;
                case CategoryType.Food:
                    InventoryFoodDatas.Add(itemInfo);
                    break;
                case CategoryType.Material:
                    InventoryMaterialDatas.Add(itemInfo);
                    break;
                case CategoryType.Ticket:
                    InventoryTicketDatas.Add(itemInfo);
                    break;
            }
        }

        // Sorting replaces each list with a new sorted copy.
        SortIndex();
    }

    /// <summary>
    /// Takes the first four entries of each outfit slot list, which after SortIndex are the
    /// highest-tier, then highest-gold, items. It returns the 16 ordered by item type, and OrderBy
    /// is stable, so order within a type is kept. Each slot list needs at least four items or the
    /// indexer throws.
    /// </summary>
    public List<ItemInfo> GetDefaultItemDatas()
    {
        List<ItemInfo> itemInfos = new List<ItemInfo>();

        for (int i = 0; i < 4; i++)
        {
            itemInfos.Add(InventoryHeadDatas[i]);
            itemInfos.Add(InventoryUpperBodyDatas[i]);
            itemInfos.Add(InventoryLowerBodyDatas[i]);
            itemInfos.Add(InventoryFootDatas[i]);
        }

        return itemInfos.OrderBy(x => x.itemType).ToList();
    }

    private void SortIndex()
    {
        // Tier descending, then gold descending: tier 2 gold 50 precedes tier 2 gold 30, which
        // precedes tier 1 gold 900. Tickets are instead sorted ascending by index.
        InventoryClothesDatas = InventoryClothesDatas
           .OrderByDescending(x => x.itemTier)
           .ThenByDescending(x => x.gold)
            .ToList();

        InventoryHeadDatas = InventoryHeadDatas
                .OrderByDescending(x => x.itemTier)
                .ThenByDescending(x => x.gold)
                .ToList();

        InventoryUpperBodyDatas = InventoryUpperBodyDatas
                .OrderByDescending(x => x.itemTier)
                .ThenByDescending(x => x.gold)
                .ToList();

        InventoryLowerBodyDatas = InventoryLowerBodyDatas
                .OrderByDescending(x => x.itemTier)
                .ThenByDescending(x => x.gold)
                .ToList();

        InventoryFootDatas = InventoryFootDatas
               .OrderByDescending(x => x.itemTier)
               .ThenByDescending(x => x.gold)
               .ToList();

        InventoryTicketDatas = InventoryTicketDatas
               .OrderBy(x => x.index)
               .ToList();
    }

    /// <summary>
    /// Passing false keeps the master list so FilterData can rebuild from it; DicItemDatas,
    /// AllTickets and InventoryBlankDatas are not cleared either way.
    /// </summary>
    public void ClearData(bool isClearItem = true)
    {
        if (isClearItem)
        {
            InventoryItemDatas.Clear();
        }

        InventoryCharacterDatas.Clear();
        InventoryBalloonDatas.Clear();

        InventoryClothesDatas.Clear();

        InventoryHeadDatas.Clear();
        InventoryUpperBodyDatas.Clear();
        InventoryLowerBodyDatas.Clear();
        InventoryFootDatas.Clear();

        InventoryTicketDatas.Clear();

        InventoryFoodDatas.Clear();
        InventoryMaterialDatas.Clear();
    }

    /// <summary>
    /// Only adds or overwrites entries, so an itemId no longer in the clothes list keeps its old
    /// entry.
    /// </summary>
    private void ConvertItemsData()
    {
        foreach (var itemInfo in InventoryClothesDatas)
        {
            DicItemDatas[itemInfo.itemId] = itemInfo;
        }
    }

    /// <summary>
    /// Subtracts 1 to get the 0-based index matching ImgShopItems and the row icons.
    /// </summary>
    public int ConvertItemTypeToIndex(ItemType itemType)
    {
        return (int)itemType - 1;
    }

    /// <summary>
    /// Subtracts 2 to get the index into UIInventory.PartChanges for the four outfit types.
    /// </summary>
    public int ConvertTypeToIndexPos(ItemType itemType)
    {
        return (int)itemType - 2;
    }

    public int ConvertBodyPosToIndex(BodyPositionEnum bodyPos)
    {
        return (int)bodyPos - 1;
    }

    /// <summary>
    /// 101 gives 0 and 105 gives 4, while 100 is returned unchanged.
    /// </summary>
    public int ConvertTiketToIndex(int index)
    {
        if (index >= 101)
        {
            return index - 101;
        }

        return index;
    }

    public ItemInfo GetInfoTicket(string id)
    {
        // Returns null when no ticket has this id.
        return AllTickets.FirstOrDefault(t => t.id == id);
    }

    /// <summary>
    /// Everything that is not an outfit slot type, including tickets and non-clothes categories, in
    /// master-list order.
    /// </summary>
    public List<ItemInfo> GetItemOtherDatas()
    {
        List<ItemInfo> items = InventoryItemDatas.Where(x => x.itemType != ItemType.HEAD && x.itemType != ItemType.UPPER_BODY && x.itemType != ItemType.LOWER_BODY && x.itemType != ItemType.FOOT).ToList();

        return items;
    }
    #endregion

    #region Request

    public void HandleUseInventoryItem(string response, UseItemDTO useItem)
    {
        // Only the first reward decides the popup: gold or exp first shows just that reward's
        // effect, otherwise the whole list goes to ShowReward. An empty list makes items[0] throw.
        List<RewardItemDTO> items = JsonConvert.DeserializeObject<List<RewardItemDTO>>(response);
        if (items[0].RewardType == RewardTypeEnum.GOLD || items[0].RewardType == RewardTypeEnum.EXP)
        {
            Singleton<PopupRewardManager>.Instance.AddGoldAndExp(items[0]);
            UIInventory.Instance.ShowEffect(items[0].RewardType,items[0].Amount);
        }
        else
        {
            Singleton<PopupRewardManager>.Instance.ShowReward(items);
        }
        

        // Every entry with the used itemId is reduced, e.g. an amount of 5 with 2 used leaves 3.
        foreach (ItemInfo item in InventoryItemDatas)
        {
            if (item.itemId == useItem.ItemId)
            {
                item.amount = item.amount - (int)useItem.Amount;
            }
        }

        // Gold and exp are not stored as items. Other rewards increase the first matching stack,
        // or add a new item from Config with the current UTC time as receivedDate.
        foreach (var data in items)
        {
            if (data.RewardType != RewardTypeEnum.GOLD && data.RewardType != RewardTypeEnum.EXP)
            {
                ItemInfo itemInfo = InventoryItemDatas.Find(x => x.itemId == data.ItemId);

                if (itemInfo != null)
                {
                    itemInfo.amount = itemInfo.amount + (int)data.Amount;
                }
                else
                {
                    ItemInfo itemRw = Singleton<Config>.Instance.GetItemInfo(data.ItemId);

                    string date = DateTime.UtcNow.ToString();

                    itemRw.receivedDate = date;

                    itemRw.amount = (int)data.Amount;

                    InventoryItemDatas.Add(itemRw);
                }
            }
        }

        // Entries at exactly zero are removed; negative amounts are kept.
        InventoryItemDatas = InventoryItemDatas.Where(x => x.amount != 0).ToList();

        // Derived lists are cleared while the master list is kept, then rebuilt; DicItemDatas is
        // not rebuilt on this path.
        ClearData(false);

        FilterData();

        // The UI is refreshed only when the inventory screen exists, reloading the current
        // category.
        if (UIInventory.Instance != null)
        {
            UIInventory.Instance.HideObjInfoItem();

            UIInventory.Instance.LoadTypeCategory((int)CurrentCategoryType);
        }
    }

    /// <summary>
    /// Replaces the master list but does not call ClearData, so the derived lists must be empty
    /// beforehand or FilterData adds duplicates.
    /// </summary>
    public void HandleGetInventoryList(string response)
    {
        DataListAPI<ItemInfo> dataItem = JsonConvert.DeserializeObject<DataListAPI<ItemInfo>>(response);

        InventoryItemDatas = dataItem.data;

        FilterData();

        ConvertItemsData();
    }

    public void HandleGetAllTickets(string response)
    {
        DataListAPI<ItemInfo> dataItem = JsonConvert.DeserializeObject<DataListAPI<ItemInfo>>(response);

        // The catalogue is replaced as a whole, not merged.
        AllTickets = dataItem.data;
    }

    #endregion
}
