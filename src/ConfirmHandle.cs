using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks whether to open a locked land for its price; confirming runs the given handle.
/// </summary>
public class ConfirmHandle : MonoBehaviour
{
    [SerializeField] private TMP_Text txtContent;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;

    public void SetContent(int gold)
    {
        txtContent.text = $"MỞ KHÓA VÙNG ĐẤT VỚI {gold} VÀNG?";
        gameObject.SetActive(true);
    }

    public void SetHandle(Action onConfirm)
    {
        btnConfirm.onClick.RemoveAllListeners();
        btnConfirm.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            onConfirm?.Invoke();
        });
        btnCancel.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(() => gameObject.SetActive(false));
    }
}
