/*
 * Holds one list of user rows for the EnhancedScroller, filled either from API.GetChatList for
 * private chats or from LobbyRoomManager's players for nearby chat. UIChat must call Init first,
 * which sets Chat and the scroller delegate. Picking a row calls LoadChatForUser, which clears the
 * row's unread count and passes the id to UIChat.LoadPrivateChat. AddUnread, called by UIChat for
 * a private message from someone not open, either raises that user's count or reloads the whole
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduGame;
using EduGame.APIDataType;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The user list beside the chat: private conversations (from the chat API) or the players nearby.
/// </summary>
public class UIChatUsers : MonoBehaviour, IEnhancedScrollerDelegate
{
    private const int PAGE_SIZE_USER = 50;

    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private UIChatCellViewUser cellViewPrefab;
    [SerializeField] private float cellSize;

    private readonly List<UIChatUserItemData> _users = new List<UIChatUserItemData>();

    public UIChat Chat { get; private set; }

    /// <summary>
    /// Reloads the conversations so the unread counts follow the server after a chat is seen.
    /// </summary>
    public Action LoadAgainNotify { get; private set; }

    public void Init(UIChat chat)
    {
        Chat = chat;
        scroller.Delegate = this;
        // Does nothing unless the chat is in private mode, so a late call after switching tabs
        // leaves the nearby list alone.
        LoadAgainNotify = () =>
        {
            if (Chat.CurrentMode == UIChat.ChatMode.Private)
            {
                LoadPrivateUsers(null);
            }
        };
    }

    public void LoadPrivateUsers(Action onLoaded)
    {
        API.GetChatList(PAGE_SIZE_USER, 0, json =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<ObjectChat>>(json);
            // The callback replaces the whole list. A response without results leaves it empty,
            // but onLoaded still runs.
            _users.Clear();
            if (response?.data?.results != null)
            {
                foreach (var item in response.data.results)
                {
                    _users.Add(new UIChatUserItemData
                    {
                        userId = item.userId,
                        displayName = item.userName,
                        level = item.level,
                        numberMessageUnRead = item.unreadMessage,
                        fittings = item.fittings,
                        indexFrameAvatar = item.indexAvatarFrame
                    });
                }
            }
            scroller.ReloadData();
            onLoaded?.Invoke();
        });
    }

    public async void ShowNearUsers()
    {
        // The list is cleared first and reloaded only once every player has been awaited in turn.
        // Without LobbyRoomManager, it ends up empty.
        _users.Clear();
        if (LobbyRoomManager.Instance)
        {
            // The keys are copied, so the loop survives PlayerDisplays changing during the awaits.
            // A player whose data comes back null is skipped.
            foreach (var userId in LobbyRoomManager.Instance.PlayerDisplays.Keys.ToList())
            {
                var user = await Singleton<SocketDataManager>.Instance.GetDataUser(userId);
                if (user == null)
                {
                    continue;
                }
                _users.Add(new UIChatUserItemData
                {
                    userId = user.Id,
                    displayName = user.DisplayName,
                    level = user.Level,
                    fittings = user.CharacterEquipments,
                    indexFrameAvatar = user.IndexAvatarFrame
                });
            }
        }
        scroller.ReloadData();
    }

    public void LoadChatForUser(int index)
    {
        LoadChatForUser(_users[index]);
    }

    /// <summary>
    /// A user without a conversation yet is put at the top of the list before the chat opens; the
    /// server is told that the unread messages are seen.
    /// </summary>
    public void LoadChatForUser(UIChatUserItemData data)
    {
        // Rows match by userId. For example, a friend opened from a profile who has no
        // conversation yet is inserted at index 0.
        var user = _users.FirstOrDefault(x => x.userId == data.userId);
        if (user == null)
        {
            user = data;
            _users.Insert(0, user);
        }
        // ChatSeen is called only when there were unread messages.
        if (user.numberMessageUnRead > 0)
        {
            API.ChatSeen(user.userId);
        }
        user.numberMessageUnRead = 0;
        scroller.ReloadData();
        Chat.LoadPrivateChat(user.userId);
    }

    public void AddUnread(string userId)
    {
        var user = _users.FirstOrDefault(x => x.userId == userId);
        if (user == null)
        {
            // An unknown sender means a new conversation, so the list is fetched again rather than
            // adding a row without that user's details.
            LoadPrivateUsers(null);
            return;
        }
        user.numberMessageUnRead++;
        scroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _users.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cell = scroller.GetCellView(cellViewPrefab) as UIChatCellViewUser;
        var data = _users[dataIndex];
        cell.Index = dataIndex;
        cell.SetData(data, this);
        cell.NumberUnread = data.numberMessageUnRead;
        return cell;
    }
}
