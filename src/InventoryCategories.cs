/*
 * A clickable inventory category button. Clicking stores its item type as the inventory manager's
 * current type and then asks the inventory UI to list items. SetOn and SetOff switch its selected
 * look, and ResetPartCharacter resets every linked part change.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategories : MonoBehaviour
{
    [SerializeField]
    private ItemType itemType;
    [SerializeField]
    private GameObject objSelected;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private TextMeshProUGUI txtName;
    private Button _btn;
    [SerializeField]
    private List<PartChange> partChanges;

    private void Awake()
    {
        // A Button must sit on the same GameObject, otherwise GetComponent returns null and the
        // AddListener call throws.
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(ShowItem);
    }

    public void ShowItem()
    {
        // The shared current type is written before ShowItems is called.
        Singleton<InventoryManager>.Instance.CurrentItemType = itemType;
        UIInventory.Instance.ShowItems();
    }

    public void ResetPartCharacter()
    {
        foreach (PartChange pc in partChanges)
        {
            pc.ResetPart();
            pc.ResetIndex();
        }
    }

    public void SetOn()
    {
        objSelected.SetActive(true);
        txtName.fontStyle = TMPro.FontStyles.Bold;
    }

    public void SetOff()
    {
        objSelected.SetActive(false);
        txtName.fontStyle = TMPro.FontStyles.Normal;
    }
}
