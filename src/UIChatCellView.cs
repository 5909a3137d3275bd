using DG.Tweening;
using EnhancedScrollerDemos.SelectionDemo;
using EnhancedUI.EnhancedScroller;
using Brirovel.Common.Define;
using MessagePack;
using SslSocket;
using SslSocket.Enum;
using SslSocket.ResponseDTO;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UI.PlayerInfos;
/// <summary>
/// Chat message cell; the same prefab logic serves the main game chat (one rich-text line) and the
/// chat screen (sized bubble).
/// </summary>
public class UIChatCellView : EnhancedScrollerCellView
{
    [SerializeField]
    private bool isMainGameChat;
    [SerializeField]
    private string otherNameColor;
    [SerializeField]
    private string myNameColor;
    [SerializeField]
    private Text txtContent;
    [SerializeField]
    private TMP_Text tmptxtContent;
    [SerializeField]
    private TMP_Text txtDisplayName;
    [SerializeField]
    private Text txtNumberHeart;
    [SerializeField]
    private Text txtTime;
    [SerializeField]
    private RectTransform contentRect;
    [SerializeField]
    private RectOffset contentBuffer;
    [SerializeField]
    private Image imgLoading;
    [SerializeField]
    private Image imgDone;
    [SerializeField]
    private Button btnShowInfo;
    [SerializeField]
    private Button buttonHeart;
    [SerializeField]
    private Button btnOpenChat;
    [SerializeField]
    private Image imgBg;
    [SerializeField]
    private Sprite sprMine;
    [SerializeField]
    private Sprite[] sprBgs;
    [SerializeField]
    private AvatarDisplay avatar;
    [SerializeField]
    private Image imgStar;
    [SerializeField]
    private float maxWidthBg;
    [SerializeField]
    private float paddingTextContent;

    private UIChat _chat;
    private UIChatItemData _data;

    public SelectedDelegate Selected;

    public Text TxtContent { get { return txtContent; } }
    public RectTransform ContentRect { get { return contentRect; } }
    public RectOffset ContentBuffer { get { return contentBuffer; } }

    /// <summary>
    /// Bubbles never shrink below 60% of the widest bubble, e.g. maxWidthBg 500 gives a 300 floor.
    /// </summary>
    private float _minWidthBg => 0.6f * maxWidthBg;

    /// <summary>
    /// Fills layout values from the prefab only when left at zero in the inspector, so hand-set
    /// values survive edits.
    /// </summary>
    private void OnValidate()
    {
        if (imgBg != null)
        {
            if (maxWidthBg == 0)
            {
                maxWidthBg = imgBg.rectTransform.rect.width;
            }
            if (paddingTextContent == 0)
            {
                // Padding is the horizontal gap between bubble and text, added back to measured
                // text width when sizing.
                paddingTextContent = maxWidthBg - txtContent.rectTransform.rect.width;
            }
        }
    }
    private void Start()
    {
        if (btnOpenChat)
        {
            btnOpenChat.onClick.AddListener(OnSelectOpenChat);
        }
    }

