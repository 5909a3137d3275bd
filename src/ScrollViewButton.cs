/*
 * Invokes the Button's onClick on pointer up, and only when the press began and ended inside this
 * object without the pointer leaving in between.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollViewButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    private Button button;
    private bool isPointerDown = false;
    private bool isPointerInside = false;

    void Start()
    {
        button = GetComponent<Button>();
        isPointerDown = false;
        isPointerInside = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press counts only if an enter event has already marked the pointer as inside.
        if (isPointerInside)
        {
            isPointerDown = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPointerDown && isPointerInside)
        {
            button.onClick.Invoke();
        }
        isPointerDown = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerInside = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving cancels the press, so a pointer dragged out never triggers a click.
        isPointerDown = false;
        isPointerInside = false;
    }
}
