/*
 * Emoji popup whose close button hides it and asks UIChat to refocus the chat input.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PopupEmoji : MonoBehaviour
{
    [SerializeField] private Button btnClose;

    private void OnEnable()
    {
        // Listeners are reset each time the popup is enabled, so the close handler is never added
        // twice.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            UIChat.OnFocusInputContent?.Invoke();
        });
    }
}
