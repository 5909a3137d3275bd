/*
 * Keeps one list of message rows, _messages, which the EnhancedScroller reads through the
 * IEnhancedScrollerDelegate methods, and refills it whenever a mode is chosen. World and room
 * modes copy ChatData's stored chats, and nearby mode filters the world chats to players in the
 * lobby. Private mode waits for UIChatUsers to pick a friend before LoadPrivateChat fetches the
 * history. Incoming chat arrives through EventManager topics registered in Awake and removed in
 * OnDestroy, and each handler appends a row only when the open mode matches. Sending goes through
 * SocketMainService: world and room messages are also stored and shown locally, while private ones
 * appear only through ReceiveChatPrivate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Chat;
using EduGame;
using EduGame.APIDataType;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using SslSocket;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.SocketService;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The chat window (scene "Chat"): world, nearby, private and room chat. Messages are sent on the
/// main socket; private history comes from the chat API.
/// </summary>
public class UIChat : MonoBehaviour, IEnhancedScrollerDelegate
{
    public enum ChatMode
    {
        Global,
        Near,
        Private,
        Room
    }

    /// <summary>
    /// Payload of EventName.AddMessageChatGlobal: a world message the player just sent.
    /// </summary>
    public class DataMessage
    {
        public ChatInGameResponse chat;
    }

    /// <summary>
    /// Static hooks let code that holds no reference to this window add an emoji or focus the
    /// input. Awake sets them and OnDestroy clears them, so they are null while no chat window
    /// exists.
    /// </summary>
    public static Action<string> OnClickEmoji;
    public static Action OnFocusInputContent;
    /// <summary>
    /// Set by OnClickFriend before the Friend scene loads; nothing in this class clears it.
    /// </summary>
    public static bool isOpenFriendFromChat;

    /// <summary>
    /// Page size passed to API.GetChatContents; LoadPrivateChat asks for a single page of this
    /// size.
    /// </summary>
    private const int PAGE_SIZE_MESSAGE = 50;

    [SerializeField] private Button btnGlobal;
    [SerializeField] private Button btnNear;
    [SerializeField] private Button btnPrivate;
    [SerializeField] private Button btnRoom;
    [SerializeField] private Button btnSend;
    [SerializeField] private Button btnEmoji;
    [SerializeField] private Button btnFriend;
    [SerializeField] private Button btnClose;
    [SerializeField] private TMP_InputField ipfContent;
    [SerializeField] private GameObject popupEmoji;
    [SerializeField] private UIChatUsers chatUsers;
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private UIChatCellView cellViewPrefab;
    /// <summary>
    /// Measuring text: AddItem writes each message into it and reads preferredHeight to size that
    /// message's row.
    /// </summary>
    [SerializeField] private TMP_Text tempText;
    [SerializeField] private float paddingCellSize;

    /// <summary>
    /// Rows the scroller shows, in arrival order; a row's index is the scroller's dataIndex.
    /// SetMode and LoadPrivateChat clear it.
    /// </summary>
    private readonly List<UIChatItemData> _messages = new List<UIChatItemData>();
    /// <summary>
    /// Friend of the open private conversation. It is null until one is picked, and while null,
    /// private sending and ShowUserInfo do nothing.
    /// </summary>
    private string _friendId;

    public ChatMode CurrentMode { get; private set; }

    private void Awake()
    {
        OnClickEmoji = AddEmoji;
        OnFocusInputContent = () => ipfContent.ActivateInputField();
        // These handlers stay registered whatever the mode, so each handler checks CurrentMode
        // itself.
        Singleton<EventManager>.Instance.AddEvent(EventName.ReceiveChatGlobal, ReceiveChatGlobal);
        Singleton<EventManager>.Instance.AddEvent(EventName.ReceiveChatPrivate, ReceiveChatPrivate);
        Singleton<EventManager>.Instance.AddEvent(EventName.ReceiveChatRoom, ReceiveChatRoom);
    }

    private void Start()
    {
        Singleton<LoadingManager>.Instance.Hide();
        // The delegate must be set before the first ReloadData, which the mode calls below
        // trigger.
        scroller.Delegate = this;
        // chatUsers reads Chat in LoadChatForUser and LoadAgainNotify, so it gets this window
        // before any mode is opened.
        chatUsers.Init(this);

        btnGlobal.onClick.AddListener(OnClickChatGlobal);
        btnNear.onClick.AddListener(OnClickChatNear);
        btnPrivate.onClick.AddListener(OnClickChatPrivate);
        btnRoom.onClick.AddListener(OnClickChatRoom);
        btnSend.onClick.AddListener(OnClickSend);
        btnEmoji.onClick.AddListener(() => popupEmoji.SetActive(!popupEmoji.activeSelf));
        btnFriend.onClick.AddListener(OnClickFriend);
        btnClose.onClick.AddListener(OnClickClose);

        // Room and Near are exclusive: inside a room the player gets room chat, otherwise nearby
        // chat.
        bool inRoom = Brirovel.Room.RoomOptionParam.CheckInRoom();
        btnRoom.gameObject.SetActive(inRoom);
        btnNear.gameObject.SetActive(!inRoom);

        // A friend saved in ChatData by another scene wins over the default mode;
        // ShowPrivateSavedData clears the flag, so it is used only once.
        if (Singleton<ChatData>.Instance.IsOpenFromFriend)
        {
            ShowPrivateSavedData();
        }
        else if (inRoom)
        {
            OnClickChatRoom();
        }
        else
        {
            OnClickChatGlobal();
        }
    }

    private void OnDestroy()
    {
        OnClickEmoji = null;
        OnFocusInputContent = null;
        Singleton<EventManager>.Instance.RemoveEvent(EventName.ReceiveChatGlobal, ReceiveChatGlobal);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.ReceiveChatPrivate, ReceiveChatPrivate);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.ReceiveChatRoom, ReceiveChatRoom);
    }

    #region Modes

    /// <summary>
    /// Every button except the chosen one stays clickable, the user list shows only for private and
    /// nearby modes, and the rows are emptied. Callers refill the rows and then call
    /// ReloadMessages.
    /// </summary>
    private void SetMode(ChatMode mode, Button selected)
    {
        CurrentMode = mode;
        foreach (var btn in new[] { btnGlobal, btnNear, btnPrivate, btnRoom })
        {
            btn.interactable = btn != selected;
        }
        chatUsers.gameObject.SetActive(mode == ChatMode.Private || mode == ChatMode.Near);
        _messages.Clear();
    }

    private void OnClickChatGlobal()
    {
        SetMode(ChatMode.Global, btnGlobal);
        // Opening a tab counts as reading it, so that tab's unread count goes to zero; room and
        // private do the same.
        Singleton<ChatData>.Instance.NumberNotifyGlobal = 0;
        foreach (var chat in ChatData.GlobalChats)
        {
            AddItem(chat);
        }
        ReloadMessages();
    }

    private void OnClickChatNear()
    {
        SetMode(ChatMode.Near, btnNear);
        // The user list fills asynchronously. The rows below are world chats from the player or
        // from ids that LobbyRoomManager currently displays.
        chatUsers.ShowNearUsers();
        foreach (var chat in ChatData.GlobalChats.Where(x => IsNear(x.SenderId)))
        {
            AddItem(chat);
        }
        ReloadMessages();
    }

    public void OnClickChatPrivate()
    {
        SetMode(ChatMode.Private, btnPrivate);
        Singleton<ChatData>.Instance.NumberNotifyPrivate = 0;
        // No conversation is chosen yet, so the list stays empty and Send does nothing until a
        // user is picked in chatUsers.
        _friendId = null;
        ReloadMessages();
        chatUsers.LoadPrivateUsers(null);
    }

    private void OnClickChatRoom()
    {
        SetMode(ChatMode.Room, btnRoom);
        Singleton<ChatData>.Instance.NumberNotifyRoom = 0;
        foreach (var chat in ChatData.RoomChats)
        {
            AddItem(chat);
        }
        ReloadMessages();
    }

    /// <summary>
    /// Opens the private chat with the friend saved in ChatData by the friend list or a profile.
    /// </summary>
    public void ShowPrivateSavedData()
    {
        Singleton<LoadingManager>.Instance.Hide();
        var chatData = Singleton<ChatData>.Instance;
        // The friend is read before IsOpenFromFriend is cleared. The callback uses this captured
        // value after the list loads, so LoadChatForUser either finds the friend among the loaded
        // conversations or inserts it at the top.
        var friend = chatData.PrivateFriendData;
        chatData.IsOpenFromFriend = false;
        SetMode(ChatMode.Private, btnPrivate);
        chatData.NumberNotifyPrivate = 0;
        ReloadMessages();
        chatUsers.LoadPrivateUsers(() =>
        {
            if (friend != null)
            {
                chatUsers.LoadChatForUser(new UIChatUserItemData
                {
                    userId = friend.userId,
                    displayName = friend.userName,
                    level = friend.level,
                    fittings = friend.fittings,
                    indexFrameAvatar = friend.indexAvatarFrame,
                    isMyFriend = true
                });
            }
        });
    }

    /// <summary>
    /// Shows the history of a private conversation; later messages of this friend are appended.
    /// </summary>
    public void LoadPrivateChat(string friendId)
    {
        // _friendId is set before the request, so if another friend is opened before this reply
        // arrives, the check below drops the reply.
        _friendId = friendId;
        _messages.Clear();
        // Reloading at once blanks the previous conversation while the history loads.
        ReloadMessages();
        API.GetChatContents(PAGE_SIZE_MESSAGE, friendId, bytes =>
        {
            // The bytes are decoded as UTF-8 JSON. If data, listData or results is missing, the
            // list stays empty.
            var response = JsonConvert.DeserializeObject<DataAPI<ChatContents>>(Encoding.UTF8.GetString(bytes));
            if (_friendId != friendId || response?.data?.listData?.results == null)
            {
                return;
            }
            // Cleared again, so any message ReceiveChatPrivate appended during the wait is dropped
            // and only the fetched history remains.
            _messages.Clear();
            foreach (var unit in response.data.listData.results)
            {
                AddItem(new ChatInGameResponse
                {
                    Message = unit.messageContent,
                    SenderId = unit.isMyMessage ? Singleton<Config>.Instance.UserInfo.id : friendId,
                    TimeSent = DateTime.TryParse(unit.createdAt, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) ? time : DateTime.Now
                });
            }
            ReloadMessages();
        });
    }

    #endregion

    #region Send and receive

    private void OnClickSend()
    {
        var text = ipfContent.text.Trim();
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        // The text goes through EmojiConvert.EmojiToString before it is sent or stored, and
        // AddItem applies StringToEmoji when it builds a row.
        var message = EmojiConvert.EmojiToString(text);
        var myId = Singleton<Config>.Instance.UserInfo.id;
        var chatData = Singleton<ChatData>.Instance;

        switch (CurrentMode)
        {
            case ChatMode.Global:
                // World chat is limited by GlobalChatCountDown. A send clears its permission and
                // starts the countdown; while permission is off, a notice shows the remaining
                // seconds and the typed text is kept.
                if (!Singleton<GlobalChatCountDown>.Instance.sendPermission)
                {
                    Singleton<Notice>.Instance.Show("Thông báo",
                        $"Bạn có thể gửi tin nhắn thế giới sau {Singleton<GlobalChatCountDown>.Instance.remainingTime} giây", "", "Đóng");
                    return;
                }
                Singleton<GlobalChatCountDown>.Instance.sendPermission = false;
                Singleton<GlobalChatCountDown>.Instance.TimeCountDown();
                SendGlobal(message, myId);
                break;
            case ChatMode.Near:
                // Nearby chat has its own limit, from ChatData.CanSendChatGlobal. The send time is
                // stored as whole seconds of Time.time, so 12.8 is stored as 12.
                if (!chatData.CanSendChatGlobal())
                {
                    Singleton<Notice>.Instance.Show("Thông báo", "Bạn gửi tin nhắn quá nhanh, vui lòng đợi giây lát", "", "Đóng");
                    return;
                }
                chatData.LastTimeSendChatGlobal = (int)Time.time;
                SendGlobal(message, myId);
                break;
            case ChatMode.Private:
                // Without a chosen friend the send returns early, so the typed text stays in the
                // box.
                if (string.IsNullOrEmpty(_friendId))
                {
                    return;
                }
                // Not appended here; the message shows when ReceiveChatPrivate gets it from the
                // server.
                SocketMainService.SendChatRequest(MessageType.R_CHAT_FRIEND, new ChatInGameRequest { Message = message, ReceivedId = _friendId });
                break;
            case ChatMode.Room:
                SocketMainService.SendChatRequest(MessageType.R_CHAT_ROOM, new ChatInGameRequest { Message = message });
                // The room message is stored and shown at once. ReceiveChatRoom ignores the
                // player's own messages, so this one appears only once.
                var roomChat = new ChatInGameResponse { Message = message, SenderId = myId, TimeSent = DateTime.Now };
                chatData.StorageRoomChat(roomChat);
                AppendMessage(roomChat);
                break;
        }
        // Reached only after a send path ran; every early return above keeps the text.
        ipfContent.text = string.Empty;
    }

    /// <summary>
    /// The server does not send a world message back to its sender, so it is stored and shown here.
    /// </summary>
    private void SendGlobal(string message, string myId)
    {
        SocketMainService.SendChatRequest(MessageType.R_CHAT_GLOBAL, new ChatInGameRequest { Message = message });
        var chat = new ChatInGameResponse { Message = message, SenderId = myId, TimeSent = DateTime.Now };
        Singleton<ChatData>.Instance.StorageGlobalChat(chat);
        // Other listeners get the player's own world message here, because ReceiveChatGlobal skips
        // the player's own messages.
        Singleton<EventManager>.Instance.Notify(EventName.AddMessageChatGlobal, new DataMessage { chat = chat });
        AppendMessage(chat);
    }

    private void ReceiveChatGlobal(object data)
    {
        var chat = (ChatInGameResponse)data;
        // Own world messages were already added by SendGlobal.
        if (Utils.IsMyUserId(chat.SenderId))
        {
            return;
        }
        if (CurrentMode == ChatMode.Global || (CurrentMode == ChatMode.Near && IsNear(chat.SenderId)))
        {
            // The world list is on screen, so the arrival counts as read.
            Singleton<ChatData>.Instance.NumberNotifyGlobal = 0;
            AppendMessage(chat);
        }
    }

    private void ReceiveChatRoom(object data)
    {
        var chat = (ChatInGameResponse)data;
        if (CurrentMode == ChatMode.Room && !Utils.IsMyUserId(chat.SenderId))
        {
            Singleton<ChatData>.Instance.NumberNotifyRoom = 0;
            AppendMessage(chat);
        }
    }

    /// <summary>
    /// The player's own private messages come back from the server and belong to the open
    /// conversation; a message from another friend raises that friend's unread count.
    /// </summary>
    private void ReceiveChatPrivate(object data)
    {
        var chat = (ChatInGameResponse)data;
        // In private mode only messages from the open friend or from the player belong in the
        // list.
        if (CurrentMode == ChatMode.Private && (chat.SenderId == _friendId || Utils.IsMyUserId(chat.SenderId)))
        {
            // _friendId is null right after entering private mode, and then nothing is appended.
            if (!string.IsNullOrEmpty(_friendId))
            {
                AppendMessage(chat);
                if (!Utils.IsMyUserId(chat.SenderId))
                {
                    // A message that arrives while its conversation is open is marked seen on the
                    // server at once.
                    API.ChatSeen(_friendId);
                }
            }
            return;
        }
        if (CurrentMode == ChatMode.Private)
        {
            chatUsers.AddUnread(chat.SenderId);
        }
    }

    private bool IsNear(string userId)
    {
        // The player is always near. Another user is near only if LobbyRoomManager exists and
        // displays that id, so without a lobby only the player's own messages pass.
        return Utils.IsMyUserId(userId)
               || (LobbyRoomManager.Instance && LobbyRoomManager.Instance.PlayerDisplays.ContainsKey(userId));
    }

    #endregion

    #region Messages list

    private void AddItem(ChatInGameResponse chat)
    {
        // Building a copy leaves the passed object unchanged, and that object may be one stored in
        // ChatData.
        var shown = new ChatInGameResponse
        {
            Message = EmojiConvert.StringToEmoji(chat.Message, "", ""),
            SenderId = chat.SenderId,
            TimeSent = chat.TimeSent
        };
        // The height is measured on the converted text that the cell will show.
        tempText.text = shown.Message;
        _messages.Add(new UIChatItemData
        {
            ChatData = shown,
            cellType = Utils.IsMyUserId(chat.SenderId) ? UIChatItemData.CellType.MyText : UIChatItemData.CellType.OtherText,
            cellSize = Mathf.Floor(tempText.preferredHeight + paddingCellSize)
        });
    }

    private void AppendMessage(ChatInGameResponse chat)
    {
        AddItem(chat);
        ReloadMessages();
    }

    private void ReloadMessages()
    {
        // A factor of 1 puts the scroll at the end, so the newest row is in view.
        scroller.ReloadData(1f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _messages.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _messages[dataIndex].cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The scroller recycles cells, so each call refills the cell from the row at dataIndex.
        var cell = scroller.GetCellView(cellViewPrefab) as UIChatCellView;
        var data = _messages[dataIndex];
        // The last argument tells the cell that the row is the player's own.
        cell.SetData(this, data, data.cellType == UIChatItemData.CellType.MyText);
        return cell;
    }

    #endregion

    #region Other buttons

    private void AddEmoji(string emoji)
    {
        ipfContent.AddText(emoji);
    }

    /// <summary>
    /// Opens the profile of the friend of the open private conversation.
    /// </summary>
    public void ShowUserInfo()
    {
        if (string.IsNullOrEmpty(_friendId))
        {
            return;
        }
        // Profile data is fetched first; the profile scene opens only in the callback.
        API.GetUserInfoOther(_friendId, () => UIGlobal.Instance.ShowProfileOtherScene(true));
    }

    private void OnClickFriend()
    {
        isOpenFriendFromChat = true;
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        // The Friend scene is loaded additively, so this chat scene stays loaded underneath it.
        Singleton<SceneBase>.Instance.LoadScene("Friend", LoadSceneMode.Additive, true);
    }

    private void OnClickClose()
    {
        // Cleared so that the next time the chat opens, Start does not jump to a saved friend.
        Singleton<ChatData>.Instance.IsOpenFromFriend = false;
        Singleton<SceneBase>.Instance.RemoveScene("Chat");
    }

    #endregion
}
