/*
 * Switches between unavailable, available and full icons for a room's player count.
 */
using UnityEngine;

public class RoomPlayerUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject unavailableIcon;
    [SerializeField]
    private GameObject availableIcon;
    [SerializeField]
    private GameObject fullIcon;

    public void UpdatePlayerIcon(int playerInRoom, int maxPlayers)
    {
        // When the room is full, only the full icon is turned on. The other two icons keep
        // whatever state they had, such as the one set by ResetIcons.
        if(playerInRoom.Equals(maxPlayers))
        {
            fullIcon.SetActive(true);
            return;
        }
        
        fullIcon.SetActive(false);
        unavailableIcon.SetActive(false);
        availableIcon.SetActive(true);
    }
    
    public void ResetIcons()
    {
        unavailableIcon.SetActive(true);
        availableIcon.SetActive(false);
        fullIcon.SetActive(false);
    }
}
