/*
 * Shows the password-rules hint while the pointer is over this UI element and hides it when the
 * pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RegisterPassword : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject validatePassword;
    public void OnPointerEnter(PointerEventData eventData)
    {
        validatePassword.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        validatePassword.SetActive(false);
    }
}
