using DG.Tweening;
using EnhancedScrollerDemos.GridSelection;
using EnhancedUI.EnhancedScroller;
using MessagePack;
using SslSocket.Enum;
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using NGUI.Common;
using SslSocket;

/// <summary>
/// User row in the chat user list, showing presence and opening private chat or the profile popup.
/// </summary>
public class UIChatCellViewUser : EnhancedScrollerCellView
{
    [SerializeField]
    private NotifyNumber notify;
    [SerializeField]
    private Text txtStatus;
    [SerializeField]
    private Button btnShowPopupInfo;
    [SerializeField]
    private Button btnAvatar;
    [SerializeField]
    private Image iconOffline;
    [SerializeField]
    private Image iconOnline;
    [SerializeField]
    private Image femaleIcon;
    [SerializeField]
    private Image maleIcon;
    [SerializeField]
    private AvatarDisplay avatar;
    [SerializeField]
    private TMP_Text txtNameChatPrivate;
    [SerializeField]
    private TMP_Text txtNameNear;
    [SerializeField]
    private Button btnOpenPopupInfo;
    [SerializeField]
    private Button btnPrivateChat;

    private int _numberUnread;
    private UIChatUsers _chatUsers;
    public string DisplayName { get; set; }
    public string UserId { get; set; }
    public string TimeInitilize { get; set; }
    public int CharacterIndex { get; set; }
    public int Index { get; set; }
    /// <summary>
    /// True whenever at least one message is unread; derived, never stored.
    /// </summary>
    public bool _isHasNewMessage { get => NumberUnread > 0; }
    public int NumberUnread
    {
        get
        {
            return _numberUnread;
        }
        // Setting the count also updates the badge so both stay in step.
        set
        {
            _numberUnread = value;
            notify.Number = value;
        }
    }

    public UIChatUserItemData Data { get; set; }
    public NotifyNumber NotifyNumber => notify;

    /// <summary>
    /// Status events are only handled while the row is active; recycled rows filter by user id in
    /// SetIconStatus.
    /// </summary>
    private void OnEnable()
    {
        Singleton<EventManager>.Instance.AddEvent(EventName.ChangeUserStatus, SetIconStatus);
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.RemoveEvent(EventName.ChangeUserStatus, SetIconStatus);
    }

    /// <summary>
    /// Any failure while binding is swallowed and logged, leaving the row partly filled.
    /// </summary>
    public void SetData(UIChatUserItemData data, UIChatUsers chatUsers)
    {
        try
        {
            Data = data;
            // Runs before the buttons are wired; the status refresh is async and completes later.
            SetIconStatus(data.userId);
            _chatUsers = chatUsers;

            // Inside a room the profile buttons keep whatever listeners they already had.
            if (!Brirovel.Room.RoomOptionParam.CheckInRoom())
            {
                btnShowPopupInfo.onClick.RemoveAllListeners();
                btnShowPopupInfo.onClick.AddListener(OnClickShowPopupInfo);
                btnAvatar.onClick.RemoveAllListeners();
                btnAvatar.onClick.AddListener(OnClickShowPopupInfo);
            }

            if (btnPrivateChat)
            {
                btnPrivateChat.onClick.RemoveAllListeners();
                btnPrivateChat.onClick.AddListener(OnClickSelectFriendChat);
            }
            if (btnOpenPopupInfo)
            {
                btnOpenPopupInfo.onClick.RemoveAllListeners();
                btnOpenPopupInfo.onClick.AddListener(OnClickShowPopupInfo);
            }
            DisplayName = data.displayName;
            UserId = data.userId;
            avatar.Initialized(false, UserId, data.displayName, data.level, data.fittings, -1);

            SetTxtName();
            // Private mode shows the chat button and private name; Near mode shows the near name
            // and profile button. Other modes leave visibility as it was.
            switch (chatUsers.Chat.CurrentMode)
            {
                case UIChat.ChatMode.Private:
                    btnPrivateChat.gameObject.SetActive(true);
                    txtNameChatPrivate.gameObject.SetActive(true);
                    txtNameNear.gameObject.SetActive(false);
                    btnOpenPopupInfo.gameObject.SetActive(false);
                    break;
                case UIChat.ChatMode.Near:
                    btnPrivateChat.gameObject.SetActive(false);
                    txtNameChatPrivate.gameObject.SetActive(false);
                    txtNameNear.gameObject.SetActive(true);
                    btnOpenPopupInfo.gameObject.SetActive(true);
                    break;
            }

        }
        catch
        {
            Debug.LogError("Error in Initing Item UIChatCellViewUser");
        }
    }

