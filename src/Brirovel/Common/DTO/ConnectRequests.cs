/*
 * Request and response bodies for logging in, updating a character and entering or leaving the
 * main screen. JoinMainScreenRequest and LeaveMainScreenRequest have no members and serialize as
 * an empty object.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
{
    public class LoginRequest
    {
        /// <summary>
        /// Snake case unlike its neighbours, so its JSON key is "access_token".
        /// </summary>
        public string access_token { get; set; }
        public int CharacterIndex { get; set; }
        public int Level { get; set; }
        public string MapId { get; set; }
        /// <summary>
        /// Keyed by body position; JSON writes each enum key by its name.
        /// </summary>
        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
        public double PlayerPositionX { get; set; }
        public double PlayerPositionY { get; set; }
        public double PlayerPositionZ { get; set; }
        public string DisplayName { get; set; }
    }

    public class UpdateCharacterInfoDTO
    {
        public string UserId { get; set; }
        public string PlayerName { get; set; }
        public int Level { get; set; }
        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
    }

    public class JoinMainScreenRequest
    {
    }

    public class LeaveMainScreenRequest
    {
    }

    public class JoinMainScreenRespone
    {
        /// <summary>
        /// Every user currently in the map, sent back on joining the main screen.
        /// </summary>
        public List<UserInMap> ListUserInMap { get; set; }
    }
}
