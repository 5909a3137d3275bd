/*
 * Fills one reward slot from a reward DTO: Init resolves item info first, then picks a tier
 * background, an icon and an amount label. SetItemInfo has to run before the other steps, because
 * ShowBackground and ShowImage read _itemInfo through IsItem. UNKNOWN and EXP rewards get no item
 * info, so they use the first background and the gold or EXP icon. Other types look up config item
 * info by id and use its tier and sprite index.
 */
using Brirovel.Common.Enum;
using SslSocket.ResponseDTO;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemReward : MonoBehaviour
{
    [SerializeField]
    private Image imgExp;
    [SerializeField]
    private Image imgGold;
    [SerializeField]
    private Image imgItem;
    [SerializeField]
    private TextMeshProUGUI txtAmount;

    [SerializeField]
    private Common.ListImage listImage;
    [Header("List")]
    [SerializeField]
    private List<GameObject> backgrounds;

    /// <summary>
    /// Null for UNKNOWN and EXP rewards; otherwise the config entry for the reward's item id.
    /// </summary>
    ItemInfo _itemInfo;

    public void Init(RewardItemDTO data)
    {
        SetItemInfo(data);
        ShowBackground(data);
        ShowImage(data);
        SetAmout(data);
    }

    void SetItemInfo(RewardItemDTO data)
    {
        if (data.RewardType == SslSocket.Enum.RewardTypeEnum.UNKNOWN || data.RewardType == SslSocket.Enum.RewardTypeEnum.EXP)
        {
            _itemInfo = null;
            return;
        }
        _itemInfo = Singleton<Config>.Instance.GetItemInfo(data.ItemId);
    }

    void ShowBackground(RewardItemDTO data)
    {
        foreach (GameObject a in backgrounds)
        {
            a.gameObject.SetActive(false);
        }
        if (!IsItem())
        {
            backgrounds[0].gameObject.SetActive(true);
            return;
        }
        
        // The tier value is used directly as an index into backgrounds, so the list order must
        // follow the tier enum order.
        int itemTier = (int)_itemInfo.itemTier;
        backgrounds[itemTier].SetActive(true);
    }

    void ShowImage(RewardItemDTO data)
    {
        // All icons are hidden first so that only the one chosen below ends up visible.
        HideImage();
        if (!IsItem())
        {
            if (data.RewardType == SslSocket.Enum.RewardTypeEnum.UNKNOWN)
            {
                imgGold.gameObject.SetActive(true);
                return;
            }
            if (data.RewardType == SslSocket.Enum.RewardTypeEnum.EXP)
            {
                imgExp.gameObject.SetActive(true);
                return;
            }
        }
        else
        {
            if (_itemInfo.itemType == Brirovel.Common.Enum.ItemType.TICKET)
            {
                // Ticket items map their item index through ConvertTiketToIndex, while other types
                // use _itemInfo.index directly as the sprite index within their type's row.
                int indexType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(_itemInfo.itemType);
                int indexTicket = Singleton<InventoryManager>.Instance.ConvertTiketToIndex(_itemInfo.index);
                imgItem.sprite = listImage.ImgShopItems[indexType].img[indexTicket];
            }
            else
            {
                int indextTape = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(_itemInfo.itemType);
                int indexTapeItem = _itemInfo.index;
                imgItem.sprite = listImage.ImgShopItems[indextTape].img[indexTapeItem];
            }
            imgItem.gameObject.SetActive(true);
        }
    }

    void SetAmout(RewardItemDTO data)
    {
        // Amounts of 0 or 1 hide the label; an amount of 5 shows "x" followed by the converted
        // amount.
        if (data.Amount == 0 || data.Amount == 1)
        {
            txtAmount.gameObject.SetActive(false);
            return;
        }
        txtAmount.gameObject.SetActive(true);
        txtAmount.text = @"x" + Utils.ConvertMoneyToString(data.Amount);
    }

    void HideImage()
    {
        imgExp.gameObject.SetActive(false);
        imgGold.gameObject.SetActive(false);
        imgItem.gameObject.SetActive(false);
    }

    bool IsItem()
    {
        if (_itemInfo == null)
        {
            return false;
        }
        return true;
    }
}
