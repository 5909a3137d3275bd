/*
 * Mini chat panel with Global, Near and System tabs over one EnhancedScroller. Choosing a tab
 * clears _data, adds fixed intro lines and, for Global and Near, rows built from
 * Chat.ChatData.GlobalChats, then reloads the scroller once. While a tab is open, the
 * AddMessageChatGlobal and ReceiveChatGlobal events append single rows for the tabs that show
 * them. The previous and next buttons push the scroller by velocity, and sender names are fetched
 * through SocketDataManager with one awaited lookup per message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduGame;
using SslSocket.ResponseDTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIChatMini : MonoBehaviour
{
    [SerializeField] private CustomEnhancedScroller16 enhancedScroller;
    [SerializeField] private ButtonEventDisplay btnGlobal;
    [SerializeField] private ButtonEventDisplay btnNear;
    [SerializeField] private ButtonEventDisplay btnSystem;
    [SerializeField] private Button btnPre;
    [SerializeField] private Button btnNext;
    [SerializeField] private float velocity;
    [SerializeField] private TMP_Text tempMyText;
    [SerializeField] private float paddingCellSize;
    private List<BaseDataItem> _data;
    private ETypeChatMini _mode;
    /// <summary>
    /// True when the last visible cell is within two rows of the end. It is read after the new row
    /// is added, so with 10 rows and EndCellViewIndex 8 it is true.
    /// </summary>
    private bool _isReloadScroll => enhancedScroller.scroller.EndCellViewIndex >= _data.Count - 2;
    
    /// <summary>
    /// Handlers are registered in Awake and removed only in OnDestroy, so they stay subscribed
    /// while the panel is disabled.
    /// </summary>
    private void Awake()
    {
        EventManager.Instance.AddEvent(EventName.AddMessageChatGlobal, AddMessageChatGlobal);
        EventManager.Instance.AddEvent(EventName.ReceiveChatGlobal, ReceiveChatGlobal);
    }

    private void Start()
    {
        _data = new List<BaseDataItem>();
        btnGlobal.onClick.RemoveAllListeners();
        btnGlobal.onClick.AddListener(OnClickGlobal);
        
        btnNear.onClick.RemoveAllListeners();
        btnNear.onClick.AddListener(OnClickNear);
        
        btnSystem.onClick.RemoveAllListeners();
        btnSystem.onClick.AddListener(OnClickSystem);
        
        btnPre.onClick.RemoveAllListeners();
        btnPre.onClick.AddListener(OnClickPre);
        btnNext.onClick.RemoveAllListeners();
        btnNext.onClick.AddListener(OnClickNext);

        // Invoked after all listeners are attached, so the panel opens on the Global tab.
        btnGlobal.onClick.Invoke();
    }

    private void OnClickPre()
    {
        // A negative velocity scrolls back, and the positive one scrolls forward.
        enhancedScroller.AddVelocity(-velocity);
    }
    
    private void OnClickNext()
    {
        enhancedScroller.AddVelocity(velocity);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveEvent(EventName.AddMessageChatGlobal, AddMessageChatGlobal);
        EventManager.Instance.RemoveEvent(EventName.ReceiveChatGlobal, ReceiveChatGlobal);
    }

    /// <summary>
    /// Adds the current user's own sent message to the Global or Near tab, labelled with the open
    /// tab; the System tab ignores it.
    /// </summary>
    private async void AddMessageChatGlobal(object data)
    {
        var msg = data as UIChat.DataMessage;
        if (msg == null) return;
        
        var user = await SocketDataManager.Instance.GetDataUser(msg.chat.SenderId);
        if (_mode == ETypeChatMini.Near || _mode == ETypeChatMini.Global)
        {
            ChatMiniData dataItem = GetCellData(msg.chat.Message, user.DisplayName, _mode);
            _data.Add(dataItem);
            enhancedScroller.AddNewRow(dataItem, _isReloadScroll);
        }
    }

    private async void ReceiveChatGlobal(object data)
    {
        // The payload must be a ChatInGameResponse or the cast throws, and messages that
        // Utils.IsMyUserId marks as the current user's are dropped.
        ChatInGameResponse chatInGame = (ChatInGameResponse)data;
        if (Utils.IsMyUserId(chatInGame.SenderId)) return;
        var user = await SocketDataManager.Instance.GetDataUser(chatInGame.SenderId);
        if (_mode == ETypeChatMini.Global)
        {
            ChatMiniData dataItem = GetCellData(chatInGame.Message, user.DisplayName, ETypeChatMini.Global);
            _data.Add(dataItem);
            enhancedScroller.AddNewRow(dataItem, _isReloadScroll);
        } else if (_mode == ETypeChatMini.Near)
        {
            // Near only shows senders who have a player display in the lobby room when the message
            // arrives.
            var players = LobbyRoomManager.Instance.PlayerDisplays.Values.Select(c => c).ToList();
            if (players.Any(x => x.UserId.Equals(chatInGame.SenderId)))
            {
                ChatMiniData dataItem = GetCellData(chatInGame.Message, user.DisplayName, ETypeChatMini.Near);
                _data.Add(dataItem);
                enhancedScroller.AddNewRow(dataItem, _isReloadScroll);
            }
        }
    }
    
    int GetCellSize(ChatMiniData data)
    {
        tempMyText.text = data.Message;
        // The height is the measured preferred height of the message alone plus padding, floored:
        // 37.6 plus 10 gives 47. The sender prefix is not measured.
        return (int)Math.Floor(tempMyText.preferredHeight + paddingCellSize);
    }

    private async void OnClickGlobal()
    {
        DeActiveButton(btnGlobal);
        _mode = ETypeChatMini.Global;

        var listMessages = Chat.ChatData.GlobalChats;

        _data.Clear();
        
        // Intro lines have an empty sender, so the cell shows them without a name.
        _data.Add(GetCellData("Chào mừng bạn đến với thế giới Brirovel!", "", ETypeChatMini.Global));
        _data.Add(GetCellData("Hãy cùng khám phá và trò chuyện với bạn bè.", "", ETypeChatMini.Global));
        _data.Add(GetCellData("Click vào đây để mở cửa sổ chat thế giới nhé.", "", ETypeChatMini.Global));
        
        // Lookups are awaited one at a time, which keeps rows in chat order.
        foreach (var item in listMessages)
        {
            var user = await SocketDataManager.Instance.GetDataUser(item.SenderId);
            _data.Add(GetCellData(item.Message, user.DisplayName, ETypeChatMini.Global));
        }
        enhancedScroller.ReloadData(_data);
    }
    
    private async void OnClickNear()
    {
        DeActiveButton(btnNear);
        _mode = ETypeChatMini.Near;
        
        var listMessages = Chat.ChatData.GlobalChats;
        var players = LobbyRoomManager
            .Instance.PlayerDisplays.Values.Select(c => c).ToList();

        
        _data.Clear();
        _data.Add(GetCellData("!", "", ETypeChatMini.Near));
        // Near shows the user's own messages under the profile name without a lookup. Other
        // senders' messages appear only if the sender is among the player displays captured at
        // click time.
        foreach (var item in listMessages)
        {
            if (Config.Instance.UserData.data.id.Equals(item.SenderId))
            {
                _data.Add(GetCellData(item.Message, Config.Instance.UserData.data.displayName, ETypeChatMini.Near));
            }
            else if (players.Any(x => x.UserId.Equals(item.SenderId)))
            {
                var user = await SocketDataManager.Instance.GetDataUser(item.SenderId);
                _data.Add(GetCellData(item.Message, user.DisplayName, ETypeChatMini.Near));
            }
        }
        enhancedScroller.ReloadData(_data);
    }
    
        private void OnClickSystem()
        {
            DeActiveButton(btnSystem);
            _mode = ETypeChatMini.System;
            
            // The System tab lists only its single intro line.
            _data.Clear();
            _data.Add(GetCellData("Đây là nơi bạn nhận tin nhắn từ hệ thống!", "", ETypeChatMini.System));
            enhancedScroller.ReloadData(_data);
        }

    ChatMiniData GetCellData(string msg, string displayName, ETypeChatMini typeChatMini)
    {
        ChatMiniData item = new ChatMiniData();
        // Every row is MyText, so none of them is treated as a spacer.
        item.cellType = BaseDataItem.CellType.MyText;
        item.SenderName = displayName;
        item.Message = msg;
        item.cellSize = GetCellSize(item);
        item.TypeChatMini = typeChatMini;
        return item;
    }

    /// <summary>
    /// All three tabs are re-enabled and only the chosen one is disabled, which marks it as the
    /// open tab.
    /// </summary>
    private void DeActiveButton(ButtonEventDisplay btn)
    {
        btnGlobal.interactable = true;
        btnNear.interactable = true;
        btnSystem.interactable = true;
        if (btn)
        {
            btn.interactable = false;
        }
    }

    public enum ETypeChatMini
    {
        Global,
        Near,
        System
    }
}
