// Stand-in of the game's servers: the main REST API's endpoints of the shop and inventory area (buy an item, the
// account's inventory, use a consumable).
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class ShopApi
    {
        public const string NotEnoughGold = "Không đủ vàng";
        public const string NotOwned = "Không có vật phẩm";

        public static void Register(Routes r, ServerState s)
        {
            // The price comes off the account's gold and the item goes into its inventory; the answer is the new gold.
            r.Add("POST", "/shopping/buy-item", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var item = s.Data.ShopItems.FirstOrDefault(i => i.Id == (string)body["marketPlaceItemId"]);
                var amount = (int?)body["amount"] ?? 1;
                if (item == null || item.Gold == null || amount < 1) return Envelope.Fail(400, "Vật phẩm không bán");
                var price = item.Gold.Value * amount;
                if (a.Gold < price) return Envelope.Fail(400, NotEnoughGold);
                a.Gold -= price;
                a.GoldUsed += price;
                Add(a, item.ItemId, amount);
                return Envelope.Ok(a.Gold);
            });

            r.Add("GET", "/inventory/my-inventory", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                return Envelope.Ok(req.User.Inventory
                    .Select(o => (Owned: o, Item: s.Item(o.ItemId)))
                    .Where(x => x.Item != null && x.Owned.Amount > 0)
                    .Select(x => s.ItemInfo(x.Item, req.User, x.Owned.Amount)));
            });

            // One use gives the item's reward (through Grant) and takes one away; the answer is the bare reward list.
            r.Add("POST", "/inventory/use-inventory", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var itemId = (string)body["ItemId"];
                var amount = (int?)body["Amount"] ?? 1;
                var owned = a.Inventory.FirstOrDefault(o => o.ItemId == itemId);
                var item = s.Item(itemId);
                if (owned == null || item?.RewardType == null || amount < 1 || owned.Amount < amount)
                    return Envelope.Fail(400, NotOwned);
                owned.Amount -= amount;
                if (owned.Amount == 0) a.Inventory.Remove(owned);
                var total = item.RewardAmount * amount;
                s.Grant(a, item.RewardType == "GOLD" ? total : 0, item.RewardType == "EXP" ? total : 0);
                return HttpResponse.Json(new[] { new { RewardType = item.RewardType, ItemId = itemId, Amount = total } });
            });
        }

        static void Add(Account a, string itemId, int amount)
        {
            var owned = a.Inventory.FirstOrDefault(o => o.ItemId == itemId);
            if (owned == null) a.Inventory.Add(new OwnedItem { ItemId = itemId, Amount = amount });
            else owned.Amount += amount;
        }
    }
}
