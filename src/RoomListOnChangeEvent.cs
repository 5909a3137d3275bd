/// <summary>
/// Payload pairing a SailingGameRoomInfo with an isRemove flag, where true marks a removal.
/// </summary>
public class RoomListOnChangeEvent
{
    public bool isRemove;
    public SailingGameRoomInfo roomInfo;

    public RoomListOnChangeEvent(bool isRemove, SailingGameRoomInfo roomInfo)
    {
        this.isRemove = isRemove;
        this.roomInfo = roomInfo;
    }
}
