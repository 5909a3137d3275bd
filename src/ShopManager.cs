/*
 * Holds the shop catalogue parsed from server JSON and splits it into lists per category and per
 * body part for the shop UI. HandleDataShopItem is the entry point: it empties the derived lists,
 * replaces ShopItemDatas, sorts items into categories, orders the clothing lists, indexes clothes
 * by itemId, and finally sets IsReceivedShopData. The class also converts enum values to
 * zero-based slot indexes and builds a default outfit selection.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using EduGame.APIDataType;
using UnityEngine;
using UnityEngine.Networking;
using DUCK.HTTP;
using static API;

public class ShopManager : Singleton<ShopManager>
{
    private delegate void Handle(UnityWebRequest webDataResult);
    public static string STATS_LUCKY = "ItemLuckyPoint";
    public static string STATS_INTELLIGENCE = "ItemIntelligencePoint";
    public static string STATS_STRENGTH = "ItemStrengthPoint";
    public static string STATS_RELIABILITY = "ItemReliabilityPoint";
    /// <summary>
    /// User-facing Vietnamese messages for the confirm, success, failure and sold-out states of
    /// buying.
    /// </summary>
    public static string CONFIRM_BUY = "Bạn có muốn mua vật phẩm này không?";
    public static string CAN_NOT_BUY = "Bạn không đủ vàng để mua";
    public static string BUY_SUCCESS = "Bạn đã mua thành công!";
    public static string BUY_ERROR = "Mua thất bại. Vui lòng kiểm tra lại!";
    public static string NOT_BUY = "Vật phẩm tạm thời chưa mở bán bạn quay lại sau nhé!";
    public static string BUY_ALL = "Bạn đã mua hết vật phẩm trong cửa hàng";
    /// <summary>
    /// A bright green written as 0–255 RGB values scaled to Unity's 0–1 range.
    /// </summary>
    public static Color COLOR_UP = new Color(80 / 255f, 254 / 255f, 72 / 255f, 1);
    public static Color COLOR_DOWN = Color.black;

    public int IndexCategory { get; set; }
    public int IndexTypeCategoryCurrent { get; set; }
    public List<ItemInfo> ShopItemDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopCharacterDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopBalloonDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopClothesDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopHeadDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopUpperBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopLowerBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopFootDatas { get; set; } = new List<ItemInfo>();
    public Dictionary<string,ItemInfo> DicItemDatas { get; set; } = new Dictionary<string,ItemInfo>();
    public bool IsReceivedShopData { get; set; }
    public Dictionary<BodyPositionEnum,string> SkinShopCurrent { get; set; } = new Dictionary<BodyPositionEnum,string>();

    /// <summary>
    /// Each item lands in at most one category list. Clothes items also go into a body-part list
    /// chosen by itemType; tickets and unlisted types stay only in the clothes list, and other
    /// categories are skipped. Lists are appended to, so they must be emptied first or items would
    /// duplicate.
    /// </summary>
    private void FilterData()
    {
        foreach (var item in ShopItemDatas)
        {
            switch (item.categoryType)
            {
                case CategoryType.Character:
                    ShopCharacterDatas.Add(item);
                    break;
                case CategoryType.Balloon:
                    ShopBalloonDatas.Add(item);
                    break;
                case CategoryType.Clothes:
                    ShopClothesDatas.Add(item);
                    switch (item.itemType)
                    {
                        case ItemType.TICKET:
                            break;
                        case ItemType.HEAD:
                            ShopHeadDatas.Add(item);
                            break;
                        case ItemType.UPPER_BODY:
                            ShopUpperBodyDatas.Add(item);
                            break;
                        case ItemType.LOWER_BODY:
                            ShopLowerBodyDatas.Add(item);
                            break;
                        case ItemType.FOOT:
                            ShopFootDatas.Add(item);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
        SortIndex();
    }

    /// <summary>
    /// Takes the four lowest-index items of each body part, 16 in all, then groups them by
    /// itemType. Because OrderBy is stable, items keep ascending index within each type. Every
    /// body-part list needs at least four items, or the indexing throws.
    /// </summary>
    public List<ItemInfo> GetDefaultItemDatas()
    {
        List<ItemInfo> listItemTemp = new List<ItemInfo>();

        var head = ShopHeadDatas.OrderBy(x => x.index).ToList();
        var body = ShopUpperBodyDatas.OrderBy(x => x.index).ToList();
        var lower = ShopLowerBodyDatas.OrderBy(x => x.index).ToList();
        var foot = ShopFootDatas.OrderBy(x => x.index).ToList();

        for (int i = 0; i < 4; i++)
        {
            listItemTemp.Add(head[i]);
            listItemTemp.Add(body[i]);
            listItemTemp.Add(lower[i]);
            listItemTemp.Add(foot[i]);
        }
        return listItemTemp.OrderBy(x => x.itemType).ToList();
    }
    /// <summary>
    /// Orders highest tier first, then highest gold. For the nullable gold, the default comparer
    /// treats null as lowest, so items without a price end up last. The lists are replaced by new
    /// instances, while the character and balloon lists keep server order.
    /// </summary>
    private void SortIndex()
    {
        ShopClothesDatas = ShopClothesDatas.OrderByDescending(x => x.itemTier).ThenByDescending(x => x.gold).ToList();

        ShopHeadDatas = ShopHeadDatas.OrderByDescending(x => x.itemTier).ThenByDescending(x => x.gold).ToList();
        ShopUpperBodyDatas = ShopUpperBodyDatas.OrderByDescending(x => x.itemTier).ThenByDescending(x => x.gold).ToList();
        ShopLowerBodyDatas = ShopLowerBodyDatas.OrderByDescending(x => x.itemTier).ThenByDescending(x => x.gold).ToList();
        ShopFootDatas = ShopFootDatas.OrderByDescending(x => x.itemTier).ThenByDescending(x => x.gold).ToList();
    }

    /// <summary>
    /// DicItemDatas and SkinShopCurrent are not cleared here, so entries from earlier loads persist
    /// until an itemId overwrites them.
    /// </summary>
    private void ClearData()
    {
        ShopItemDatas.Clear();
        ShopCharacterDatas.Clear();
        ShopBalloonDatas.Clear();
        ShopClothesDatas.Clear();
        ShopHeadDatas.Clear();
        ShopUpperBodyDatas.Clear();
        ShopLowerBodyDatas.Clear();
        ShopFootDatas.Clear();
    }

    /// <summary>
    /// Only clothes are indexed. The indexer overwrites, so for a duplicate itemId the one later in
    /// the sorted list wins.
    /// </summary>
    private void ConvertItemsData()
    {
        foreach (var item in ShopClothesDatas)
        {
            DicItemDatas[item.itemId] = item;
        }
    }

    /// <summary>
    /// Shifts the enum value down by one for zero-based array access, so a value of 3 gives slot 2.
    /// ConvertTypeToIndexPos shifts by two.
    /// </summary>
    public int ConvertItemTypeToIndex(ItemType itemType)
    {
        return (int)itemType - 1;
    }
    public int ConvertTypeToIndexPos(ItemType itemType) {
        return (int)itemType - 2;
    }
    public int ConvertBodyPosToIndex(BodyPositionEnum bodyPos)
    {
        return (int)bodyPos - 1;
    }

    /// <summary>
    /// Linear search over the whole catalogue; it returns null when no item has that id.
    /// </summary>
    public ItemInfo GetItemInfo(string id)
    {
        return ShopItemDatas.FirstOrDefault(x => x.itemId == id);
    }
    /// <summary>
    /// The order matters: derived lists are emptied before refilling, the dictionary is built from
    /// the already sorted clothes list, and the ready flag is set only after all of this.
    /// </summary>
    public void HandleDataShopItem(string response)
    {
        var result = JsonConvert.DeserializeObject<DataListAPI<ItemInfo>>(response);
        ClearData();
        ShopItemDatas = result.data;
        FilterData();
        ConvertItemsData();
        IsReceivedShopData = true;
    }

    public void HandleAfterBuyItem(string res)
    {
        // The response payload is a single long, passed unchanged to the shop UI.
        var result = JsonConvert.DeserializeObject<DataAPI<long>>(res);
        Shop.UIShop.Instance.HandleBoughtItem(result.data);
    }
}
