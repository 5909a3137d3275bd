/*
 * A shop dialog that shows a message and a price, with an optional buy button. Init opens it and
 * picks whether buying is offered. The buy button forwards to UIShop.BuyItem, close only hides the
 * dialog, and the Enter key acts as buy while buy is visible and as close otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Common;
using static API;

public class ShopPopup : MonoBehaviour
{
    public delegate void Handle();
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtContent;
    private Handle _handle;
    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnBuy.onClick.AddListener(OnClickBuy);
    }
    public void Init(string text, long gold, bool isBuy)
    {
        gameObject.SetActive(true);
        SetContent(text);
        SetGold(gold);
        ShowButton(isBuy);
    }
    /// <summary>
    /// The close button is shown in both cases; only the buy button depends on isBuy.
    /// </summary>
    public void ShowButton(bool isBuy)
    {
        if (isBuy)
        {
            btnBuy.gameObject.SetActive(true);
            btnClose.gameObject.SetActive(true);
        }
        else
        {
            btnBuy.gameObject.SetActive(false);
            btnClose.gameObject.SetActive(true);
        }
    }
    public void SetGold(long gold)
    {
        // The "#,#" custom format prints an empty string for zero, so zero is written out
        // directly.
        if (gold == 0)
        {
            txtGold.text = gold.ToString();
            return;
        }
        // Adds thousands grouping, then turns commas into dots. With a comma-separator culture,
        // 1234567 becomes "1.234.567".
        txtGold.text = string.Format("{0:#,#}", gold).Replace(",", ".");
    }
    public void SetContent(string content)
    {
        txtContent.text = content;
    }
    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }
    private void OnClickBuy()
    {
        Shop.UIShop.Instance.BuyItem();
    }
    public void SetHandle(Handle handle)
    {
        _handle = handle;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Invoking onClick runs the same listeners a mouse click would.
            if (btnBuy.gameObject.activeInHierarchy)
            {
                btnBuy.onClick.Invoke();
            }
            else
            {
                btnClose.onClick.Invoke();
            }
        }
    }
}
