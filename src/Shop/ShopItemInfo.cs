/*
 * Fills the item detail panel and handles buying from it. Init shows a given ItemInfo, including
 * where the item can be obtained, with stats compared against the body position's defaults.
 * InitOwnerData fetches the owned item for a type from UIShop and fills the same fields, without
 * source slots and with comparison off. The buy button checks the player's gold from Config
 * against the price, hands UIShop the item, and opens either a confirm or a cannot-buy popup. The
 * source panel and the buy button are shown alternately, and re-enabling the panel returns it to
 * the buy view.
 */
using System;
using System.Collections.Generic;
using Common;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
    public class ShopItemInfo : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private TextMeshProUGUI txtType;
        [SerializeField] private TextMeshProUGUI txtLevel;
        [SerializeField] private TextMeshProUGUI txtWeight;
        [SerializeField] private TextMeshProUGUI txtReliability;
        [SerializeField] private Text txtGold;
        [SerializeField] private TextMeshProUGUI txtDescription;

        [Header("GameObjet")] [SerializeField] private GameObject objHot;
        [SerializeField] private GameObject objNew;
        [SerializeField] private GameObject objSourceReceive;
        [SerializeField] private ShopStatsItem statsItem;

        [Header("Button")] [SerializeField] private Button btnBuy;
        [SerializeField] private Button btnSendGift;
        [SerializeField] private Button btnOpenSourceReceive;
        [SerializeField] private Button btnHideSourceReceive;

        [Header("List")] [SerializeField] private List<ShopSourceReceive> sourceReceives;
        [SerializeField] private List<GameObject> backgrounds;
        
        [Header("Image")]
        [SerializeField]
        private Image imgItem;

        [SerializeField] private ListImage imgItems;

        [SerializeField] private RectTransform content;
        
        private int _statsLucky;
        private int _statsStrength;
        private int _statsIntelligence;
        private int _statsReliability;

        /// <summary>
        /// Set by Init or InitOwnerData and read by CanBuy and OnClickBuy, so one of those must run
        /// before the buy button is pressed.
        /// </summary>
        private ItemInfo _itemInfo;

        private void Start()
        {
            // RemoveAllListeners clears runtime listeners before OnClickBuy is added, so it is
            // attached once. The gift button is made non-interactive.
            btnBuy?.onClick.RemoveAllListeners();
            btnBuy?.onClick.AddListener(OnClickBuy);
            if (btnSendGift !=null) btnSendGift.interactable = false;

            btnOpenSourceReceive?.onClick.AddListener(ShowSourceReceive);
            btnHideSourceReceive?.onClick.AddListener(HideSourceReceive);
        }

        private void OnEnable()
        {
            // Invoking the hide button's click resets the panel to the buy view each time it is
            // enabled. On the first activation Unity calls OnEnable before Start, so the listener
            // added in Start is not attached yet.
            btnHideSourceReceive?.onClick.Invoke();
        }

        public void Init(ItemInfo itemInfo)
        {
            _itemInfo = itemInfo;
            var index = ShopManager.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
            imgItem.sprite = imgItems.ImgShopItems[index].img[itemInfo.index];
            txtName.text = itemInfo.name;
            SetType(_itemInfo.categoryType, _itemInfo.itemType);
            SetDescription(itemInfo.description);
            SetLevel(itemInfo.level);
            SetReliability(itemInfo.customAttribute);
            SetSourceReceive(itemInfo.itemSources);
            SetGold(itemInfo.gold);
            
            SetTier(itemInfo.itemTier);
            SetStats(itemInfo.customAttribute, itemInfo.itemType);
        }

        public void InitOwnerData(ItemType itemType)
        {
            // Unlike Init, this path does not call SetSourceReceive, so the source slots keep what
            // the last Init set. Stats are shown without comparison.
            _itemInfo = UIShop.Instance.GetOwnerItemInfo(itemType);
            var index = ShopManager.Instance.ConvertItemTypeToIndex(_itemInfo.itemType);
            imgItem.sprite = imgItems.ImgShopItems[index].img[_itemInfo.index];
            txtName.text = _itemInfo.name;
            SetType(_itemInfo.categoryType, _itemInfo.itemType);
            SetDescription(_itemInfo.description);
            SetLevel(_itemInfo.level);
            SetReliability(_itemInfo.customAttribute);
            SetGold(_itemInfo.gold);
            
            SetTier(_itemInfo.itemTier);
            SetStats(_itemInfo.customAttribute, _itemInfo.itemType, false);
        }

        private void SetReliability(Dictionary<string, object> customAttribute)
        {
            customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out var reliability);

            // The value is shown as value/value, e.g. 50 appears as 50/50. A missing key leaves
            // the previous text unchanged.
            if (reliability != null)
            {
                txtReliability.text =
                    "Độ bền: <b>" + reliability + "/" + reliability + "</b>";
            }
        }

        private void SetType(CategoryType categoryType, ItemType itemType)
        {
            // Both enum values are used as indexes into the name arrays, so each must be within
            // its array's length.
            txtType.text = "Loại: <b>" + imgItems.NameCategoryType[(int)categoryType]+"-"+imgItems.NameItemType[(int)itemType]+"</b>";
        }

        private void SetDescription(string description)
        {
            txtDescription.text = description;
        }

        private void SetLevel(int level)
        {
            txtLevel.text = "Cấp: <b>" + level + "</b>";
        }

        private void SetSourceReceive(List<ItemSourceEnum> sources)
        {
            // Slot i is shown only when some source's enum value equals i. For example, sources
            // with values 0 and 2 show slots 0 and 2 and hide the rest. A value with no slot is
            // ignored, and a duplicate source calls Init twice on the same slot.
            for (int i = 0; i < sourceReceives.Count; i++)
            {
                var itemSourceRaceive = sourceReceives[i];
                itemSourceRaceive.gameObject.SetActive(false);
                
                foreach (var source in sources)
                {
                    if (((int)source).Equals(i))
                    {
                        itemSourceRaceive.gameObject.SetActive(true);
                        itemSourceRaceive.Init(source);
                    }
                }
            }
        }

        /// <summary>
        /// A missing stat counts as 0, and a missing default counts as 0. Each difference
        /// is the item stat minus the default, e.g. a stat of 8 against a default of 10 gives 2
        /// with a false flag.
        /// </summary>
        private void SetStats(Dictionary<string, object> customAttribute, ItemType itemType, bool compare = true)
        {
            var bodyPosition = SkinManager.Instance.ConvertItemTypeToBodyPos(itemType);
            // Defaults are looked up by body position, so item types that map to the same position
            // share one baseline.
            var statsDefault = UIShop.Instance.GetStatsDefault(bodyPosition);

            customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
            customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
            customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligence);

            statsDefault.TryGetValue(ShopManager.STATS_LUCKY, out var luckyDefault);
            statsDefault.TryGetValue(ShopManager.STATS_STRENGTH, out var strengthDefault);
            statsDefault.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligenceDefault);

            _statsLucky = 0;
            _statsStrength = 0;
            _statsIntelligence = 0;
            
            if (lucky != null)
            {
                _statsLucky = System.Convert.ToInt32(lucky);
            }
            
            if (strength != null)
            {
                _statsStrength = System.Convert.ToInt32(strength);
            }

            if (intelligence != null)
            {
                _statsIntelligence = System.Convert.ToInt32(intelligence);
            }

            // For example, 15 against a default of 10 gives 5 with a true flag, and equal values
            // give 0 with true.
            var cLucky = _statsLucky - System.Convert.ToInt32(luckyDefault);
            var cStrength = _statsStrength - System.Convert.ToInt32(strengthDefault);
            var cIntelligence = _statsIntelligence - System.Convert.ToInt32(intelligenceDefault);
            
            var isLucky = cLucky < 0 ? !true : true;
            var isStrength = cStrength < 0 ? !true : true;
            var isIntelligence = cIntelligence < 0 ? !true : true;
            
            // Slots 0 to 2 are luck, strength and intelligence; reliability is shown only through
            // SetReliability. The compare flag is passed on unchanged.
            statsItem.Init(0, _statsLucky, Math.Abs(cLucky), isLucky, compare);
            statsItem.Init(1, _statsStrength, Math.Abs(cStrength), isStrength, compare);
            statsItem.Init(2, _statsIntelligence, Math.Abs(cIntelligence), isIntelligence, compare);
        }

        private void SetGold(long? gold)
        {
            // Zero is written with ToString because "#,#" prints nothing for 0. Other prices are
            // grouped with dots, e.g. 25000 gives 25.000 under comma grouping.
            if (gold == 0)
            {
                txtGold.text = gold.ToString();
            }
            else
            {
                txtGold.text =
                    $"{gold:#,#}".Replace(",", ".");
            }
        }

        private void SetNew(bool isNew)
        {
            if (isNew)
            {
                objNew.gameObject.SetActive(true);
            }
            else
            {
                objNew.gameObject.SetActive(false);
            }
        }

        private void SetHot(bool isHot)
        {
            if (isHot)
            {
                // A hot item hides the New badge, so Hot wins when both apply.
                objNew.gameObject.SetActive(false);
                objHot.gameObject.SetActive(true);
            }
            else
            {
                objHot.gameObject.SetActive(false);
            }
        }

        private void SetTier(ItemTier itemTier)
        {
            var tier = (int) itemTier;

            foreach (var background in backgrounds)
            {
                background.SetActive(false);
            }

            // The tier's integer value indexes backgrounds and must be below its count.
            backgrounds[tier].SetActive(true);
        }

        private bool CanBuy()
        {
            var gold = Config.Instance.Gold;
            // Buying needs a non-negative balance of at least the price, e.g. 500 gold buys a
            // 300-gold item but not a 600-gold one. A comparison with a null price is false.
            return gold >= 0 && gold >= _itemInfo.gold;
        }

        private void OnClickBuy()
        {
            var isBuy = CanBuy();
            if (isBuy)
            {
                // The item is handed to UIShop before the confirm popup opens. The price is passed
                // as an int.
                UIShop.Instance.SetItemBuy(_itemInfo);
                UIShop.Instance.ShowPopup(ShopManager.CONFIRM_BUY, (int) _itemInfo.gold, isBuy);
            }
            else
            {
                UIShop.Instance.ShowPopup(ShopManager.CAN_NOT_BUY, (int) _itemInfo.gold, isBuy);
            }
        }

        private void ShowSourceReceive()
        {
            // The source panel and the buy button are shown as alternatives.
            objSourceReceive.gameObject.SetActive(true);
            btnBuy.gameObject.SetActive(false);
        }

        private void HideSourceReceive()
        {
            objSourceReceive.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(true);
        }
    }
}
