/*
 * A dialog with a message and accept and decline buttons, whose actions the caller supplies.
 */
using System;
using EduGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReconnectMatchDialog : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtReconnect;
    [SerializeField] Button btnAccept;
    [SerializeField] Button btnDecline;

    /// <summary>
    /// Each call adds new listeners without removing earlier ones, so registering twice runs each
    /// callback twice per click.
    /// </summary>
    public void RegisterButtonEvent(Action onAccept, Action onDecline)
    {
        btnAccept.onClick.AddListener(() =>
        {
            CustomLogger.LogErrorOfOther("click accept");
            // Disabling the Button component after the first accept stops further clicks from
            // being handled.
            btnAccept.enabled = false;
            onAccept?.Invoke();
        });

        btnDecline.onClick.AddListener(() =>
        {
            onDecline?.Invoke();
        });
    }

    /// <summary>
    /// Editor-only wiring from the context menu. Accept just logs, and decline hides the dialog.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        btnAccept.onClick.AddListener(() =>
        {
            CustomLogger.LogErrorOfOther("click accept");
        });

        btnDecline.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetText(string content)
    {
        txtReconnect.text = content;
    }
}
