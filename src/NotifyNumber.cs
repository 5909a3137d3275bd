using TMPro;
using UnityEngine;

/// <summary>
/// Unread badge: shows the count, or nothing when it is zero.
/// </summary>
public class NotifyNumber : MonoBehaviour
{
    [SerializeField] private GameObject objBadge;
    [SerializeField] private TMP_Text txtNumber;

    private int _number;

    public int Number
    {
        get => _number;
        set
        {
            _number = value;
            txtNumber.text = value > 99 ? "99+" : value.ToString();
            objBadge.SetActive(value > 0);
        }
    }
}
