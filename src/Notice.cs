using System;
using System.Collections.Generic;
using Brirovel.ClientSocket;
using EduGame;
using SslSocket.SocketService;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's one notice popup: a title, a content text and up to two buttons with their callbacks,
/// plus a close button. A notice asked for while another is open waits its turn unless closeOther
/// is set.
/// </summary>
public class Notice : Singleton<Notice>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private TMP_Text txtTitle;
    [SerializeField] private TMP_Text txtContent;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private TMP_Text txtConfirm;
    [SerializeField] private Button btnCancel;
    [SerializeField] private TMP_Text txtCancel;
    [SerializeField] private Button btnClose;

    private readonly Queue<(InviteNoticeInfor info, bool hasCancel)> _waiting = new Queue<(InviteNoticeInfor, bool)>();
    private InviteNoticeInfor _current;

    protected override void Awake()
    {
        base.Awake();
        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnCancel.onClick.AddListener(OnClickCancel);
        btnClose.onClick.AddListener(OnClickClose);
        panel.SetActive(false);
    }

    public bool IsPopupActive()
    {
        return panel.activeSelf;
    }

    /// <summary>
    /// Shows the localized text of a message key with a single close button.
    /// </summary>
    public void Show(string content)
    {
        Show("Thông báo", Singleton<Config>.Instance.GetLocalizeText(content), "", "Đóng");
    }

    /// <summary>
    /// An empty confirm or cancel text hides that button. closeOther drops the notices waiting and
    /// replaces the one on screen; hide also closes the loading overlay; hasCancel shows the close
    /// button, which shuts the notice without running a callback.
    /// </summary>
    public void Show(string title, string content, string confirm, string cancel, Action onConfirm = null,
        Action onCancel = null, bool closeOther = false, bool hide = false, bool hasCancel = true)
    {
        if (hide)
        {
            Singleton<LoadingManager>.Instance.Hide();
        }

        var info = new InviteNoticeInfor
        {
            Tittle = title,
            Content = content,
            Confirm = confirm,
            Cancel = cancel,
            OnConfirm = onConfirm,
            OnCancel = onCancel,
            IsHideConfirm = string.IsNullOrEmpty(confirm)
        };

        if (closeOther)
        {
            _waiting.Clear();
            Display(info, hasCancel);
        }
        else if (IsPopupActive())
        {
            _waiting.Enqueue((info, hasCancel));
        }
        else
        {
            Display(info, hasCancel);
        }
    }

    /// <summary>
    /// Invitation from the room socket: accepting joins the room with the password it carries.
    /// </summary>
    public void ShowPopupInvite(UserInGame sender, EduGame.APIDataType.RoomInfo roomInfo)
    {
        Show("Thông báo", $"<b>{sender.DisplayName}</b> mời bạn vào phòng chơi", "Đồng ý", "Từ chối",
            () => SocketMainService.SendJoinRoomRequest(roomInfo), null, false, false, false);
    }

    /// <summary>
    /// Invitation from the legacy socket: the answer, accepted or declined, goes back to the sender.
    /// </summary>
    public void AddInviteNotice(Brirovel.Common.DTO.InviteRoomResponse data)
    {
        var info = new InviteNoticeInfor
        {
            Tittle = "Thông báo",
            Content = "Bạn nhận được lời mời vào phòng chơi",
            Confirm = "Đồng ý",
            Cancel = "Từ chối",
            Invite = data,
            OnConfirm = () => AnswerInvite(data, true),
            OnCancel = () => AnswerInvite(data, false)
        };

        if (IsPopupActive())
        {
            _waiting.Enqueue((info, false));
        }
        else
        {
            Display(info, false);
        }
    }

    private void AnswerInvite(Brirovel.Common.DTO.InviteRoomResponse data, bool isAccept)
    {
        UserSocketClient.SendResultInviteRoomRequest(data.RoomId, isAccept, data.UserIdSend,
            Singleton<Config>.Instance.UserInfo.displayName, Singleton<Config>.Instance.UserData.data.id, !isAccept);
    }

    private void Display(InviteNoticeInfor info, bool hasCancel)
    {
        _current = info;
        txtTitle.text = info.Tittle;
        txtContent.text = info.Content;
        txtConfirm.text = info.Confirm ?? string.Empty;
        txtCancel.text = info.Cancel ?? string.Empty;
        btnConfirm.gameObject.SetActive(!info.IsHideConfirm);
        btnCancel.gameObject.SetActive(!string.IsNullOrEmpty(info.Cancel));
        btnClose.gameObject.SetActive(hasCancel);
        panel.SetActive(true);
    }

    private void OnClickConfirm()
    {
        Close()?.OnConfirm?.Invoke();
        ShowNext();
    }

    private void OnClickCancel()
    {
        Close()?.OnCancel?.Invoke();
        ShowNext();
    }

    private void OnClickClose()
    {
        Close();
        ShowNext();
    }

    private InviteNoticeInfor Close()
    {
        var info = _current;
        _current = null;
        panel.SetActive(false);
        return info;
    }

    private void ShowNext()
    {
        if (!IsPopupActive() && _waiting.Count > 0)
        {
            var next = _waiting.Dequeue();
            Display(next.info, next.hasCancel);
        }
    }
}
