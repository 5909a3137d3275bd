/*
 * Component attaching an id and a SailingGameRoomInfo to a room list item object.
 */
using EduGame;
using UnityEngine;

public class RoomItemData : MonoBehaviour
{
    public int id;
    public SailingGameRoomInfo roomInfo;
}
