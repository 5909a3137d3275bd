/*
 * One inventory cell: SetItemInventory shows the item's icon, tier frame and amount and keeps the
 * Item, and a click on the cell's own Button switches InventoryHandle to the window layout and
 * then shows this item's details.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EduGame.APIDataType;


namespace Inventory
{
    public class InventoryItem : MonoBehaviour
    {
        [SerializeField] private Image itemIcon;
        [SerializeField] private Image frame;
        [SerializeField] private TMP_Text txtItemNumber;

        private Item itemInvetoryData;
        private Button ItemInforBtn;

        private void Awake()
        {
            ItemInforBtn = gameObject.GetComponent<Button>();
            // Cells without a Button component get no click handler.
            ItemInforBtn?.onClick.AddListener(ItemInforClick);
        }
        private void ItemInforClick()
        {
            // The layout switch comes first; Unity defers Destroy to the end of the frame, so this
            // cell's data and sprites are still readable for ShowItemInfor after ResetInventory
            // has queued the cell for destruction.
            InventoryHandle.Instance?.ItemListDataHandle();
            if(itemInvetoryData != null)
            {
                InventoryHandle.Instance?.ShowItemInfor(itemInvetoryData, itemIcon.sprite, frame.sprite);
            }
        }
        /// <summary>
        /// itemTier indexes frameRS and index indexes itemRS directly, so a value outside its list
        /// throws.
        /// </summary>
        public void SetItemInventory(Item data, List<Sprite> itemRS, List<Sprite> frameRS)
        {
            if (itemIcon != null && itemRS[data.index])
            {
                itemIcon.sprite = itemRS[data.index];
            }
            if (frame != null && frameRS[data.itemTier])
            {
                frame.sprite = frameRS[data.itemTier];
            }
            if (txtItemNumber)
            {
                txtItemNumber.text = data.amount.ToString();
            }
            itemInvetoryData = data;
        }
    }
}
