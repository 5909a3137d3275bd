/*
 * A tab that picks a top-level inventory category. Clicking clears the inventory UI's data, turns
 * the category buttons off, highlights this tab and shows the item panel. It then sets the
 * manager's category with item type NONE, lists the items and hides the UI's selected object if
 * there is one.
 */
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategoryType : MonoBehaviour
{
    [SerializeField]
    private Image imgCategoryType;
    [SerializeField]
    private TextMeshProUGUI txtCategoryType;
    [SerializeField]
    private CategoryType categoryType = CategoryType.Clothes;
    [SerializeField]
    private GameObject objSelected;

    private Button _button;

    void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(LoadCategory);
    }

    public void LoadCategory()
    {
        UIInventory.Instance.ResetData();
        LoadData();
        if (UIInventory.Instance.SelectedObj != null)
            UIInventory.Instance.SelectedObj.SetActive(false);
    }

    private void LoadData()
    {
        // This runs before ShowSelected, so this tab's highlight is applied after the UI has
        // switched the category buttons off.
        UIInventory.Instance.SetButtonCategoryTypeOff();
        ShowSelected();
        UIInventory.Instance.ShowObjItemPanel();
        Singleton<InventoryManager>.Instance.CurrentCategoryType = categoryType;
        // The item type goes back to NONE each time a category loads, so an item type picked under
        // the previous category does not carry over.
        Singleton<InventoryManager>.Instance.CurrentItemType = ItemType.NONE;
        UIInventory.Instance.ShowItems();
    }

    public void ShowSelected()
    {
        objSelected.SetActive(true);
        txtCategoryType.color = Color.white;
        txtCategoryType.fontStyle = FontStyles.Bold;
    }

    public void HideSelected()
    {
        objSelected.SetActive(false);
        txtCategoryType.color = Color.black;
        txtCategoryType.fontStyle = FontStyles.Normal;
    }
}
