/*
 * Shows one inventory item in a profile preview slot, taking its sprite from an image table picked
 * by item type and lighting the background effect for its tier. ShowItem hides the placeholder
 * icon and clears all effects before lighting one, so only one stays on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePreviewItem : MonoBehaviour
{
    [Header("Image Item")]
    [SerializeField]
    Image imgItem;

    [SerializeField]
    Common.ListImage imgItems;

    [SerializeField]
    System.Collections.Generic.List<GameObject> bgEffects;

    [SerializeField]
    private GameObject icon;

    private void Start()
    {
    }


    public void ShowItem(ItemInfo itemData)
    {
        icon.SetActive(false);
        imgItem.gameObject.SetActive(true);
        int indexImg = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        imgItem.sprite = imgItems.ImgShopItems[indexImg].img[itemData.index];
        HideAllEffects();
        // The tier's enum value is the index into bgEffects, so the list needs an entry for every
        // tier value.
        ShowEffects((int)itemData.itemTier);
    }


    private void ShowEffects(int index)
    {
        bgEffects[index].gameObject.SetActive(true);
    }
    private void HideAllEffects()
    {
        foreach (var effect in bgEffects)
        {
            effect.gameObject.SetActive(false);
        }
    }
    public void HideItem()
    {
        imgItem.gameObject.SetActive(false);
        HideAllEffects();
    }
}