    private void OnDestroy()
    {
        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }
    }

    private void ShowInfo()
    {
        _chat.ShowUserInfo();
    }

    // Update the cell view with the given data
    public async void SetData(UIChat chat, UIChatItemData data, bool isMine)
    {
        _chat = chat;
        _data = data;
        // The lookup runs before the empty-sender check, so it is issued even for messages that
        // return early.
        var player = await Singleton<SocketDataManager>.Instance.GetDataUser(_data.ChatData.SenderId);
        if (_data != data)
        {
            return;
        }
        // Messages without a sender show only their text, with no avatar, name, time or bubble
        // styling.
        if (string.IsNullOrEmpty(data.ChatData.SenderId))
        {
            SetTextContent(_data.ChatData.Message);
            return;
        }
        var responseDTO = data.ChatData;
        // remove any old handlers
        if (_data != null)
        {
            _data.selectedChanged -= SelectedChanged;
        }

        avatar.SetData(false, _data.ChatData.SenderId);

        txtDisplayName.text = isMine ? $"Tôi" : (player.DisplayName);
        txtContent.text = responseDTO.Message;

        // Profile popup is wired only for other users and only outside a room; RemoveAllListeners
        // keeps recycled cells from stacking handlers.
        if (btnShowInfo && !isMine && !Brirovel.Room.RoomOptionParam.CheckInRoom())
        {
            btnShowInfo.onClick.RemoveAllListeners();
            btnShowInfo.onClick.AddListener(OnClickShowInfo);
        }

        if (isMainGameChat)
        {
            tmptxtContent.text = responseDTO.Message;
            var colorNameFriend = isMine ? myNameColor : otherNameColor;
            // Main chat shows "name:message" in one text, the name coloured by the serialized
            // hex/colour string.
            SetTextContent($"<color={colorNameFriend}>" + txtDisplayName.text + $":</color>{responseDTO.Message}");
        }

        // Removing first keeps exactly one subscription when a recycled cell is given the same
        // data again.
        _data.selectedChanged -= SelectedChanged;
        _data.selectedChanged += SelectedChanged;

        txtTime.text = GetTime(responseDTO.TimeSent);
        SetBgImage(isMine, player.Level);

        if (!isMainGameChat)
        {
            // Width is clamped into [60% of max, max]; e.g. text 200 + padding 40 with max 500
            // gives 300, text 400 gives 440, text 480 gives 500.
            float width = _data.width + paddingTextContent;

            width = width > _minWidthBg ? width : _minWidthBg;

            var willSetWidthBg = maxWidthBg > width ? width : maxWidthBg;

            imgBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, willSetWidthBg);
        }

    }

    private void SetTextContent(string msg)
    {
        if (txtContent)
        {
            txtContent.text = msg;
        }
        if (tmptxtContent)
        {
            tmptxtContent.text = msg;
        }
    }

    private void SelectedChanged(bool selected)
    {
    }

    /// <summary>
    /// Converts to UTC then to local, so Unspecified times are treated as local and Utc times are
    /// shown in device time.
    /// </summary>
    private string GetTime(System.DateTime dateTime)
    {
        System.DateTime favtime = dateTime.ToUniversalTime();
        return GetTimeDefault(favtime.ToLocalTime());
    }

    private string GetTimeDefault(System.DateTime dateTime)
    {
        var dateString = dateTime.ToString("dd/MM/yyyy");
        var timeString = dateTime.ToString("HH:mm");

        // Format is "HH:mm <weekday>,dd/MM/yyyy", e.g. "14:05 Thứ 2,01/01/2024".
        return timeString + " " + GetDayOfWeek(dateTime) + "," + dateString;
    }

    private string GetDayOfWeek(System.DateTime dateTime, string before = "Thứ")
    {
        // Monday to Saturday are numbered 2 to 7 after the prefix; Sunday has its own label.
        switch (dateTime.DayOfWeek)
        {
            case System.DayOfWeek.Sunday:
                return $"Chủ nhật";
            case System.DayOfWeek.Monday:
                return before + " " + 2;
            case System.DayOfWeek.Tuesday:
                return before + " " + 3;
            case System.DayOfWeek.Wednesday:
                return before + " " + 4;
            case System.DayOfWeek.Thursday:
                return before + " " + 5;
            case System.DayOfWeek.Friday:
                return before + " " + 6;
            case System.DayOfWeek.Saturday:
                return before + " " + 7;
        }
        return "";
    }

    public void OnSelectOpenChat()
    {
        if (Selected != null && isMainGameChat)
        {
            Selected(this);
        }
    }

    /// <summary>
    /// Own messages use one sprite; others pick by level thresholds 10/25/35/50/70, so sprBgs needs
    /// at least six entries.
    /// </summary>
    private void SetBgImage(bool isMine, int level)
    {
        if (isMine)
        {
            imgBg.sprite = sprMine;
            return;
        }
        if (level <= 10)
        {
            imgBg.sprite = sprBgs[0];
            return;
        }
        if (level <= 25)
        {
            imgBg.sprite = sprBgs[1];
            return;
        }
        if (level <= 35)
        {
            imgBg.sprite = sprBgs[2];
            return;
        }
        if (level <= 50)
        {
            imgBg.sprite = sprBgs[3];
            return;
        }
        if (level <= 70)
        {
            imgBg.sprite = sprBgs[4];
            return;
        }
        imgBg.sprite = sprBgs[5];
    }

    public void ShowLoading()
    {

    }
    public void ShowDone()
    {

    }

    private void OnClickShowInfo()
    {
        Singleton<EventManager>.Instance.Notify("ShowInfoPlayerPopup", _data.ChatData.SenderId);
    }
}
