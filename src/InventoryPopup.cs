/*
 * Modal popup showing a message, a gold amount and either Close alone or Buy plus Close. Init
 * activates the object and fills all three parts, while Start wires the click handlers. Update
 * maps the Return key to Buy when it is visible and to Close otherwise, so keyboard and mouse go
 * through the same onClick listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPopup : MonoBehaviour
{
    [SerializeField]
    private Button btnClose = default;
    [SerializeField]
    private Button btnBuy = default;

    [SerializeField]
    private TextMeshProUGUI txtGold = default;

    [SerializeField]
    private TextMeshProUGUI txtContent = default;

    public delegate void Handle();
    private Handle _handle;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnBuy.onClick.AddListener(OnClickBuy);
    }

    public void Init(string text, int gold , bool isBuy)
    {
        gameObject.SetActive(true);

        SetContent(text);

        SetGold(gold);

        ShowButton(isBuy);
    }

    public void ShowButton(bool isBuy)
    {
        // Close is always shown; isBuy only decides whether Buy appears.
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

    public void SetGold(int gold)
    {
        // Zero is written directly because the "#,#" format yields an empty string for 0.
        if (gold == 0)
        {
            txtGold.text = gold.ToString();
        }
        else
        {
            // Groups thousands and swaps commas for dots, e.g. 1234567 becomes "1.234.567" when
            // the current culture groups with commas.
            txtGold.text = $"{string.Format("{0:#,#}", gold).Replace(",", ".") }";
        }

    }

    public void SetContent(string content)
    {
        txtContent.text = content;
    }

    void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    void OnClickBuy()
    {
    }

    public void SetHandle(Handle handle)
    {
        _handle = handle;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // activeInHierarchy also reflects parent objects, so Buy counts only when it is
            // actually visible.
            if (btnBuy.gameObject.activeInHierarchy)
            {
                // Invoking onClick runs the same listeners as a real click.
                btnBuy.onClick.Invoke();
            }
            else
            {
                btnClose.onClick.Invoke();
            }
        }
    }
}
