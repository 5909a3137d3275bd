/*
 * Serializable shop data types. ItemInfo mirrors one catalogue entry with category, type, tier,
 * price, ownership and promo flags, plus a selection state that notifies a listener. ShopBuyItem
 * is one purchase line: a marketplace item id and an amount.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Shop;
using UnityEngine;
using static API;
using EnhancedScrollerDemos.GridSelection;
using Newtonsoft.Json;
using Facebook.MiniJSON;
using Common;

[Serializable]
public class ItemInfo
{
    public string id;
    public string itemId;
    public string name;
    public string description;
    public string functionDescription;
    /// <summary>
    /// Nullable, so an item may have no price; ShopManager's sort places such items last.
    /// </summary>
    public long? gold;
    public int index;

    public CategoryType categoryType;
    public ItemType itemType;
    public ItemTier itemTier;
    public bool received;
    public bool isHot;
    public bool isNew;
    public string receivedDate;
    public int level;
    public int? amount;

    public List<ItemSourceEnum> itemSources;
    public Dictionary<string, object> customAttribute = new Dictionary<string, object>();
    public string clothesSetName;
    public SelectedChangedDelegate selectedChanged;
    private bool _isSelected;
    public bool IsSelected
    {
        get { return _isSelected; }
        // The callback fires only on a real change, so setting the same value twice raises one
        // notification.
        set
        {
            if (_isSelected == value)
                return;
            _isSelected = value;
            if (selectedChanged != null)
            {
                selectedChanged(_isSelected);
            }
        }
    }
}
[Serializable]
public class ShopBuyItem
{
    public string marketPlaceItemId;
    public int amount;
}
