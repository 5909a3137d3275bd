/*
 * Asset holding a dialog's speaker name, avatar and three texts that RoomDialog shows for general,
 * room-list and room-creation steps.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RoomDetail_", menuName = "Room/Detail", order = 1)]
public class RoomDetail : ScriptableObject
{
    public DialogType dialogType;
    public string dialogAvatarName;

    public Sprite dialogAvatarSprite;

    [TextArea(10, 10)] public string dialogContent;
    [TextArea(10, 10)] public string dialogShowListRoom;
    [TextArea(10, 10)] public string dialogCreateRoom;
}
