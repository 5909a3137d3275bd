using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab-like button that shows its normal look while clickable and its disabled look otherwise.
/// </summary>
public class ButtonEventDisplay : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private GameObject objNormal;
    [SerializeField] private GameObject objDisable;

    public Button.ButtonClickedEvent onClick => button.onClick;

    public bool interactable
    {
        get => button.interactable;
        set
        {
            button.interactable = value;
            objNormal.SetActive(value);
            objDisable.SetActive(!value);
        }
    }
}
