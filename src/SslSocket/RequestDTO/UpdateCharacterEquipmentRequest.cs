/*
 * Equipment update payload mapping body positions to item strings.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class UpdateCharacterEquipmentRequest : RequestDTO
    {
        [Key(0)]
        public string UserId { get; set; } = "";

        [Key(1)]
        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }

        /// <summary>
        /// Keys jump from 1 to 3, leaving index 2 empty in the array layout.
        /// </summary>
        [Key(3)]
        public string UserName { get; set; } = "";

        [Key(4)]
        public string DisplayName { get; set; }
    }
}
