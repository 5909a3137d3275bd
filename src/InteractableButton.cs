using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A toolbar button whose subclass decides what a click does.
/// </summary>
public abstract class InteractableButton : MonoBehaviour
{
    [SerializeField] protected Button interactBtn;

    public abstract void SetupButton();

    public virtual void SetButtonAction(UnityAction action)
    {
        interactBtn.onClick.AddListener(action);
    }
}
