/*
 * Wraps a TMP label that shows a team member's name.
 */
using TMPro;
using UnityEngine;

public class MemberOrderUI : MonoBehaviour
{
    [SerializeField] private TMP_Text MemberNameText;
    public string MemberName
    {
        // Reads the label back, so after a null or empty value is set this returns "...".
        get => MemberNameText.text;
        set
        {
            var displayName = value;
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = "...";
            }

            MemberNameText.text = displayName;
        }
    }
}
