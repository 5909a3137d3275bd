/*
 * Singleton that holds chat state between screens: message lists for global and room chat, unread
 * counters for each channel, setup flags, and the current room and team ids. Incoming messages go
 * through ReceiveGlobalMessage or ReceiveRoomMessage, which drop the local user's own messages
 * before passing them to the matching Storage method. Each list is capped at 1000 entries by
 * dropping its oldest entry. Setting RoomId to a different value clears room chat first, and
 * ResetData puts every flag, counter and list back to its default. CanSendChatGlobal limits how
 * often global messages can be sent, using Time.time.
 */
using EduGame.APIDataType;
using SslSocket.ElementDTO;
using SslSocket.ResponseDTO;
using System.Collections.Generic;
using UnityEngine;

namespace Chat
{
    public class ChatData : Singleton<ChatData>
    {
        /// <summary>
        /// Both lists are static, so they belong to the type rather than the singleton instance;
        /// ChangeRoom and ResetData clear them in place instead of replacing them.
        /// </summary>
        public static List<ChatInGameResponse> GlobalChats { get; set; } = new List<ChatInGameResponse>();
        public static List<ChatInGameResponse> RoomChats { get; set; } = new List<ChatInGameResponse>();
        public bool IsFromAddFriendUI { get; set; } = false;
        public ObjectChatResult ChatObjectData { get; set; } = null;
        public bool IsCalledChatPrivate { get; set; } = false;
        public bool IsGetDataAPIDone { get; set; } = false;
        public int NumberNotifyGlobal { get; set; } = 0;
        public int NumberNotifyPrivate { get; set; } = 0;
        public int NumberNotifyRoom { get; set; } = 0;
        public bool IsSetupDone { get; set; } = false;
        string _roomId = string.Empty;
        public string RoomId
        {
            get
            {
                return _roomId;
            }
            set
            {
                // ChangeRoom runs before the new id is stored, and only when the value differs, so
                // assigning the same room id again keeps the existing room messages and counter.
                if (_roomId != value)
                {
                    ChangeRoom();
                }
                _roomId = value;
            }
        }

        public string _teamId = string.Empty;
        public string TeamId
        {
            get
            {
                return _teamId;
            }
            set
            {
                _teamId = value;
            }
        }
        public bool IsOpenFromFriend { get; internal set; }
        public FriendData PrivateFriendData { get; internal set; }

        public void ChangeRoom()
        {
            RoomChats.Clear();
            NumberNotifyRoom = 0;
        }
        public void ResetData()
        {
            TeamId = string.Empty;
            RoomId = string.Empty;
            IsOpenFromFriend = false;
            IsSetupDone = false;
            NumberNotifyRoom = 0;
            NumberNotifyPrivate = 0;
            NumberNotifyGlobal = 0;
            IsGetDataAPIDone = false;
            IsCalledChatPrivate = false;
            GlobalChats.Clear();
            RoomChats.Clear();
            IsFromAddFriendUI = false;
        }

        public void ReceiveGlobalMessage(ChatInGameResponse data)
        {
            // This comparison is case-sensitive, while ReceiveRoomMessage compares both ids in
            // upper case.
            if (Config.Instance.UserInfo.id != data.SenderId)
            {
                StorageGlobalChat(data);
            }
        }
        public void StorageGlobalChat(ChatInGameResponse gChat)
        {
            // With 1000 messages stored, index 0, the earliest appended, is removed before the
            // add, so the count never goes above 1000.
            if (GlobalChats.Count >= 1000)
            {
                GlobalChats.Remove(GlobalChats[0]);
            }
            GlobalChats.Add(gChat);
        }
        public void ReceiveRoomMessage(ChatInGameResponse data)
        {
            if(Config.Instance.UserInfo.id.ToUpper() != data.SenderId.ToUpper())
            {
                StorageRoomChat(data);
            }
        }
        public void StorageRoomChat(ChatInGameResponse rChat)
        {
            if (RoomChats.Count >= 1000)
            {
                RoomChats.Remove(RoomChats[0]);
            }
            RoomChats.Add(rChat);
        }

        public int TimeWaitForNextSendChatGlobal { get; set; } = 5;
        /// <summary>
        /// Starting at -100 lets the first send through at once: at Time.time 0, 0 - (-100) = 100,
        /// which is greater than the 5-second wait.
        /// </summary>
        public int LastTimeSendChatGlobal { get; set; } = -100;

        public bool CanSendChatGlobal()
        {
            // The check is strict: with a last send at 10 and a wait of 5, sending is allowed only
            // once Time.time is past 15.
            return (Time.time - LastTimeSendChatGlobal > TimeWaitForNextSendChatGlobal);
        }
    }
}
