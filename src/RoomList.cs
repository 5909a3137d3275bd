/*
 * Room list panel with create, quick-join, refresh and exit buttons. GenerateRoomItems fills it
 * with one RoomItem per room and keeps the items in a pool to reuse them on later calls. Refresh
 * and quick join send their requests, then show the loading overlay with a timeout notice. RoomUI
 * supplies the data: UpdateRoomList shows this panel and calls GenerateRoomItems, and
 * ShowRoomNotReady forwards here. Start raises RoomData's IsOpenListRoom flag, which
 * RoomUI.SetupUI reads and clears.
 */
using System.Collections.Generic;
using Common.Global;
using EduGame.APIDataType;
using Brirovel;
using Brirovel.ClientSocket;
using Brirovel.Room;
using Brirovel.Utilities;
using SslSocket.SocketService;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RoomList : MonoBehaviour
{
    [SerializeField] private Button btnCreateRoom;
    [SerializeField] private Button btnQuickJoin;
    [SerializeField] private Button btnExit;
    [SerializeField] private Button btnRefresh;
    [SerializeField] private Transform content;
    [SerializeField] private RoomItem itemPrefab;

    /// <summary>
    /// Every RoomItem ever instantiated, so items are reused instead of destroyed.
    /// </summary>
    private Queue<RoomItem> _items = new Queue<RoomItem>();
    /// <summary>
    /// Per-call copy of the pool. Dequeuing from it hands out reusable items without changing
    /// _items.
    /// </summary>
    private Queue<RoomItem> _temp;

    public void Start()
    {
        btnExit.onClick.AddListener(OnClickExit);
        btnCreateRoom.onClick.AddListener(OnClickCreateRoom);
        btnRefresh.onClick.AddListener(OnClickRefresh);
        btnQuickJoin.onClick.AddListener(OnClickQuickJoin);
        Singleton<RoomData>.Instance.IsOpenListRoom = true;
    } 

    private void OnClickQuickJoin()
    {
        SocketMainService.SendQuickJoinRequest();

        // Quick join waits up to 60 seconds. On timeout it shows a server-not-responding notice.
        Singleton<LoadingManager>.Instance.Show(true, () => {
            Singleton<Notice>.Instance.Show(
                    "Thông báo",
                    "Máy chủ không phản hồi, bạn thử lại nhé...",
                    "",
                    "Đóng",
                    null,
                    null,
                    true,
                    true);
            Debug.LogError("Quick join not response");
        }, null, 60f);
    }

    private void OnClickRefresh()
    {
        // The button stays disabled until the overlay ends, either by timeout or through the
        // second callback, which re-enables it.
        btnRefresh.interactable = false;
        Singleton<LoadingManager>.Instance.Show(true, () => {
            Debug.LogError("time out");
            Singleton<Notice>.Instance.Show(
                    "Thông báo",
                    "Có lỗi xảy ra, vui lòng thử lại!",
                    "",
                    "Đóng",
                    null,
                    null,
                    true,
                    true);
            btnRefresh.interactable = true;
        }, () => {
            btnRefresh.interactable = true;
        }, 5f);
        Singleton<RoomData>.Instance.GetRoomsGame(Singleton<RoomData>.Instance.GameType);
    }

    private void OnClickCreateRoom()
    {
        RoomUI.Instance.InitRoomCreate();
    }

    private void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowDialog();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ShowRoomNotReady()
    {
        // Confirm sends a reconnect request; cancel runs the same path as the exit button.
        Singleton<Notice>.Instance.Show(
                "Thông báo",
                "Bạn đang trong một trận đấu",
                "Đến",
                "Đóng",
                () => { SocketMainService.SendReconnect(); },
                () => { OnClickExit(); },
                false,
                true);
    }

    public void GenerateRoomItems(Dictionary<string, RoomGame> dataResults)
    {
        _temp = new Queue<RoomItem>(_items);

        // All pooled items are hidden first. Any left over after the loop stay hidden.
        foreach (var itemShow in _temp)
        {
            itemShow.gameObject.SetActive(false);
        }

        int index = 0;

        foreach (var roomData in dataResults)
        {
            // Derives a five-digit short id from the room id's hash. Example: a hash of -123456789
            // becomes 123456789, its first five digits "12345", so the short id is 12345.
            roomData.Value.roomInfo.shortId = int.Parse(Mathf.Abs(roomData.Value.roomInfo.roomId.GetHashCode()).ToString().Substring(0,5));
            
            // Reuses hidden pooled items first and creates new ones only when they run out. New
            // items join _items, so the pool grows to the largest list seen. Items are numbered
            // from 1 in dictionary order.
            if (_temp.Count > 0)
            {
                var itemShow = _temp.Dequeue();
                itemShow.gameObject.SetActive(true);
                itemShow.Init(index + 1, roomData.Value);
            }
            else
            {
                var item = Instantiate(itemPrefab, content);
                item.Init(index + 1, roomData.Value);
                _items.Enqueue(item);
            }
            
            index++;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
