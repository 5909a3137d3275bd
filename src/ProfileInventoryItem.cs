/*
 * Draws one inventory cell: a filled cell picks its sprite from ListImage by item type and index
 * and switches on the background for its tier, and a blank cell hides both and shows a
 * placeholder.
 */
using Common;
using Brirovel.Common.Enum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileInventoryItem : MonoBehaviour
{
    [SerializeField] private GameObject bgBlank;
    [SerializeField] private Image img;
    [SerializeField] private List<GameObject> backgrounds;
    [SerializeField] private ListImage listImg;

    public void Init(ItemInfo itemInfo)
    {
        HideBgBlank();
        ShowImage();
        int typeIndex = InventoryManager.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
        if (itemInfo.itemType == ItemType.TICKET)
        {
            // Ticket items convert their index through InventoryManager before choosing a sprite;
            // other types use it directly.
            img.sprite = listImg.ImgShopItems[typeIndex].img[InventoryManager.Instance.ConvertTiketToIndex(itemInfo.index)];
        }
        else
        {
            img.sprite = listImg.ImgShopItems[typeIndex].img[itemInfo.index];
        }
        SetBackGrounds(itemInfo.itemTier);
    }

    public void Init()
    {
        HideImage();
        HideBackground();
        ShowBgBlank();
    }

    /// <summary>
    /// The tier's enum value is the background list index, so the list order must follow ItemTier.
    /// </summary>
    void SetBackGrounds(ItemTier tier)
    {
        int indexBG = (int)tier;

        HideBackground();
        backgrounds[indexBG].SetActive(true);
    }

    void HideBackground()
    {
        foreach (var item in backgrounds)
        {
            item.SetActive(false);
        }
    }

    void ShowImage()
    {
        img.gameObject.SetActive(true);
    }

    void HideImage()
    {
        img.gameObject.SetActive(false);
    }

    void ShowBgBlank()
    {
        bgBlank.SetActive(true);
    }

    void HideBgBlank()
    {
        bgBlank.SetActive(false);
    }
}
