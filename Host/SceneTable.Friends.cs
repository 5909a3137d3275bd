// The scene table's friends area: the Friend scene's row prefab and the SendGift scene's gift prefab, with their blank art.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    // The Friend scene: one row prefab for the list, in place of the blank cell filled in the scene; a row's gift
    // button shows one sprite per GiftBtnStatus, its status icon one for offline and one for online.
    static void FriendContent(UnityEngine.SceneManagement.Scene scene)
    {
        var friends = Live<UIFriend>();
        if (Field(friends, "cellPrefab") is Component blank) Object.Destroy(blank.gameObject);
        Prefab<UIFriendCellView>(friends, "cellPrefab");
        var row = (UIFriendRowView)Field(Field(friends, "cellPrefab"), "row");
        Assets<Sprite>(row, "avatarBtnGifts", 3);
        Assets<Sprite>(row, "listIconStatus", 2);
        RewardPopupContent();
    }

    // The reward popup (a Resources prefab, shown for the rewards received): its reward slot is a prefab of its own, in
    // place of the blank one filled in the popup, with one background per ItemTier (blank children of the slot) and
    // the items' art.
    static void RewardPopupContent()
    {
        var popup = Resources.Load<UIPopupReward>("UIPopupReward");
        var slot = Resources.Load<ItemReward>("ItemReward");
        if (Field(popup, "itemReward") == (object)slot) return;
        if (Field(popup, "itemReward") is Component blank) Object.Destroy(blank.gameObject);
        var backgrounds = new List<GameObject>();
        for (int i = 0; i < Enum.GetValues(typeof(Brirovel.Common.Enum.ItemTier)).Length; i++)
            backgrounds.Add(slot.transform.GetChild(slot.transform.childCount).gameObject);
        Set(slot, "backgrounds", backgrounds);
        ItemArt((Common.ListImage)Field(slot, "listImage"));
        Set(popup, "itemReward", slot);
    }

    // The SendGift scene: the gift prefab of its two boards (an asset, so that its copies are shown, in place of the
    // blank one filled in the scene), and an icon for each RewardTypeEnum value.
    static void SendGiftContent(UnityEngine.SceneManagement.Scene scene)
    {
        var sendGift = Live<SendGiftManager>();
        if (Field(sendGift, "giftPrefab") is Component blank) Object.Destroy(blank.gameObject);
        Set(sendGift, "giftPrefab", Resources.Load<AddFriend.Gift>("Gift"));
        Assets<Sprite>(sendGift, "giftIcons", 5);
    }
}
