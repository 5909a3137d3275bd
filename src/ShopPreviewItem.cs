/*
 * Shows the preview of one shop item. The sprite is looked up in the ListImage table by item-type
 * slot and item index, and one background effect matching the item's tier is lit. A try-on marker
 * shows when the player does not own the item.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPreviewItem : MonoBehaviour
{
    [Header("Image Item")]
    [SerializeField] private Image imgItem;
    [SerializeField] private ListImage imgItems;
    [SerializeField] private List<GameObject> bgEffects;

    [SerializeField] private GameObject icon;
    [SerializeField] private GameObject tryingObj;
    void Start()
    {

    }
    public void ShowItem(ItemInfo itemData, bool isOwner)
    {
        icon.SetActive(false);
        imgItem.gameObject.SetActive(true);
        tryingObj.SetActive(!isOwner);
        int index = ShopManager.Instance.ConvertItemTypeToIndex(itemData.itemType);
        // The row comes from the item type shifted down by one and the column from itemData.index,
        // so both tables must be laid out in that order.
        imgItem.sprite = imgItems.ImgShopItems[index].img[itemData.index];
        HideAllEffects();
        // The tier's numeric value indexes bgEffects, so that list must follow the ItemTier order.
        ShowEffects((int)itemData.itemTier);
    }
    private void ShowEffects(int index)
    {
        bgEffects[index].gameObject.SetActive(true);
    }
    private void HideAllEffects()
    {
        foreach (var item in bgEffects)
        {
            item.gameObject.SetActive(false);
        }
    }
    public void HideItem()
    {
        tryingObj.SetActive(false);
        imgItem.gameObject.SetActive(false);
        HideAllEffects();
    }
}
