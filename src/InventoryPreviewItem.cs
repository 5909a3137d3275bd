/*
 * Shows one inventory item in a preview slot. ShowItem turns the item image on, takes its sprite
 * from a table indexed by item type and then by item index, and lights the background for the
 * item's tier. HideItem turns off the image and every tier background.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPreviewItem : MonoBehaviour
{
    [Header("Image Item")]
    //Icon and img item
    [SerializeField] private Image imgItem;

    [SerializeField] private ListImage imgItems;

    //bg tier and image tier
    [SerializeField] private System.Collections.Generic.List<GameObject> bgEffects;

    [SerializeField] private GameObject icon;

    [SerializeField] private GameObject tryingObj;

    public void ShowItem(ItemInfo itemData, bool equip)
    {
        icon.SetActive(false);
        // The trying marker shows only when the item is not equipped.
        tryingObj.SetActive(!equip);
        imgItem.gameObject.SetActive(true);
        int indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        // Both indexes must be in range: the converted type picks the sprite group, and
        // itemData.index picks the sprite within it.
        imgItem.sprite = imgItems.ImgShopItems[indexItemType].img[itemData.index];

        // Clearing every background first leaves only the current tier's background on.
        HideAllEffects();
        ShowEffects((int)itemData.itemTier);
    }

    private void ShowEffects(int index)
    {
        bgEffects[index].gameObject.SetActive(true);
    }

    private void HideAllEffects()
    {
        foreach (GameObject go in bgEffects)
        {
            go.gameObject.SetActive(false);
        }
    }

    public void HideItem()
    {
        imgItem.gameObject.SetActive(false);
        HideAllEffects();
    }
}
