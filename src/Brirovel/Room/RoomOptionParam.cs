namespace Brirovel.Room
{
    /// <summary>
    /// The options of the room the player creates or is in. An empty roomId means no room.
    /// </summary>
    public class RoomOptionParam
    {
        public static RoomOptionParam Instance { get; } = new RoomOptionParam();

        public string roomId = string.Empty;
        public string roomName = string.Empty;
        public string roomNickName = string.Empty;
        public string roomPass = string.Empty;
        public string regionId = string.Empty;
        public int level;
        public bool isRoomOwner;
        public bool IsViewer;
        public bool IsLanguageSelection;
        public LanguageType languageType;
        public string requiredTicketId;
        public string rewardTicketId;

        public static bool CheckInRoom()
        {
            return !string.IsNullOrEmpty(Instance.roomId);
        }

        // The creator's "only watch" choice is dropped when the create panel closes.
        public void ResetMasterClientViewer()
        {
            IsViewer = false;
        }

        public void ResetRoomOptions()
        {
            roomId = string.Empty;
            roomName = string.Empty;
            roomNickName = string.Empty;
            roomPass = string.Empty;
            regionId = string.Empty;
            level = 0;
            isRoomOwner = false;
            IsViewer = false;
            IsLanguageSelection = false;
            languageType = default;
            requiredTicketId = null;
            rewardTicketId = null;
        }
    }
}
