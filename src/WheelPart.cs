/*
 * One segment of the fortune wheel. Init shows the icon and amount for the segment's reward: gold
 * and experience use fixed icons, while items are looked up in the shared config and shown either
 * as a ticket icon or as a shop sprite picked by item type and index. Other reward types leave the
 * segment as it was. When a collider enters this segment, it writes its sibling index into the
 * wheel's SelectedReward, so the last segment touched is the one reported.
 */
using System;
using System.Collections.Generic;
using Common;
using EduGame;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.UI;

public class WheelPart : MonoBehaviour
{
    [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();
    [Header("ItemType")]
    [SerializeField] private Image item;
    [SerializeField] private Image gold;
    [SerializeField] private Image random;
    [SerializeField] private Image ticket;
    [SerializeField] private Image exp;
    [SerializeField] private Text amountGold;
    [SerializeField] private ListImage imgItems;
    public WheelItem WheelItem;
    private int _myIndex;
    private ItemInfo _itemInfo;
    private ItemType _itemType;

    public void Init(WheelItem wheelItem)
    {
        WheelItem = wheelItem;
        switch (wheelItem.RewardType)
        {
            case SslSocket.Enum.RewardTypeEnum.GOLD:
                gold.gameObject.SetActive(true);
                amountGold.gameObject.SetActive(true);
                SetPrizeAmount(wheelItem.Amount);
                SetBackgrounds(0);
                break;
            case SslSocket.Enum.RewardTypeEnum.EXP:
                exp.gameObject.SetActive(true);
                amountGold.gameObject.SetActive(true);
                SetPrizeAmount(wheelItem.Amount);
                SetBackgrounds(0);
                break;
            case SslSocket.Enum.RewardTypeEnum.ITEM:
                var invSuffix = wheelItem.ItemId;
                var itemInfo = Config.Instance.GetItemInfo(invSuffix);
                // Non-ticket items take their sprite from the shop image table: the row comes from
                // the item type and the column from the item's own index.
                if (itemInfo.itemType != ItemType.TICKET)
                {
                    item.gameObject.SetActive(true);
                    var index = ShopManager.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
                    item.sprite = imgItems.ImgShopItems[index].img[itemInfo.index];
                }
                else
                {
                    ticket.gameObject.SetActive(true); 
                }
                amountGold.gameObject.SetActive(true);
                SetPrizeAmount(wheelItem.Amount);
                SetBackgrounds((int)itemInfo.itemTier);
                break;
        }
    }

    private void Start()
    {
        _myIndex = transform.GetSiblingIndex();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Sibling order must match the reward order the wheel expects, since the index is the only
        // thing passed.
        FortuneWheel.Instance.SelectedReward = transform.GetSiblingIndex();
    }

    public void CollectItem()
    {
    }

    void SetBackgrounds(int tier)
    {
        foreach (var bg in backGrounds)
        {
            bg.SetActive(false);
        }
    }

    public void SetPrizeAmount(long amount)
    {
        amountGold.text = Utils.ConvertMoneyToString(amount);
    }
}
