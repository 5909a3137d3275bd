/*
 * One reward cell in a post, shown as an item icon, a gold icon or an exp icon, each with an
 * amount and a background chosen by tier. Init looks the sprite up in the profile UI's shop image
 * table. The row comes from the item type and the column from the item's index.
 */
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class PostItem : MonoBehaviour
{
    [SerializeField] private Image imgItem;
    [SerializeField] private Image imgExp;
    [SerializeField] private Image imgGold;
    [SerializeField] private Image imgBgCommon;
    [SerializeField] private Image imgBgUnCommon;
    [SerializeField] private Image imgBgRare;
    [SerializeField] private Text txtAmount;

    public void Init(ItemInfo itemInfo)
    {
        if (itemInfo.itemType == ItemType.TICKET)
        {
            // Tickets need their index converted through the inventory manager; every other type
            // uses itemInfo.index directly as the column.
            var i = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
            var j = Singleton<InventoryManager>.Instance.ConvertTiketToIndex(itemInfo.index);
            imgItem.sprite = UIProfile.Instance.listImageItem.ImgShopItems[i].img[j];
        }
        else
        {
            
            var i = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
            imgItem.sprite = UIProfile.Instance.listImageItem.ImgShopItems[i].img[itemInfo.index];
        }
        
        SetBg(itemInfo.itemTier);

        txtAmount.gameObject.SetActive(true);
        txtAmount.text = itemInfo.amount.ToString();
    }

    public void InitGold(int gold)
    {
        imgItem.gameObject.SetActive(false);
        imgGold.gameObject.SetActive(true);
        
        txtAmount.gameObject.SetActive(true);
        txtAmount.text = gold.ToString();
        
        // Gold always takes the uncommon background, and exp takes the common one.
        SetBg(ItemTier.UNCOMMON);
    }
    
    public void InitExp(int exp)
    {
        imgItem.gameObject.SetActive(false);
        imgExp.gameObject.SetActive(true);
        
        txtAmount.gameObject.SetActive(true);
        txtAmount.text = exp.ToString();
        
        SetBg(ItemTier.COMMON);
    }

    private void SetBg(ItemTier itemTier)
    {
        // Only ever turns a background on, never off, so each cell expects a single init on a
        // fresh instance, as ActionPost provides. EPIC, MYTHICAL and LEGENDARY show no background,
        // and unlisted values fall back to common.
        switch (itemTier)
        {
            case ItemTier.COMMON:
                imgBgCommon.gameObject.SetActive(true);
                break;
            case ItemTier.UNCOMMON:
                imgBgUnCommon.gameObject.SetActive(true);
                break;
            case ItemTier.RARE:
                imgBgRare.gameObject.SetActive(true);
                break;
            case ItemTier.EPIC:
                break;
            case ItemTier.MYTHICAL:
                break;
            case ItemTier.LEGENDARY:
                break;
            default:
                imgBgCommon.gameObject.SetActive(true);
                break;
        }
    }
}
