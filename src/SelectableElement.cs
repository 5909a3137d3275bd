using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with a selected look. Selecting it tells its SingleSelection, which deselects the others.
/// </summary>
public class SelectableElement : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private GameObject objSelected;
    [SerializeField] private GameObject objDeselected;

    private bool _isSelected;
    private Action<SelectableElement> _onSelected;

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            objSelected.SetActive(value);
            objDeselected.SetActive(!value);
            if (value)
            {
                _onSelected?.Invoke(this);
            }
        }
    }

    public bool Interactable
    {
        get => button.interactable;
        set => button.interactable = value;
    }

    public void OnSelectThis(Action<SelectableElement> onSelected)
    {
        _onSelected = onSelected;
    }

    /// <summary>
    /// Replaces the click action.
    /// </summary>
    public void OnClick(Action action)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => action?.Invoke());
    }

    /// <summary>
    /// A click selects this element (even when it already is) and then runs the action.
    /// </summary>
    public void OnClickAllwaySelect(Action action)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            IsSelected = true;
            action?.Invoke();
        });
    }

    public void Click()
    {
        button.onClick.Invoke();
    }

    public void SelectAndInteractable()
    {
        IsSelected = true;
        Interactable = true;
    }

    public void DeselectAndNonInteractable()
    {
        IsSelected = false;
        Interactable = false;
    }
}
