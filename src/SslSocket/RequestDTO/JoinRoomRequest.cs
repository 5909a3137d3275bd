/*
 * Protobuf request to join a room, carrying user id, display name, room id, level, avatar frame
 * and reconnect flag under field numbers 1 to 6. The full constructor chains to the parameterless
 * one, so every instance carries the JOIN_ROOM command.
 */
using Brirovel.Common.Enum;
using ProtoBuf;
using SslSocket.Command;
using SslSocket.SocketService;
using SslSocket.Utils;

namespace SslSocket.RequestDTO
{
    [ProtoContract]
    public class JoinRoomRequest : RequestDTO
    {
        [ProtoMember(1)] public string UserId { get; set; }
        [ProtoMember(2)] public string DisplayName { get; set; }
        [ProtoMember(3)] public string RoomId { get; set; }
        [ProtoMember(4)] public int Level { get; set; } 
        /// <summary>
        /// -1 is the default, matching UserInGame.
        /// </summary>
        [ProtoMember(5)] public int IndexAvatarFrame { get; set; } = -1;
        /// <summary>
        /// The constructors never set this, so it stays false unless assigned afterwards.
        /// </summary>
        [ProtoMember(6)] public bool IsReconnect { get; set; } = false;
        
    public JoinRoomRequest()
    {
        Command = CommandType.JOIN_ROOM;
    }
        public JoinRoomRequest(string userId, string displayName, string roomId, int level, int indexAvatarFrame = -1)
            : this()
        {
            UserId = userId;
            DisplayName = displayName;
            RoomId = roomId;
            Level = level;
            IndexAvatarFrame  = indexAvatarFrame;
        }
    }
}
