/*
 * Central settings: service hosts, HTTP and room status codes, frame rate, ports, balloon timings,
 * player limits, Unity layer indices and custom player property keys. The const members are
 * compiled into calling code. The static fields can be reassigned at runtime, and any reader sees
 * the new value.
 */
using SslSocket.Packets;

namespace EduGame
{
    public class Constants
    {
        public const float OUT_OF_RANGE_DISTANCE = 1000000000;

        public static string URL_BASE = "https://api.game-server.example";

        public static string URL_API_MASTER = "https://master-socket.game-server.example";

        public static string HOST_TESTING_LOGGER = "https://logging-testing.game-server.example";
        public static string HOST_PRO_LOGGER = "https://logging.game-server.example";

        public static string API_TOKEN = "";

        public static int TargetFPS = 60;
        
        public static string CHARACTER_INDEX = "CharacterIndex";
        
        public const int MAIN_PORT = 1027;
        
        public const int TYPING_PORT = 1028;

        /// <summary>
        /// Format string with one placeholder: string.Format(GAME_VERSION, "1.2") puts 1.2 where
        /// {0} stands.
        /// </summary>
        public static string GAME_VERSION = "Phiên bản {0}";
        
        

        /// <summary>
        /// 200 is the standard HTTP success status.
        /// </summary>
        public static int SUCCESS_CODE = 200;
        public static int ERROR_NOT_FOUND_CODE = 400; 
        public static int ERROR_UNAUTHORIZED_CODE = 401; 

        public static int SERVER_ERROR = 500; 

        public static int ROOM_IS_NOT_READY = 40009; 
        public static int ROOM_NOT_YET_READY = 40010; 

        public static float TimeFlyBallon = 1.7f;
        
        public static float MultiTimeFlyBallon = 2f;
        
        public static int MaxPlayers = 6;
        /// <summary>
        /// One more than MaxPlayers, for example 6 + 1 = 7.
        /// </summary>
        public static int MaxPlayersWithViewer = 7;

        public static int NUMBER_OF_PROCESS_MSG_PER_FRAME = 30;

        public static int NUMBER_OF_SOCKET_MSG = 12;

        public static float MAX_DISTANCE = 12f;

        public static float MAX_PLAYER_DISPLAY = 100f;

        /// <summary>
        /// These are layer indices, not masks. A LayerMask for layer 7 is 1 &lt;&lt; 7 = 128.
        /// </summary>
        public static int MY_PLAYER_LAYER = 7;
        public static int OTHER_PLAYER_LAYER = 8;
        public static int AVATAR_LAYER = 9;
        /// <summary>
        /// The value ends in a space, so appending an index gives for example "RS/char 3".
        /// </summary>
        public static string RESOURCE_PATH = "RS/char ";
        //Socket
        
        public static string TCP_SOCKET_BASE = "127.0.0.1";
        public static string UDP_SOCKET_BASE = "udp-socket-testing.game-server.example";
        public static string IP_SERVER = "";
        public static int UDP_SOCKET_PORT = 9876;

        public static int TCP_SOCKET_PORT = 1032;
        public class PlayerCustom
        {
            public static string PlayerProperty_Ready = "Player_Ready";
            public static string IsViewer = "isViewer";

        }
    }
}
