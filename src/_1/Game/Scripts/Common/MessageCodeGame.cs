/*
 * Shows a notice dialog whose message is picked by using a MessageCodeGameEnum value as an index
 * into notyStrings.
 */
using System.Collections.Generic;

namespace _1.Game.Scripts.Common
{
    public class MessageCodeGame
    {
        public static void ShowNoty(MessageCodeGameEnum code)
        {
            Singleton<Notice>.Instance.Show("Thông báo", notyStrings[(int)code], "Đóng", "Đóng", null, null, true, true);
        }

        /// <summary>
        /// The order must match the enum: code n shows entry n. With 13 entries, any code outside 0
        /// to 12 throws ArgumentOutOfRangeException.
        /// </summary>
        private static List<string> notyStrings = new List<string>()
        {
            "Lỗi không xác định",
            "Phòng thi đã đầy",
            "Sai mật khẩu",
            "Đội đã đầy",
            "Phòng đang đóng",
            "Người chơi đã ở trong đội khác",
            "Không thể vào phòng",
            "Lỗi xác thực",
            "Không thể vào đội",
            "Không phải chủ phòng",
            "Kết nối thành công",
            "Không đủ vé",
            "Không đủ người chơi sẵn sàng để bắt đầu trận đấu",
        };
    }
}
