/*
 * Relays a UI pointer-down on this object to the assignable onPointerDown callback, if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonOnPointerDown : MonoBehaviour, IPointerDownHandler
{
    public Action onPointerDown;
    public void OnPointerDown(PointerEventData pointerEventData)
    {        
        onPointerDown?.Invoke();
    }

}