    private void SetTxtName()
    {
        if (txtNameNear)
        {
            txtNameNear.text = Data.displayName.ToUpper();
        }
        if (txtNameChatPrivate)
        {
            txtNameChatPrivate.text = Data.displayName.ToUpper();
        }
    }

    private void OnClickShowPopupInfo()
    {
        Singleton<EventManager>.Instance.Notify("ShowInfoPlayerPopup", Data.userId);
    }

    /// <summary>
    /// Receives a user id from the status event; rows for other users ignore it.
    /// </summary>
    public async void SetIconStatus(object data)
    {
        var uid = (string)data;
        CustomLogger.LogErrorOfOther("SetIconStatus: " + uid + "///" + Data.userId);
        // Data must already be set, so an event arriving before SetData throws here.
        if (!Data.userId.Equals(uid))
        {
            return;
        }

        var player = await Singleton<SocketDataManager>.Instance.GetDataUser(uid);

        if (player != null)
        {
            CustomLogger.LogErrorOfOther($"player.Status" + player.Status);

            if (player.Status == UserStatus.QUIT)
            {
                iconOnline.gameObject.SetActive(false);
                iconOffline.gameObject.SetActive(true);
                txtStatus.text = "Offline";
            }
            else
            {
                iconOnline.gameObject.SetActive(true);
                iconOffline.gameObject.SetActive(false);
                txtStatus.text = "Online";
            }
        }
        else
        {
            // Unknown players hide both icons but keep the previous status text.
            iconOnline.gameObject.SetActive(false);
            iconOffline.gameObject.SetActive(false);
        }
    }

    private void OnClickOpenProfile()
    {
        API.GetUserInfoOther(Data.userId, () =>
        {
            UIGlobal.Instance.ShowProfileOtherScene(true);
        });
        Singleton<SceneBase>.Instance.RemoveScene("Chat");
        Singleton<SceneBase>.Instance.RemoveScene("Friend");
    }

    public void Select()
    {
        OnClickSelectFriendChat();
    }

    private void OnClickSelectFriendChat()
    {
        // Clears the badge locally before the server is told the chat was seen.
        NumberUnread = 0;
        API.ChatSeen(UserId, _chatUsers.LoadAgainNotify);
        switch (_chatUsers.Chat.CurrentMode)
        {
            case UIChat.ChatMode.Private:

                // Private mode loads by row position, Near mode switches to private chat first and
                // loads by user data.
                _chatUsers.LoadChatForUser(Index);
                break;

            case UIChat.ChatMode.Near:

                _chatUsers.Chat.OnClickChatPrivate();
                _chatUsers.LoadChatForUser(Data);
                break;
        }

    }

    private async void OnClickSendGift()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        Singleton<SceneBase>.Instance.LoadScene("SendGift", UnityEngine.SceneManagement.LoadSceneMode.Additive, true, true);
        // Polls every 100 ms until the additively loaded scene creates its manager; it waits
        // forever if it never appears.
        while (!SendGiftManager.Instance)
        {
            await Task.Delay(100);
        }
        SendGiftManager.Instance.ShowPopupSendSingle();
    }

    private void OnClickAddFriend()
    {
    }

    public void EnableButton()
    {
    }

    private void DisableButton()
    {
    }
}
