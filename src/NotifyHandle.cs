using TMPro;
using UnityEngine;

/// <summary>
/// Message shown while the player touches a locked land it cannot open yet.
/// </summary>
public class NotifyHandle : MonoBehaviour
{
    [SerializeField] private TMP_Text txtContent;

    public void SetContent(string msg)
    {
        txtContent.text = msg;
        gameObject.SetActive(true);
    }
}
