/*
 * Holds a label, an image and the ItemInfo for a required item, and maps an item's index to a
 * sprite from a list assigned in the inspector.
 */
using Duck.Http;
using Duck.Http.Service;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class RequireItem : MonoBehaviour
{
    [SerializeField] private TMP_Text label;
    [SerializeField] private Image itemImage;
    [SerializeField] private System.Collections.Generic.List<Sprite> ticketImages;

    public ItemInfo data;

    public Sprite GetItemImage(ItemInfo ticket)
    {
        // Indices start at 101, so index 101 takes the first sprite and 102 the second.
        return ticketImages[ticket.index - 101];
    }
}
