/*
 * A confirmation dialog for a purchase. Callers fill in the cost and text with SetCost and
 * SetContents, and must pass a callback through SetHandle before the player can accept. When
 * enabled, the accept button gets focus. Clicking accept or pressing Z runs the callback and then
 * hides the dialog, while cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyBookConfirm : MonoBehaviour
{
    [SerializeField] Button cancelBtn;
    [SerializeField] Button acceptBtn;
    [SerializeField] TMP_Text goldtx;
    [SerializeField] TMP_Text contents;
    private Handle handle;
    public delegate void Handle();

    // Start is called before the first frame update
    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);
        acceptBtn?.onClick.AddListener(Accept);
    }
    private void OnEnable()
    {
        acceptBtn?.Select();
    }
    void Cancel()
    {
        gameObject.SetActive(false);
    }
    void Accept()
    {
        handle();
        gameObject.SetActive(false);
    }
    public void SetHandle(Handle handl)
    {
        handle = handl;
    }
    public void SetCost(int gold)
    {
        goldtx.text = gold.ToString();
    }
    public void SetContents(string content)
    {
        contents.text = content;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            acceptBtn?.onClick.Invoke();
        }
    }
}
