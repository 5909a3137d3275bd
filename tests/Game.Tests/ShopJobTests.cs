// The shop and inventory jobs (J27-J31): from the world's HUD to the Shop and Inventory scenes, as the player does them
// through the Host.
using System;
using System.Linq;
using Brirovel.Common.Enum;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopJobTests
{
    /// <summary>
    /// Each job gets its own Play and fails at once if the player cannot enter the world. Every
    /// test therefore starts from the world's HUD, and the test's using disposes the Play at the
    /// end.
    /// </summary>
    static Play InWorld()
    {
        var play = new Play();
        Assert.True(play.EnterWorld());
        return play;
    }

    /// <summary>
    /// Reads the server's own record of the account the Play logs in as. Assertions can then
    /// compare what the screen shows with what the server stored.
    /// </summary>
    static GameServer.Account Player01(Play play) => play.Server.State.FindByUserName("player01");

    // The path of the grid slot that shows the named item.
    static string Slot(Play play, string screen, string name)
    {
        // Walks every active scroller row and every cell view in it, re-reading the row's cell
        // count on each pass. It returns the first cell that reports "active" and whose txtName
        // equals the name. If no cell matches it throws InvalidOperationException, which the tests
        // catch with Assert.Throws to prove an item is not listed.
        var cells = play.Get<System.Collections.IList>(screen + ".scroller._active").Count;
        for (int c = 0; c < cells; c++)
            for (int i = 0; i < play.Get<System.Collections.IList>($"{screen}.scroller._active[{c}].rowCellViews").Count; i++)
            {
                var slot = $"{screen}.scroller._active[{c}].rowCellViews[{i}]";
                // Only cells that report "active" count, so a hidden cell that still carries a
                // txtName is never returned.
                if (play.Show(slot) == "active" && play.Show(slot + ".txtName") == name) return slot;
            }
        throw new InvalidOperationException("no slot shows " + name);
    }

    // What the screen shows there, or null while it is not there yet.
    static string Shown(Play play, string path)
    {
        // Any exception from Show becomes null. A predicate polled by Until can then run before
        // the scene has loaded without failing the test.
        try { return play.Show(path); }
        catch (Exception) { return null; }
    }

    static void OpenShop(Play play)
    {
        // The shop counts as open once it shows 1500 gold, the amount J28 also reads on the server
        // before any purchase. The short wait gives the newly loaded scene time before the caller
        // clicks in it.
        play.Do("click UIGlobal.btnShop.gameObject");
        Assert.True(play.Until(() => Shown(play, "UIShop.txtGold") == "1500"));
        play.Do("wait 0.2");
    }

    static void OpenInventory(Play play)
    {
        // The inventory counts as open once the first cell of the first row is active, meaning the
        // grid has been filled.
        play.Do("click UIGlobal.btnInventory.gameObject");
        Assert.True(play.Until(() => Shown(play, "UIInventory.scroller._active[0].rowCellViews[0]") == "active"));
        play.Do("wait 0.2");
    }

    [Fact]
    public void J27_the_shop_lists_what_is_not_owned_and_a_try_on_compares_with_the_worn_item_until_reset()
    {
        using var play = InWorld();
        OpenShop(play);
        // An item the account already owns has no active cell in the shop grid, so Slot throws.
        Assert.Throws<InvalidOperationException>(() => Slot(play, "UIShop", "Mũ len đỏ")); // owned: not for sale
        play.Do("click UIShop.categories[1].gameObject"); // the caps
        // With only the caps category shown, this name appears in no active cell.
        Assert.Throws<InvalidOperationException>(() => Slot(play, "UIShop", "Áo len xanh"));

        // Trying a cap puts its id into SkinShopCurrent under HEAD. The info panel then sets the
        // tried cap against the worn one shown in ownerItemInfo.
        play.Do($"click {Slot(play, "UIShop", "Nón lá")}.btnChangeItem", "click UIShop.btnShowInfo");
        Assert.Equal("hat-03", ShopManager.Instance.SkinShopCurrent[BodyPositionEnum.HEAD]);
        Assert.Equal("active", play.Show("UIShop.previewItems[0].tryingObj"));
        Assert.Equal("Nón lá", play.Show("UIShop.tryItemInfo.txtName"));
        Assert.Equal("May mắn 3", play.Show("UIShop.tryItemInfo.statsItem.listTxtStats[0]"));
        // The compare column holds the difference: 3 on the tried cap minus 1 on the worn cap
        // gives 2.
        Assert.Equal("2", play.Show("UIShop.tryItemInfo.statsItem.listTxtStatsCompare[0]")); // the worn cap has 1
        Assert.Equal("Mũ lưỡi trai xanh", play.Show("UIShop.ownerItemInfo.txtName"));
        // The source list opens in the tried item's panel, and its first entry names where the
        // item is received.
        play.Do("click UIShop.tryItemInfo.btnOpenSourceReceive");
        Assert.Equal("active", play.Show("UIShop.tryItemInfo.objSourceReceive"));
        Assert.Equal("Cửa hàng", play.Show("UIShop.tryItemInfo.sourceReceives[0].txtName"));
        // Trying a second cap replaces the first in the info panel. An item with no stats still
        // shows its stat line, with 0.
        play.Do($"click {Slot(play, "UIShop", "Mũ phi công")}.btnChangeItem", "click UIShop.btnShowInfo");
        Assert.Equal("May mắn 0", play.Show("UIShop.tryItemInfo.statsItem.listTxtStats[0]")); // it has no stats

        // Reset puts the worn cap's id back under HEAD and clears ItemInfoCurrent, so no try-on
        // outlives it.
        play.Do("click UIShop.btnReset");
        Assert.Equal("hat-01", ShopManager.Instance.SkinShopCurrent[BodyPositionEnum.HEAD]);
        Assert.Null(Shop.UIShop.Instance.ItemInfoCurrent);
        play.Do("click UIShop.btnCancel");
        // Cancel leaves the shop; the test polls until the Shop scene is no longer loaded.
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Shop").isLoaded));
    }

    [Fact]
    public void J28_too_little_gold_is_refused_and_a_buy_takes_the_price_and_owns_the_item()
    {
        using var play = InWorld();
        OpenShop(play);
        // Tries the crown and presses Buy while holding 1500 gold.
        play.Do($"click {Slot(play, "UIShop", "Vương miện vàng")}.btnChangeItem", "click UIShop.btnShowInfo", "click UIShop.tryItemInfo.btnBuy");
        // The popup shows the CAN_NOT_BUY text and hides its own Buy button, so the purchase
        // cannot go ahead from the screen.
        Assert.Equal(ShopManager.CAN_NOT_BUY, play.Show("UIShop.shopPopup.txtContent"));
        Assert.Equal("inactive", play.Show("UIShop.shopPopup.btnBuy"));
        // A second session as the same account calls the buy endpoint directly. The server also
        // refuses, and the gold stays at 1500.
        using (var same = new OtherPlayer(play.Server, "player01"))
            Assert.False((bool)same.Api("POST", "/shopping/buy-item", new { marketPlaceItemId = "shop-hat-05", amount = 1 })["success"]);
        Assert.Equal(1500, Player01(play).Gold);

        play.Do("key Return"); // closes the popup that has no Buy
        Assert.Equal("inactive", play.Show("UIShop.shopPopup"));
        // This time the popup does have a Buy button, and the Return key takes it.
        play.Do($"click {Slot(play, "UIShop", "Mũ phi công")}.btnChangeItem", "click UIShop.btnShowInfo", "click UIShop.tryItemInfo.btnBuy", "key Return");
        Assert.True(play.Until(() => play.Show("UIShop.shopPopup.txtContent") == ShopManager.BUY_SUCCESS));
        // The cap costs 400: 1500 - 400 = 1100, both on screen and on the server.
        Assert.Equal("1100", play.Show("UIShop.txtGold"));
        Assert.Equal(1100, Player01(play).Gold);
        Assert.Contains(Player01(play).Inventory, o => o.ItemId == "hat-04");
        // Once bought, the cap is owned, so it drops out of the shop list like any owned item.
        Assert.Throws<InvalidOperationException>(() => Slot(play, "UIShop", "Mũ phi công"));
    }

    [Fact]
    public void J29_the_inventory_lists_what_the_account_owns_by_category_with_a_bought_item()
    {
        using var play = InWorld();
        // The shirt is bought through the API before the inventory opens. It can therefore only
        // reach the grid through the account's inventory on the server.
        using (var same = new OtherPlayer(play.Server, "player01"))
            Assert.True((bool)same.Api("POST", "/shopping/buy-item", new { marketPlaceItemId = "shop-shirt-03", amount = 1 })["success"]);
        OpenInventory(play);
        // The clothes list holds 14 entries; the next step finds the bought shirt among them.
        Assert.Equal(14, InventoryManager.Instance.InventoryClothesDatas.Count);

        // Trying the shirt switches preview slot 1 to its try-on and records shirt-03 under
        // UPPER_BODY.
        play.Do($"click {Slot(play, "UIInventory", "Áo khoác vàng")}.btnChangeItem", "click UIInventory.btnShowInfo");
        Assert.Equal("Áo khoác vàng", play.Show("UIInventory.inventoryItemInfo.txtName"));
        Assert.Equal("active", play.Show("UIInventory.previewItems[1].tryingObj"));
        Assert.Equal("shirt-03", InventoryManager.Instance.SkinInventoryCurrent[BodyPositionEnum.UPPER_BODY]);
        play.Do("click UIInventory.btnReset");
        // Reset brings back the worn shirt's id.
        Assert.Equal("shirt-01", InventoryManager.Instance.SkinInventoryCurrent[BodyPositionEnum.UPPER_BODY]);

        play.Do("click UIInventory.categoryTypes[6].gameObject");
        // In category index 6 a slot shows a count in txtAmountTicket; this item's count is 2.
        Assert.Equal("2", play.Show(Slot(play, "UIInventory", "Vé phòng thi đấu") + ".txtAmountTicket"));
        play.Do("click UIInventory.btnCancel");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Inventory").isLoaded));
    }

    [Fact]
    public void J30_equipping_keeps_the_item_on_the_account_and_tells_the_players_on_the_map()
    {
        using var play = InWorld();
        // player02 enters map-1 so that it can receive the equipment broadcast checked below.
        using var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        OpenInventory(play);
        play.Do($"click {Slot(play, "UIInventory", "Mũ lưỡi trai xanh")}.btnChangeItem", "click UIInventory.btnShowInfo");
        // The worn cap's Equip button is not interactable.
        Assert.False(play.Get<UnityEngine.UI.Button>("UIInventory.inventoryItemInfo.btnEquip").interactable); // already worn

        // The info panel is hidden before the next slot is picked, and the second cap is then
        // equipped.
        play.Do("click UIInventory.btnHideInfo", $"click {Slot(play, "UIInventory", "Mũ len đỏ")}.btnChangeItem", "click UIInventory.btnShowInfo",
            "click UIInventory.inventoryItemInfo.btnEquip");
        Assert.Equal("active", play.Show("UIInventory.inventoryItemInfo.objEquiped"));
        // The client's SkinUsers changes at once. The server record is polled with Until because
        // the save reaches it later.
        Assert.Equal("hat-02", SkinManager.Instance.SkinUsers[BodyPositionEnum.HEAD]);
        Assert.True(play.Until(() => Player01(play).Equipment["HEAD"] == "hat-02"));
        // The player on the map gets N_COMMON_UPDATE_EQUIPMENT carrying the new HEAD id.
        Assert.NotNull(other.WaitFor("N_COMMON_UPDATE_EQUIPMENT", d => (string)d["CharacterEquipments"]["HEAD"] == "hat-02"));
        using var same = new OtherPlayer(play.Server, "player01");
        // The server refuses to equip an item the account does not own. user-info still returns
        // hat-02 as the first equipment entry.
        Assert.False((bool)same.Api("PUT", "/equipment", new { equimentItems = new { HEAD = "hat-05" } })["success"]); // not owned
        Assert.Equal("hat-02", (string)same.Api("GET", "/account/user-info?isGetEquipment=true")["data"]["equipment"][0]["itemId"]);
        play.Do("click UIInventory.btnHideInfo", $"click {Slot(play, "UIInventory", "Mũ hiệp sĩ")}.btnChangeItem", "click UIInventory.btnShowInfo");
        // An owned item with no stats shows 0 in its stat line, just as in the shop.
        Assert.Equal("May mắn 0", play.Show("UIInventory.inventoryItemInfo.statsItem.listTxtStats[0]")); // it has no stats
    }

    [Fact]
    public void J31_using_a_consumable_gives_its_reward_and_the_last_one_leaves_the_list()
    {
        using var play = InWorld();
        OpenInventory(play);
        // Category index 4 lists the experience potion.
        play.Do("click UIInventory.categoryTypes[4].gameObject");
        // Notice.btnCancel declines the use. After the half-second wait the server still holds 2
        // potions, so nothing was spent.
        play.Do($"click {Slot(play, "UIInventory", "Bình kinh nghiệm")}.btnChangeItem",
            "click UIInventory.btnShowInfo", "click UIInventory.inventoryItemInfo.btnUseItem", "click Notice.btnCancel");
        play.Do("wait 0.5");
        Assert.Equal(2, Player01(play).Inventory.Single(o => o.ItemId == "exp-potion-01").Amount);

        // Confirming spends one potion: the screen shows +50 and the slot count drops to 1. The
        // exp reads 90 both in the client's Config and on the server.
        play.Do("click UIInventory.inventoryItemInfo.btnUseItem", "click Notice.btnConfirm");
        Assert.True(play.Until(() => play.Show("UIInventory.txtBonus") == "+50"));
        Assert.Equal("1", play.Show(Slot(play, "UIInventory", "Bình kinh nghiệm") + ".txtAmountTicket"));
        Assert.Equal(90, Config.Instance.UserInfo.totalExp);
        Assert.Equal(90, Player01(play).Exp);

        // The gold box is the only item in category 5. Using it empties InventoryMaterialDatas and
        // removes the item from the server inventory. Gold goes from 1500 to 1600, the +100 shown.
        play.Do("click UIInventory.categoryTypes[5].gameObject");
        play.Do($"click {Slot(play, "UIInventory", "Hộp vàng")}.btnChangeItem",
            "click UIInventory.btnShowInfo", "click UIInventory.inventoryItemInfo.btnUseItem", "click Notice.btnConfirm");
        Assert.True(play.Until(() => play.Show("UIInventory.txtBonus") == "+100"));
        Assert.Empty(InventoryManager.Instance.InventoryMaterialDatas);
        Assert.Equal(1600, Player01(play).Gold);
        // The tuple checks the screen text and Config.Gold in a single assertion.
        Assert.Equal(("1600", 1600L), (play.Show("UIInventory.txtGold"), Config.Instance.Gold));
        Assert.DoesNotContain(Player01(play).Inventory, o => o.ItemId == "gold-box-01");
    }
}
