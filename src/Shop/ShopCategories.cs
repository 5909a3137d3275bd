/*
 * A category tab for the shop. Pressing its button highlights this tab, switches UIShop and
 * ShopManager to the tab's item type, and loads that type's list from ShopManager into the
 * scroller. Tabs coordinate only through the UIShop singleton, which turns the category buttons
 * off before this tab turns itself back on. ShowItem also clears UIShop's current item, so a
 * selection does not carry over between tabs. Further helpers spawn item tiles under content, sort
 * ShopManager's lists by tier, and clear tiles and the scroll position.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Shop
{
    public class ShopCategories : MonoBehaviour
    {
        [SerializeField] private ItemType itemType;
        [SerializeField] private GameObject objSelected;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private Transform content;

        [SerializeField]
        private ShopItem shopItem;

        [SerializeField] private Scrollbar scrollbar;

        public bool IsResetScroll { get; set; } = true;
        private ShopItem _curShopItem;
        

        private Button _btn;

        private void Awake()
        {
            // A Button must be on the same GameObject. Without one, GetComponent returns null and
            // AddListener throws.
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(ShowItem);
        }

        public void ShowItem()
        {
            UIShop.Instance.ItemInfoCurrent = null;
            ShowStatusButton();

            // Each case writes a fixed index (NONE 0 through FOOT 4) alongside the matching
            // CurrentType and list, keeping the three in step.
            switch (itemType)
            {
                case ItemType.NONE:
                    ShopManager.Instance.IndexCategory = 0;
                    UIShop.Instance.CurrentType = ItemType.NONE;
                    
                    var shopClothesDatas = ShopManager.Instance.ShopClothesDatas;
                    UIShop.Instance.LoadItemsToScroller(shopClothesDatas);
                    
                    break;
                case ItemType.HEAD:
                    ShopManager.Instance.IndexCategory = 1;
                    UIShop.Instance.CurrentType = ItemType.HEAD;
                    UIShop.Instance.LoadItemsToScroller(ShopManager.Instance.ShopHeadDatas);
                    break;
                case ItemType.UPPER_BODY:
                    ShopManager.Instance.IndexCategory = 2;
                    UIShop.Instance.CurrentType = ItemType.UPPER_BODY;
                    UIShop.Instance.LoadItemsToScroller(ShopManager.Instance.ShopUpperBodyDatas);
                    break;
                case ItemType.LOWER_BODY:
                    ShopManager.Instance.IndexCategory = 3;
                    UIShop.Instance.CurrentType = ItemType.LOWER_BODY;
                    UIShop.Instance.LoadItemsToScroller(ShopManager.Instance.ShopLowerBodyDatas);
                    break;
                case ItemType.FOOT:
                    ShopManager.Instance.IndexCategory = 4;
                    UIShop.Instance.CurrentType = ItemType.FOOT;
                    UIShop.Instance.LoadItemsToScroller(ShopManager.Instance.ShopFootDatas);
                    break;
                default:
                    // Any other type loads no list. It shows the item panel, hides the status view
                    // and removes the remembered tile's highlight.
                    CheckBuyAll();
                    ResetTab();
                    break;
            }
        }

        private void SpawnItem(ItemType itemType, List<ItemInfo> shopDatas)
        {
            ShopManager.Instance.ConvertTypeToIndexPos(itemType);
            foreach (var shopData in shopDatas)
            {
                // Items already received get no tile.
                if (shopData.received == true) continue;
                var shop = Instantiate(shopItem, content);
                // Only a tile whose itemId equals UIShop's current item is highlighted. If several
                // match, _curShopItem ends as the last one.
                if (UIShop.Instance.ItemInfoCurrent != null && UIShop.Instance.ItemInfoCurrent.itemId.Equals(shopData.itemId))
                {
                    shop.ShowObjSelected();
                    _curShopItem = shop;
                }
                
            }
        }

        public void CheckBuyAll()
        {
            UIShop.Instance.ShowObjItemPanel();
            UIShop.Instance.HideObjStatus();
        }

        private void ResetTab()
        {
            // _curShopItem stays null until SpawnItem highlights a tile, so nothing happens before
            // then.
            if (_curShopItem != null)
            {
                _curShopItem.HideObjSelected();
            }
        }

        private void SortShopItem()
        {
            SortList(ShopManager.Instance.ShopClothesDatas);
            SortList(ShopManager.Instance.ShopHeadDatas);
            SortList(ShopManager.Instance.ShopUpperBodyDatas);
            SortList(ShopManager.Instance.ShopLowerBodyDatas);
            SortList(ShopManager.Instance.ShopFootDatas);
        }

        private void SortList(List<ItemInfo> listItem)
        {
            // Sorts ascending by tier, e.g. tiers 2, 0, 1 become 0, 1, 2. List.Sort is not stable,
            // so items of equal tier may change places.
            listItem.Sort((p, q) => p.itemTier.CompareTo(q.itemTier));
        }


        public void HideObjSelected(ItemInfo shopItemInfo)
        {
            
        }

        private void ResetCatergories()
        {
            ResetScroll();
            // By default GetComponentsInChildren skips inactive objects, so hidden tiles are left
            // alone. Destroy takes effect at the end of the frame.
            var items = content.GetComponentsInChildren<ShopItem>();
            if (items == null) return;

            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }
        }

        private void ResetScroll()
        {
            // Setting IsResetScroll to false keeps the position for one reset only. That call
            // skips the move and re-arms the flag, so the next call sets the scrollbar to 1 again.
            if (IsResetScroll)
            {
                scrollbar.value = 1;
                return;
            }

            IsResetScroll = true;
        }
        
        public void ResetPartCharacter()
        {
        }

        private void ShowStatusButton()
        {
            // SetOn runs after the global off-switch, so this tab stays lit even if that call
            // turned it off too.
            UIShop.Instance.SetButtonCategoryOff();
            SetOn();
        }

        public void SetOn()
        {
            objSelected.SetActive(true);
            txtName.fontStyle = FontStyles.Bold;
        }

        public void SetOff()
        {
            objSelected.SetActive(false);
            txtName.fontStyle = FontStyles.Normal;
        }
    }
}
