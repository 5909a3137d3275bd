/*
 * Password prompt for joining a room. Show opens the panel and stores the room record. The join
 * button copies the typed password into that record and sends a join request. The exit button only
 * hides the panel.
 */
using EduGame.APIDataType;
using SslSocket.SocketService;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomJoinWithPass : MonoBehaviour
{
    [SerializeField] private TMP_InputField ipfPass;
    [SerializeField] private Button btnExit;
    [SerializeField] private Button btnJoin;

    private RoomInfo _roomData;

    void Awake()
    {
        btnExit.onClick.AddListener(Hide);
        btnJoin.onClick.AddListener(JoinRoomWithPass);
    }

    private void JoinRoomWithPass()
    {        
        // Shows the loading overlay with a 5-second limit. If it runs out, the room list for the
        // current game type is requested again.
        Singleton<LoadingManager>.Instance.Show(true, () => {
            Singleton<RoomData>.Instance.GetRoomsGame(Singleton<RoomData>.Instance.GameType);
        }, null, 5f);
        _roomData.password = ipfPass.text;
        SocketMainService.SendJoinRoomRequest(_roomData, false);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(RoomInfo roomData)
    {
        gameObject.SetActive(true);
        _roomData = roomData;
    }
}
