/*
 * Puts a given message into an assigned TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class NoResultNoty : MonoBehaviour
{
    [SerializeField]
    private TMP_Text content;
    public void SetContent(string value)
    {
        content.text = value;
    }
}
