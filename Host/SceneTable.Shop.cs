// The scene table's content of the Shop and Inventory scenes: their tabs, item rows, previews, item info panels and
// blank art, as the scene files held them.
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    // The tabs of the item types: all clothes, then one a body part, in ItemType order.
    static readonly ItemType[] ClothesTabs = { ItemType.NONE, ItemType.HEAD, ItemType.UPPER_BODY, ItemType.LOWER_BODY, ItemType.FOOT };
    const int Tiers = 6, ItemTypes = 8;

    static void ShopContent(UnityEngine.SceneManagement.Scene scene)
    {
        var shop = Live<Shop.UIShop>();
        // Two category types: clothes, which the shop sells, and tickets, which it does not; each one's button is
        // the list's entry at its index.
        var categories = Tabs<Shop.ShopCategories>(shop, "categories");
        var types = Place<ShopCategoryType>(shop, "categoryTypes", 2);
        var typeButtons = new List<Button>();
        for (int i = 0; i < types.Count; i++)
        {
            Set(types[i], "index", i);
            Set(types[i], "categoryType", i == 0 ? CategoryType.Clothes : CategoryType.Ticket);
            typeButtons.Add(types[i].gameObject.AddComponent<Button>());
            Set(types[i], "buttons", typeButtons);
        }
        ((List<Shop.ShopCategories>)Field(types[0], "categories")).AddRange(categories);
        Place<PartChange>(shop, "partChanges", 4);
        foreach (var preview in Place<ShopPreviewItem>(shop, "previewItems", 4)) Blanks(preview, "bgEffects", Tiers);

        // A row of the grid: five item slots.
        Prefab<ShopItemCellView>(shop, "cellViewPrefab");
        var cell = (ShopItemCellView)Field(shop, "cellViewPrefab");
        cell.rowCellViews = new ShopItemRowView[5];
        for (int i = 0; i < cell.rowCellViews.Length; i++) cell.rowCellViews[i] = ItemSlot<ShopItemRowView>(cell);

        // The info panel (hidden until asked for) holds the tried item's info and the worn one's.
        var info = (GameObject)Field(shop, "objInfoItem");
        foreach (var name in new[] { "tryItemInfo", "ownerItemInfo" })
        {
            var panel = (Shop.ShopItemInfo)Field(shop, name);
            panel.transform.SetParent(info.transform, false);
            foreach (var source in Place<ShopSourceReceive>(panel, "sourceReceives", 2)) Blanks(source, "imgs", 2);
            Blanks(panel, "backgrounds", Tiers);
            Stats(Field(panel, "statsItem"));
        }
        info.SetActive(false);
        Stats(Field(shop, "statsItems"));
        ((Component)Field(shop, "shopPopup")).gameObject.SetActive(false);
        ItemContent(shop);
    }

    static void InventoryContent(UnityEngine.SceneManagement.Scene scene)
    {
        var inventory = Live<UIInventory>();
        var partChanges = Place<PartChange>(inventory, "partChanges", 4);
        var categories = Tabs<InventoryCategories>(inventory, "categories");
        Set(categories[0], "partChanges", partChanges);
        // One category type for each CategoryType, at its value's index: the code opens them by value.
        var types = Place<InventoryCategoryType>(inventory, "categoryTypes", 7);
        for (int i = 0; i < types.Count; i++)
        {
            Set(types[i], "categoryType", (CategoryType)i);
            types[i].gameObject.AddComponent<Button>();
        }
        foreach (var preview in Place<InventoryPreviewItem>(inventory, "previewItems", 4)) Blanks(preview, "bgEffects", Tiers);

        // A row of the grid: five item slots and five blank ones.
        Prefab<InventoryItemCellView>(inventory, "cellViewPrefab");
        var cell = (InventoryItemCellView)Field(inventory, "cellViewPrefab");
        cell.rowCellViews = new InventoryItemRowView[10];
        for (int i = 0; i < cell.rowCellViews.Length; i++) cell.rowCellViews[i] = ItemSlot<InventoryItemRowView>(cell);
        Prefab<InventoryItem>(inventory, "inventoryItem");
        var item = (InventoryItem)Field(inventory, "inventoryItem");
        Blanks(item, "icons", ItemTypes);
        Blanks(item, "backGrounds", Tiers);

        // The item info sits in the info panel, which starts hidden: it shows only an item that a row has given it.
        var info = (GameObject)Field(inventory, "objInfoItem");
        var panel = (InventoryItemInfo)Field(inventory, "inventoryItemInfo");
        panel.transform.SetParent(info.transform, false);
        info.SetActive(false);
        foreach (var source in Place<InventorySourceReceive>(panel, "sourceReceives", 2)) Blanks(source, "imgs", 2);
        Blanks(panel, "backgrounds", Tiers);
        Stats(Field(panel, "statsItem"));
        Stats(Field(inventory, "statsItems"));
        ((Component)Field(inventory, "inventoryPopup")).gameObject.SetActive(false);
        ItemContent(inventory);
    }

    // The item type tabs, each a button.
    static List<T> Tabs<T>(Component owner, string field) where T : Component
    {
        var tabs = Place<T>(owner, field, ClothesTabs.Length);
        for (int i = 0; i < tabs.Count; i++)
        {
            Set(tabs[i], "itemType", ClothesTabs[i]);
            tabs[i].gameObject.AddComponent<Button>();
        }
        return tabs;
    }

    static T ItemSlot<T>(Component cell) where T : Component
    {
        var slot = (T)Engine.Place(typeof(T), cell);
        Blanks(slot, "icons", ItemTypes);
        Blanks(slot, "backGrounds", Tiers);
        return slot;
    }

    // A stats panel: lucky, strength and intelligence, each with its compared value (in a box of its own) and arrows.
    static void Stats(object stats)
    {
        var owner = (Component)stats;
        Place<TextMeshProUGUI>(owner, "listTxtStats", 3);
        var compared = (List<TextMeshProUGUI>)Field(owner, "listTxtStatsCompare");
        for (int i = 0; i < 3; i++)
        {
            var box = new GameObject("compare");
            box.transform.SetParent(owner.transform, false);
            compared.Add((TextMeshProUGUI)Engine.Place(typeof(TextMeshProUGUI), box.transform));
        }
        Blanks(owner, "listIconUp", 3);
        Blanks(owner, "listIconDown", 3);
        ((List<string>)Field(owner, "titles")).AddRange(new[] { "May mắn", "Sức mạnh", "Trí tuệ" });
    }

    // The scene's item art and the names of the categories and item types, in their enums' order; the clothes' models.
    static void ItemContent(Component root)
    {
        foreach (Common.ListImage art in Object.FindObjectsOfType(typeof(Common.ListImage), true))
        {
            if (art.transform.root != root.transform) continue;
            ItemArt(art);
            art.NameCategoryType.AddRange(new[] { "Mặc định", "Nhân vật", "Trang phục", "Bóng bay", "Thức ăn", "Nguyên liệu", "Vé" });
            art.NameItemType.AddRange(new[] { "Khác", "Vé", "Mũ", "Áo", "Quần", "Giày", "Bình kinh nghiệm", "Hộp vàng" });
        }
        foreach (PartChange part in Object.FindObjectsOfType(typeof(PartChange), true))
            if (part.transform.root == root.transform) ModelArt(part);
    }

    // Blank child objects in a list of GameObjects (tier backgrounds, icons, effects).
    static void Blanks(Component owner, string field, int count)
    {
        var list = (List<GameObject>)Field(owner, field);
        for (int i = 0; i < count; i++)
        {
            var go = new GameObject(field + i);
            go.transform.SetParent(owner.transform, false);
            list.Add(go);
        }
    }
}
