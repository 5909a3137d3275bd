/*
 * Labels one place an item can be obtained: the ItemSourceEnum value indexes both a Vietnamese
 * name list and an image list, and only the matching image is shown.
 */
using System.Collections.Generic;

using UnityEngine;
using TMPro;
using Brirovel.Common.Enum;
using Common;

public class ShopSourceReceive : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private List<GameObject> imgs;

    private List<string> _names = new List<string>(){
        "Cửa hàng",
        "Đấu trường toán"
    };

    public void Init(ItemSourceEnum indexSoure)
    {
        // _names has two entries, so only enum values 0 and 1 fit.
        int index = (int)indexSoure;
        txtName.text = _names[index];
        CustomLogger.LogErrorOfOther("Tester Check" + txtName.text);
        ShowImage(index);
    }
    private void ShowImage(int index)
    {
        foreach (var item in imgs)
        {
            item.SetActive(false);
        }
        imgs[index].SetActive(true);
    }
}
