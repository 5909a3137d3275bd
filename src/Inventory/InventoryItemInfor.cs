/*
 * Item detail popup: SetItemData writes the item's name, amount after the TextDefault prefix,
 * description, icon and frame, and the close button only deactivates the object. Instance is set
 * in Awake so other code can reach the popup.
 */
using EduGame.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory 
{
    public class InventoryItemInfor : MonoBehaviour
    {
        public static InventoryItemInfor Instance;
        private const string TextDefault = "Số lượng : ";
        [SerializeField] private TMP_Text txtItemName;
        [SerializeField] private TMP_Text txtItemDescription;
        [SerializeField] private TMP_Text txtItemNumber;
        [SerializeField] private Image itemImage;
        [SerializeField] private Image frameImage;
        [SerializeField] private Button closeBtn;

        private void Awake()
        {
            Instance = this;
            closeBtn.onClick.AddListener(CloseClick);
        }
        public void SetItemData(Item data, Sprite itemSprite, Sprite frameSprite)
        {
            // Each write is guarded by Unity's object truth test, so unassigned fields or null
            // sprites are skipped rather than throwing.
            if (txtItemName) { txtItemName.text = data.itemName; }
            if (txtItemNumber) { txtItemNumber.text = TextDefault + data.amount.ToString(); }
            if (txtItemDescription) { txtItemDescription.text = data.description; }
            if (itemImage && itemSprite) { itemImage.sprite = itemSprite; }
            if (frameImage && frameSprite) { frameImage.sprite = frameSprite; }
        }
        private void CloseClick()
        {
            gameObject.SetActive(false);
        }
    }
}
