/*
 * Tracks whether the pointer is over this UI element: set on enter, cleared on exit, read through
 * IsOver.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ElementPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool _isOver;
    public bool IsOver => _isOver;

    public void OnPointerEnter(PointerEventData eventData)
    {
        _isOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isOver = false;
    }
}
