namespace Brirovel.Room
{
    /// <summary>
    /// Texts of the room message codes, and the word on the current balloon.
    /// </summary>
    public class MathBattleConfig
    {
        /// <summary>The content of the balloon on show.</summary>
        public static string CONTENT_CACHE = string.Empty;

        public const string NONE = "Phòng không tồn tại";
        public const string FULL_ROOM = "Phòng đã đầy";
        public const string WRONG_PASSWORD = "Sai mật khẩu";
        public const string ROOM_NOT_OPEN = "Phòng chưa mở";
        public const string FULL_TEAM = "Đội đã đủ người chơi";
    }
}
