/*
 * A singleton whose shown member is the nested protobuf contract MainPlayer. MainPlayer holds a
 * player's name, index and level under field numbers 1 to 3, and its parameterless constructor
 * lets the serializer create instances.
 */
using Brirovel.Common.Enum;
using ProtoBuf;
using SslSocket.RequestDTO;
using SslSocket.SocketService;
using SslSocket.Command;


public class MainSocket : Singleton<MainSocket>
{
    [ProtoContract]
    public class MainPlayer
    {
        [ProtoMember(1)]
        public string PlayerName;
        [ProtoMember(2)]
        public int PlayerIndex;
        [ProtoMember(3)]
        public int Level;
        public MainPlayer(){}
        public MainPlayer(string playerName, int playerIndex, int level)
        {
            PlayerName = playerName; 
            PlayerIndex = playerIndex; 
            Level = level;
        }
    }    
}
