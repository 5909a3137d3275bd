/*
 * Shows where an item comes from. The source enum value indexes both the name list and the image
 * list, so both lists must follow the enum's order.
 */
using Brirovel.Common;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;

public class InventorySourceReceive : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;

    [SerializeField] private System.Collections.Generic.List<GameObject> imgs;

    private System.Collections.Generic.List<string> _names = new System.Collections.Generic.List<string> { "Cửa hàng", "Đấu trường toán học" };

    public void Init(ItemSourceEnum indexSoure)
    {
        int value = (int)indexSoure;
        txtName.text = _names[value].ToString();
        ShowImage(value);
    }

    private void ShowImage(int index)
    {
        // Every image is hidden before the chosen one is shown, so exactly one stays visible.
        foreach (GameObject _g in imgs)
        {
            _g.SetActive(false);
        }
        imgs[index].SetActive(true);
    }
}
