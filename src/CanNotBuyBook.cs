/*
 * A one-button notice dialog that shows a gold amount and a message set through SetGold and
 * SetContents. Its cancel button is focused when enabled, and clicking it or pressing Return hides
 * the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanNotBuyBook : MonoBehaviour
{
    [SerializeField] Button cancelBtn;
    [SerializeField] TMP_Text gold;
    [SerializeField] TMP_Text contents;
    // Start is called before the first frame update
    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);
    }
    private void OnEnable()
    {
        cancelBtn?.Select();
    }
    void Cancel()
    {
        gameObject.SetActive(false);
    }
    public void SetGold(int gol)
    {
        gold.text = gol.ToString();
    }
    public void SetContents(string content)
    {
        contents.text = content;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            cancelBtn?.onClick.Invoke();
        }
    }
}
