/*
 * Drives the inventory screen: the filter buttons reset the grid and request data,
 * ItemListDataHandle(List<Item>) fills inventory1 with one InventoryItem per entry padded with
 * empty cells up to CAPACITY_INVENTORY, and SetInventoryUI switches between a full grid and a
 * window layout where inventory2 is shown beside the item detail panel. Clicking an item calls the
 * parameterless ItemListDataHandle, which moves the grid's children under inventory2, and then
 * ShowItemInfor fills the detail panel. curMode records the last layout set, and the static
 * Instance is how InventoryItem reaches this component.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EduGame.APIDataType;

namespace Inventory
{
    public class InventoryHandle : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so the most recently awakened instance is the one InventoryItem forwards
        /// its clicks to.
        /// </summary>
        public static InventoryHandle Instance;
        [SerializeField] private Button AllBtn;
        [SerializeField] private Button fashionBtn;
        [SerializeField] private Button backBtn;
        [SerializeField] private Button otherBtn;
        [SerializeField] private InventoryItem ItemInventorySample;
        [SerializeField] private GameObject EmptyCell;
        [SerializeField] private Transform inventory1;/// kho do
        [SerializeField] private Transform inventory2; /// kho do hien thi o ben shop
        [SerializeField] private GameObject itemInfor;// thu nho
        /// <summary>
        /// Indexed by Item.index, and FrameRs by Item.itemTier, inside
        /// InventoryItem.SetItemInventory.
        /// </summary>
        [SerializeField] private List<Sprite> itemImageRs = new List<Sprite>();
        [SerializeField] private List<Sprite> FrameRs = new List<Sprite>();
        [SerializeField] private Image itemSelectIcon;
        [SerializeField] private Image SelectFrame;
        [SerializeField] private TMP_Text txtItemSelectNumber;
        [SerializeField] private TMP_Text txtDescription;
        [SerializeField] private TMP_Text txtItemName;

        /// <summary>
        /// Starts as UNKNOW, so the parameterless ItemListDataHandle does nothing until
        /// SetInventoryUI(FULL) has run; OnEnable makes that happen through the All button.
        /// </summary>
        private INVENTORY_MODE curMode = INVENTORY_MODE.UNKNOW;
        /// <summary>
        /// Number of cells the grid is padded to: with 12 items EmptyCellSpawer adds 18 empty
        /// cells, with 30 or more it adds none.
        /// </summary>
        private const int CAPACITY_INVENTORY = 30;
        private const string TEXT_DEFAULT = "Số lượng : ";
        private void Awake()
        {
            Instance = this;
            Singleton<LoadingManager>.Instance.Hide();
            // Listeners are added once here rather than in OnEnable, so re-enabling the screen
            // does not stack duplicate handlers.
            AllBtn.onClick.AddListener(AllBtnClick);
            otherBtn.onClick.AddListener(OtherBtnClick);
            fashionBtn.onClick.AddListener(FashionBtnClick);
            backBtn.onClick.AddListener(BackBtnClick);
        }
        private void BackBtnClick()
        {
            // nameof(Inventory) evaluates to the namespace name "Inventory", which is the scene
            // name passed for removal.
            Singleton<SceneBase>.Instance.RemoveScene(nameof(Inventory));
            Singleton<Config>.Instance.SetNotUseKeyCode();
        }
        private void OnEnable()
        {
            // Invoking the All button's onClick runs AllBtnClick, so every time the screen is
            // enabled the grid goes back to the full layout and the inventory is requested again.
            AllBtn.onClick.Invoke();
        }
        private void AllBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);
            // SetInventoryUI has already queued the old item cells for destruction before the
            // request goes out.
            API.GetInventory();
        }
        private void OtherBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);
            API.GetInventory();
        }
        private void FashionBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);            
            // No request is made here; the grid is reset and padded with all 30 empty cells.
            EmptyCellSpawer(0);
        }

        /// Logic 
        public void ItemListDataHandle(List<Item> dataList)
        {
            // Each entry becomes one cell in list order; a null list throws at the foreach.
            foreach (Item item in dataList)
            {
                ItemDataHandle(item);

            }
            // Pads with CAPACITY_INVENTORY minus the list's count, e.g. 7 items add 23 empty
            // cells.
            EmptyCellSpawer(dataList.Count);
        }
        public void ItemListDataHandle()
        {
            // Acts only in the full layout, so further item clicks while in the window layout
            // leave the children where they are.
            if (curMode == INVENTORY_MODE.FULL)
            {
                SetInventoryUI(INVENTORY_MODE.WINDOW);
                // Each SetParent detaches the first child from inventory1, which is why the loop
                // ends; item cells and empty cells are moved alike, keeping their order.
                while (inventory1.childCount > 0)
                {
                    inventory1.GetChild(0).SetParent(inventory2); 
                }
            }
        }

        private void ItemDataHandle(Item data)
        {
             InventoryItem newInventoryItem =  InventoryItemSpawer();
            // The ButtonStatusControl is looked up on inventory1 itself; if either component is
            // missing the cell is still filled but not added to btns.
            ButtonStatusControl buttonStatusControl = inventory1.GetComponent<ButtonStatusControl>();
            ButtonStatus buttonStatus = newInventoryItem.gameObject.GetComponent<ButtonStatus>();
            if(buttonStatus != null && buttonStatusControl != null)
            {
                buttonStatus.SetButtonStatusControl(buttonStatusControl);
                buttonStatusControl.btns.Add(buttonStatus);
            }
            newInventoryItem.SetItemInventory(data, itemImageRs, FrameRs);
        }
        private InventoryItem InventoryItemSpawer()
        {
            return Instantiate(ItemInventorySample, inventory1.transform);
        }
        public void EmptyCellSpawer(int ItemNumber)
        {
            // Counts at or above capacity skip padding, since the loop bound would be zero or
            // negative.
            if (ItemNumber < CAPACITY_INVENTORY)
            {
                for (int i = 0; i < CAPACITY_INVENTORY - ItemNumber; ++i)
                {
                    Instantiate(EmptyCell, inventory1.transform);
                }
            }
        }

        /// Reset
        private void ResetInventory()
        {
            // Searches the whole scene for active InventoryItem components, so cells under
            // inventory2 are destroyed too, not only those under inventory1.
            InventoryItem[] inventoryItems = FindObjectsOfType<InventoryItem>();
            if (inventoryItems != null)
            {
                foreach (InventoryItem inventoryItem in inventoryItems)
                {
                    ButtonStatusControl buttonStatusControl = inventory1.GetComponent<ButtonStatusControl>();
                    ButtonStatus buttonStatus = inventoryItem.gameObject.GetComponent<ButtonStatus>();
                    if(buttonStatus != null && buttonStatusControl != null)
                    {
                        // Removed from btns before Destroy so the list keeps no reference to a
                        // destroyed button.
                        buttonStatusControl.btns.Remove(buttonStatus);
                    }
                    Destroy(inventoryItem.gameObject);
                }
            }
        }
        /// Logic
        public void ShowItemInfor(Item data, Sprite itemImage, Sprite frame)
        {
            // Detail elements are shown before being filled; each is written only when its target
            // exists, and a null sprite leaves the previous one in place.
            SetHideItemInfor(false);
            if (itemSelectIcon != null && itemImage != null)
            {
                itemSelectIcon.sprite = itemImage;
            }
            if (frame != null && SelectFrame != null)
            {
                SelectFrame.sprite = frame;
            }
            if (txtItemSelectNumber)
            {
                // TextMeshPro rich text colours only the amount white after the TEXT_DEFAULT
                // prefix; data must not be null here.
                txtItemSelectNumber.text = TEXT_DEFAULT + "<color=white>" + data.amount.ToString() + "</color>";
            }
            if (txtDescription != null)
            {
                txtDescription.text = data.description;
            }
            if (txtItemName != null)
            {
                txtItemName.text = data.itemName;
            }
        }

        private void SetHideItemInfor(bool isHide)
        {
            // The frame and name are toggled through their parent objects, the description and
            // amount text directly.
            SelectFrame?.transform.parent?.gameObject.SetActive(!isHide);
            txtDescription?.gameObject.SetActive(!isHide);
            txtItemSelectNumber?.gameObject.SetActive(!isHide);
            txtItemName?.transform.parent?.gameObject.SetActive(!isHide);
        }

        public void SetInventoryUI(INVENTORY_MODE mode)
        {
            // FULL and WINDOW each show exactly one of the two grids by toggling each grid's
            // grandparent object; any other value changes no visibility but still resets.
            switch (mode)
            {
                case INVENTORY_MODE.FULL:
                    itemInfor.SetActive(false);
                    inventory1.parent.parent.gameObject.SetActive(true);
                    inventory2.parent.parent.gameObject.SetActive(false);
                    break;
                case INVENTORY_MODE.WINDOW:
                    itemInfor.SetActive(true);
                    inventory1.parent.parent.gameObject.SetActive(false);
                    inventory2.parent.parent.gameObject.SetActive(true);
                    break;
            }
            // Runs on every mode change, destroying all current item cells before curMode is
            // stored.
            ResetInventory();
            curMode = mode;
        }
    }
}
