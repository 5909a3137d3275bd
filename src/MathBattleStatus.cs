/*
 * Drives the room lobby panel for a math battle or typing room: the room name, the viewer
 * overlays, and the Start, Ready and Not Ready buttons. The owner sees only Start. Other players
 * see Ready or Not Ready according to the state passed to ChangeStatusButton. A ready click sends
 * two ready requests and locks both buttons until ChangeStatusButton unlocks them a second later.
 */
using EduGame;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.DTO.MathBattle;
using Brirovel.Room;
using SslSocket.SocketService;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleStatus : MonoBehaviour
{
    [SerializeField] private Text txtRoomName;
    [SerializeField] private GameObject goViewer;
    [SerializeField] private GameObject goViewerEndGame;
    [SerializeField] private Button btnStart;
    [SerializeField] private Button btnReady;
    [SerializeField] private Button btnNotReady;
    [SerializeField] private TMPro.TMP_Text npcName;
    private bool _isReady;
    private bool _isOwnerRoom;
    
    void Start()
    {
        // The NPC label has one name for the typing game and another for every other game type.
        if (Singleton<RoomData>.Instance.GameType == Brirovel.Room.GameType.TypingGame)
        {
            npcName.text = "Thầy Bình";
        }
        else
        {
            npcName.text = "Thầy Chung";
        }

        btnReady.onClick.AddListener(OnClickReady);
        // Both buttons call OnClickReady, so the same requests go out and only the visible button
        // differs. Any earlier runtime listeners on Not Ready are cleared first.
        btnNotReady.onClick.RemoveAllListeners();
        btnNotReady.onClick.AddListener(OnClickReady);
        btnStart.onClick.AddListener(OnClickStart);
    }

    private void OnClickStart()
    {
        // Locked at once so one press sends a single start request; SetStateStartButton unlocks
        // it.
        btnStart.interactable = false;
        CustomLogger.LogErrorOfOther("Math Battle Game Start");
        SocketMainService.SendStartGameRequest();
    }

    private void OnClickReady()
    {
        UserSocketClient.SendTeamReadyRequest(Singleton<MathBattleGameCollectData>.Instance.MyMathBattlePlayer.Index.ToString(), RoomOptionParam.Instance.roomId);
        SocketMainService.SendReadyGameRequest();
        btnReady.interactable = false;
        btnNotReady.interactable = false;
    }

    public void SetRoomName(string roomName)
    {
        txtRoomName.text = roomName;
    }

    public void ShowGameViewer()
    {
        goViewer.SetActive(true);
    }

    public void HideGameViewer()
    {
        goViewer.SetActive(false);
    }

    public void ShowViewerEndGame()
    {
        goViewerEndGame.SetActive(true);
    }

    public void HideEndGameViewer()
    {
        goViewerEndGame.SetActive(false);
    }
    
    public void ShowStartButton()
    {
        // The owner flag makes later ChangeStatusButton calls keep both ready buttons hidden.
        _isOwnerRoom = true;
        btnStart.gameObject.SetActive(true);
        btnReady.gameObject.SetActive(false);
        btnNotReady.gameObject.SetActive(false);
    }

    public void SetStateStartButton(bool active)
    {
        btnStart.interactable = active;
    }

    public void ShowReadyButton()
    {
        if (btnStart)
        {
            btnStart.gameObject.SetActive(false);
        }

        if (btnReady)
        {
            btnReady.gameObject.SetActive(!_isReady);
            btnNotReady.gameObject.SetActive(_isReady);
        }
    }

    public void HideButtons()
    {
        if (btnReady)
        {
            btnReady.gameObject.SetActive(false);
        }

        if (btnNotReady)
        {
            btnNotReady.gameObject.SetActive(false);
        }

        if (btnStart)
        {
            btnStart.gameObject.SetActive(false);
        }
    }

    public void ChangeStatusButton(bool isReady)
    {
        if (_isOwnerRoom)
        {
            btnReady.gameObject.SetActive(false);
            btnNotReady.gameObject.SetActive(false);
        }
        else
        {
            _isReady = isReady;
            btnReady.gameObject.SetActive(!isReady);
            btnNotReady.gameObject.SetActive(isReady);
            // Unlocks the buttons after one second. Invoke finds ActiveBtns by its name string, so
            // renaming that method silently stops this.
            Invoke("ActiveBtns", 1.0f);
        }
    }

    void ActiveBtns()
    {
        btnReady.interactable = true;
        btnNotReady.interactable = true;
    }
}
