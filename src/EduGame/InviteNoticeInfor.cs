/*
 * Holds the texts, the confirm and cancel callbacks, a flag that hides the confirm option, and the
 * InviteRoomResponse for one room-invite notice.
 */
using System;
using _1.Game.Scripts.Core.UI;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Duck.Http.Core;
using UnityEngine;

namespace EduGame
{
    public class InviteNoticeInfor
    {
        public string Tittle;
        public string Content;
        public string Confirm;
        public string Cancel;
        public Action OnConfirm;
        public Action OnCancel;
        public bool IsHideConfirm;
        public InviteRoomResponse Invite;
    }
}
