/*
 * Response shapes for room messages. LeaveRoomSailingResponse carries a full replacement user list
 * and an owner name, which SailingData ignores when it is empty.
 */
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using System.Collections.Generic;

public class JoinRoomSailingResponse
{
    public SailingGameRoomInfo roomInfo { get; set; }

    public EnumStatus Status { get; set; }

    public MessageCode Message { get; set; }
}

public class LeaveRoomSailingResponse
{
    public List<SailingGamePlayer> listUsers { get; set; }
    public string RoomOwnerName { get; set; }
}

public class SailingGameRoomInfo : RoomInfo
{
}
