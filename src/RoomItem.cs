/*
 * Fills one row of the room list from a RoomGame and joins that room on click. Init shows the
 * room's name, owner, player count and status, picks a lock or reward-ticket icon, and activates
 * one player slot per allowed player. OnClickJoin either opens the password dialog or sends a join
 * request over the socket, showing a loading screen whose callback requests the room list again.
 * The static haveTicket flag is shared by all rows.
 */
using System.Collections.Generic;
using EduGame;
using EduGame.APIDataType;
using SslSocket.SocketService;
using EduGames;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomItem : MonoBehaviour
{
    [Header("UI Components")]
    [SerializeField] private Button joinButton;
    [SerializeField] private TMP_Text id;
    [SerializeField] private TMP_Text roomName;
    [SerializeField] private TMP_Text ownerName;
    [SerializeField] private TMP_Text txtStatus;
    [SerializeField] private TMP_Text playerNumber;
    [SerializeField] private TMP_Text itemName;
    [SerializeField] private TMP_Text shortId;
    [SerializeField] private Image roomIcon;

    [Header("Room Icon Images")]
    [SerializeField] private Sprite lockIcon;
    [SerializeField] private List<Sprite> ticketIcon;
    [SerializeField] private GameObject viewerIcon;
    
    [SerializeField] private List<RoomPlayerUIManager> playerUIManagers; 
    private RoomInfo _roomInfo;
    /// <summary>
    /// When this static flag is set, clicking join records the room id in RoomOptionParam.
    /// </summary>
    public static bool haveTicket;
    
    private RoomGame _roomGame;
    void Start()
    {
        joinButton.onClick.AddListener(OnClickJoin);
    }

    private void OnClickJoin()
    {
        if (haveTicket)
        {
            RoomOptionParam.Instance.roomId = _roomInfo.roomId;
        }
            
        // Password rooms go through the JoinWithPass dialog with the room info, while open rooms
        // send the join request right away.
        if(_roomGame.hasPassword)
        {
            RoomUI.Instance.JoinWithPass.Show(_roomInfo);
        }
        else
        {
            Singleton<LoadingManager>.Instance.Show(true, () =>
            {
                Singleton<RoomData>.Instance.GetRoomsGame(Singleton<RoomData>.Instance.GameType);
            });
            SocketMainService.SendJoinRoomRequest(_roomInfo, false); 
        }
        
    }

    /// <summary>
    /// The index and name are set at once; the rest of the row is filled only after the owner
    /// lookup completes. Because the method is async void, the caller cannot wait for it or catch
    /// its errors.
    /// </summary>
    public async void Init(int index, RoomGame roomGame)
    {
        _roomGame = roomGame;
        _roomInfo = roomGame.roomInfo;
        id.text = index.ToString();
        roomName.text = _roomInfo.roomName;
        var ownerInfo = await Singleton<SocketDataManager>.Instance.GetDataUserOffline(_roomInfo.roomOwnerId);
        // If the owner is unknown, the room's short id is shown in the owner column.
        if (ownerInfo != null)
        {
            ownerName.text = ownerInfo.DisplayName;
        }
        else
        {
            ownerName.text = _roomInfo.shortId.ToString();
        }
            
        playerNumber.text = roomGame.playerCount.ToString() + "/" + _roomInfo.maxPlayer.ToString();
        
        // Any status other than the enum default counts as playing and disables joining. Otherwise
        // joining is allowed only while a seat is free, so 3/4 is joinable and 4/4 is not.
        if (roomGame.status != default(RoomStatus))
        {
            txtStatus.text = "Đang chơi";
            joinButton.interactable = false;
        }
        else
        {
            txtStatus.text = "Tham gia";
            joinButton.interactable = roomGame.playerCount < _roomInfo.maxPlayer;
        }

        itemName.gameObject.SetActive(false);
        shortId.text = _roomInfo.shortId.ToString();
        // A password lock icon takes priority over the reward icon, and the item name is shown
        // only for reward rooms without a password.
        if (roomGame.hasPassword == false)
        {
            if (_roomInfo.listRewardItem != null && _roomInfo.listRewardItem.Count > 0)
            {
                // The sprite is chosen by the first reward item's Index minus a fixed offset, so
                // that Index must fall inside the ticketIcon list range.
                roomIcon.sprite = ticketIcon[_roomInfo.listRewardItem[0].Index - 101];
                roomIcon.gameObject.SetActive(true);
                var itemInfo = Singleton<Config>.Instance.GetItemInfo(_roomInfo.listRewardItem[0].Id);
                itemName.SetText(itemInfo.name);
                itemName.gameObject.SetActive(true);
            }
            else
            {
                roomIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            roomIcon.gameObject.SetActive(true);
            roomIcon.sprite = lockIcon;
        }

        
        // The property pattern applies the viewer flag only when deserialization yields an object;
        // otherwise the icon keeps its previous state.
        if (JsonConvert.DeserializeObject<ConfigJsonMathBattleGame>(_roomInfo.configJson) is {} configJson)
        {
            viewerIcon.SetActive(configJson.IsOnlyViewer);
        }

        // Slots up to maxPlayer are shown and reset and the rest are hidden, so maxPlayer must not
        // exceed the number of slots. For example, a maxPlayer of 4 with six slots shows four.
        for (int i = 0; i < _roomInfo.maxPlayer; i++)
        {
            playerUIManagers[i].gameObject.SetActive(true);
            playerUIManagers[i].ResetIcons();
        }

        for (int i = _roomInfo.maxPlayer; i < playerUIManagers.Count; i++)
        {
            playerUIManagers[i].gameObject.SetActive(false);
            
        }
        
        // The first playerCount slots are treated as occupied, and each is given the current count
        // and capacity.
        for (var i = 0; i < roomGame.playerCount; i++)
        {
            playerUIManagers[i].UpdatePlayerIcon(roomGame.playerCount, _roomInfo.maxPlayer);
        }
    }
}
