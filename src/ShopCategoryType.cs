/*
 * One shop category tab, wired to the button at its own index. Selecting it clears the shop view
 * and stores that index as the current category type. A clothes tab then opens the item panel with
 * the first sub-category shown and highlighted. Any other type hides the item list and shows a
 * status panel set to not bought.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ShopCategoryType : MonoBehaviour
{
    [SerializeField] private int index =0;
    [SerializeField] private CategoryType categoryType = CategoryType.Clothes;
    [SerializeField] private Image imgCategoryType;
    [SerializeField] private TextMeshProUGUI txtCategoryType;
    [SerializeField] private GameObject objSelected;

    [SerializeField] private List<ShopCategories> categories = new List<ShopCategories>();

    [Header("List")]
    [SerializeField] private List<Button> buttons;
    void Start()
    {
        // Only buttons[index] is hooked, so index must lie inside the buttons list.
        buttons[index].onClick.AddListener(LoadCategory);
    }
    public void LoadCategory()
    {
        // The reset comes first so the new category is drawn on a cleared view. Any item selection
        // marker from before is hidden last.
        UIShop.Instance.ResetData();
        Singleton<ShopManager>.Instance.IndexTypeCategoryCurrent = index;
        LoadData();
        if(UIShop.Instance.SelectedObj != null)
            UIShop.Instance.SelectedObj.SetActive(false);
    }

    void LoadData()
    {
        UIShop.Instance.ItemInfoCurrent = null;
        if(categoryType == CategoryType.Clothes)
        {
            UIShop.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIShop.Instance.ShowObjItemPanel();
            UIShop.Instance.ShowObjCategory();
            UIShop.Instance.HideObjStatus();
            categories[0].ShowItem();
            // All sub-category buttons go off before the first goes on, which leaves it as the
            // only highlighted one. categories must hold at least one entry.
            SetOffButtonCateogry();
            categories[0].SetOn();
        }
        else 
        {
            UIShop.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIShop.Instance.HideObjItemPanel();
            UIShop.Instance.HideObjCategory();
            UIShop.Instance.ShowObjStatus();
            UIShop.Instance.SetStatus(ShopManager.NOT_BUY);
        }
    }

    public void SetOffButtonCateogry()
    {
        foreach (ShopCategories item in categories)
        {
            item.SetOff();
        }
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
