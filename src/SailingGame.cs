/*
 * Runs the scene for a multiplayer boat-race quiz. Start builds the boats, then seats players on
 * land chairs or boat positions using data that SailingData carries over from the previous scene.
 * After that, the socket handlers react to server messages. These cover joining and leaving teams,
 * captain swaps, ready state, questions, answers and the end of the game, and each one moves
 * player objects between chair and boat transforms and toggles the UI. Three lists hold the shared
 * state: _players, _playersOnLand and _playersOnBoat. Players are found by display name, which is
 * mostly compared case-insensitively. Boats must exist before any player is placed, because every
 * seat lookup goes through _boats.
 */
using DG.Tweening;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Common.Enums;
using Brirovel.Common.Feature.Friends;
using Brirovel.ClientSocket;
using Brirovel.Components;
using Brirovel.Room;
using Brirovel.Room.Player;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller reached through the static Instance by socket handlers. Player lookups compare
/// display names with Config.Instance.UserInfo.displayName.
/// </summary>
public class SailingGame : MonoBehaviour
{
    [Header("Camera")]
    [SerializeField] private Camera mainCamera;

    [Header("UIMain")]
    [SerializeField] Toggle tglShowPlayerName;
    [SerializeField] TextMeshProUGUI txtTimeCountdown;
    [SerializeField] GameObject objCountdown;
    [SerializeField] GameObject objPreparePlay;
    [SerializeField] Button btnStart;
    [SerializeField] SailingQuestionResult questionResult;

    [Header("RoomInfo")]
    [SerializeField] GameObject objRoomInfo;
    [SerializeField] GameObject objRoomPass;
    [SerializeField] TextMeshProUGUI txtRoomName;
    [SerializeField] TextMeshProUGUI txtRoomPass;

    [Header("Quit")]
    [SerializeField] GameObject objConfirm;
    [SerializeField] GameObject waitingPanel;
    [SerializeField] Button btnQuitGame;
    [SerializeField] Button btnClose;
    [SerializeField] Button btnBack;
    [SerializeField] Button btnConfirm;

    /// <summary>
    /// Land seats indexed directly by the server's PositionIndex. Index 0 is where the room creator
    /// is placed when the room is created.
    /// </summary>
    [SerializeField] private List<SailingChair> _chairs;

    /// <summary>
    /// Every instantiated player, whether on land or on a boat. ClearPlayer destroys these objects
    /// when the scene is rebuilt.
    /// </summary>
    private List<SailingPlayer> _players = new List<SailingPlayer>();
    /// <summary>
    /// Subset of _players sitting on chairs. OnPlayerJoinBoat and OnPlayerLeftBoat move entries
    /// between this list and _playersOnBoat.
    /// </summary>
    private List<SailingPlayer> _playersOnLand = new List<SailingPlayer>();
    private List<SailingPlayer> _playersOnBoat = new List<SailingPlayer>();

    [Header("Player")]
    [SerializeField] private SailingPlayer sailingPlayerPrefabs;

    [Header("SailingCreateBoat")]
    [SerializeField] private SailingCreateBoat sailingCreateBoat;

    [Header("SailingCreateBoat")]
    [SerializeField] private SailingGameMiniMap sailingMiniMap;

    [Header("SailingQuestion")]
    [SerializeField] private SailingQuestion sailingQuestion;

    [Header("SailingRanking")]
    [SerializeField] private SailingRanking sailingRanking;

    [Header("UIDistance")]
    [SerializeField] public Transform UIDistance;

    [Header("SailingInvite")]
    [SerializeField] public SailingInvite sailingInvite;

    [Header("SailingResult")]
    [SerializeField] public SailingResult sailingResult;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened scene instance is the one handlers reach.
    /// </summary>
    public static SailingGame Instance;
    private int _numberPlayerAnswered;

    public bool IsShowPlayerName { get => _isShowPlayerName; }

    /// <summary>
    /// Starts true, so newly created players show their info until the toggle turns it off.
    /// </summary>
    private bool _isShowPlayerName = true;

    private List<SailingBoat> _boats;

    /// <summary>
    /// Holds the question with Index 0 until the start countdown ends. ShowQuestion clears it after
    /// display.
    /// </summary>
    private SailingGameQuestionResponseDTO _firstQuestion;

    private SailingBoat _myBoat;


    /// <summary>
    /// Sets Instance before any Start runs, so other components' Start methods can already use it.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        SailingData.Instance.IsCalledLoadScene = false;
    }

    private void Start()
    {
        LoadingManager.Instance.Hide();

        btnQuitGame.onClick.AddListener(ShowPopupConfirm);
        btnClose.onClick.AddListener(HidePopupConfirm);
        btnBack.onClick.AddListener(HidePopupConfirm);
        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnStart.onClick.AddListener(OnClickStart);
        tglShowPlayerName.onValueChanged.AddListener(OnChangeShowName);

        // The start button stays hidden until IsCanStart finds every boat ready.
        SetActiveStartButton(false);

        _playersOnLand.Clear();

        // Boats must be created first, because OnLoadGame's seat placement, GetSailingBoat and
        // ResetAllBtnReady all iterate _boats.
        OnLoadBoat();
        OnLoadGame();
    }

    /// <summary>
    /// Creates the boats from the counts in SailingData. It gives each boat its list position as
    /// Index, because handlers later use a server team index directly as an index into _boats.
    /// </summary>
    private void OnLoadBoat()
    {
        sailingCreateBoat.CreateBoats(SailingData.Instance.NumberBoat, SailingData.Instance.NumberSlotInBoat);
        _boats = sailingCreateBoat.Boats;

        for (int i = 0; i < _boats.Count; i++)
        {
            _boats[i].Index = i;
            _boats[i].SetActiveBtnReady(false);
        }

        // The minimap and ranking are set up here, after _boats is filled, so the avatars can be
        // built from the final boat list.
        sailingMiniMap.CreateAvatars(_boats);
        sailingRanking.Init();
    }

    /// <summary>
    /// Shows the room header, applies the buffered boat ready states, then seats players. The
    /// create-room and join-room paths each run only when their one-shot flag in SailingData is
    /// set.
    /// </summary>
    public void OnLoadGame()
    {
        ShowRoomInfo();
        OnLoadStatusBoat();
        OnPlayerCreateRoom();
        OnPlayerJoinRoom();
    }

    /// <summary>
    /// Applies team statuses received before the scene loaded, then clears the list so the same
    /// statuses are not applied again. Statuses other than READY and NOT_READY leave IsReady as it
    /// was.
    /// </summary>
    private void OnLoadStatusBoat()
    {
        if (SailingData.Instance.ListSailingBoat != null)
        {
            for (int i = 0; i < SailingData.Instance.ListSailingBoat.Count; i++)
            {
                var boatSocket = SailingData.Instance.ListSailingBoat[i];
                var boat = GetSailingBoat(boatSocket.TeamIndex);

                if (boatSocket.TeamStatus == TeamStatus.READY)
                {
                    boat.IsReady = true;
                } else if (boatSocket.TeamStatus == TeamStatus.NOT_READY)
                {
                    boat.IsReady = false;
                }
            }
            SailingData.Instance.ListSailingBoat.Clear();
        }
      
    }

    /// <summary>
    /// Room-creator path. It consumes the flag and the key player so a later call does nothing, and
    /// places that single player on chair 0 through the private overload.
    /// </summary>
    private void OnPlayerCreateRoom()
    {
        if (SailingData.Instance.IsCreateRoom)
        {
            SailingData.Instance.IsCreateRoom = false;
            var keyPlayer = SailingData.Instance.KeyPlayer;
            InitPlayer(keyPlayer);
            SailingData.Instance.KeyPlayer = null;
        }

    }

    /// <summary>
    /// Joiner path. It rebuilds every player from the buffered list and then empties that list.
    /// </summary>
    public void OnPlayerJoinRoom()
    {
        if (SailingData.Instance.IsJoinRoom)
        {
            SailingData.Instance.IsJoinRoom = false;
            InitPlayer(SailingData.Instance.ListSailingPlayer);
            SailingData.Instance.ListSailingPlayer.Clear();
        }
    }

    /// <summary>
    /// Keeps the stored room owner unless the response carries an empty owner name. It then
    /// rebuilds the whole scene from the user list, destroying and re-instantiating every player
    /// object.
    /// </summary>
    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleLeaveRoomResponse data: " + messageObj.Data.ToString());
        var leaveRoomSailingResponse = JsonConvert.DeserializeObject<LeaveRoomSailingResponse>(messageObj.Data.ToString());
        if (!leaveRoomSailingResponse.RoomOwnerName.Equals(""))
        {
            SailingData.Instance.RoomOwner = leaveRoomSailingResponse.RoomOwnerName;
        }
        InitPlayer(leaveRoomSailingResponse.listUsers);
    }

    /// <summary>
    /// On success, the player is seated on the boat at the given position. On failure, only the
    /// user who made the request sees the reason, matched to the local display name
    /// case-insensitively.
    /// </summary>
    public void HandleJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleJoinTeamResponse data: " + messageObj.Data.ToString());
        var JoinTeamResponse = JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());

        if (JoinTeamResponse.IsSuccess)
        {
            var boat = GetSailingBoat(JoinTeamResponse.TeamId);
            OnPlayerJoinBoat(JoinTeamResponse.UserName, JoinTeamResponse.PositionIndex, boat);

            var player = GetPlayer(JoinTeamResponse.UserName);
            // Refreshes the player's detail popup after seating so it reflects the new boat.
            player.UpdatePopupDetail(player);
        } else
        {
            if (JoinTeamResponse.UserName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
            {
                var messageReason = SailingData.Instance.HandleMessageCode(JoinTeamResponse.Message);
                Notice.Instance.Show("THÔNG BÁO", messageReason ?? "", "", "Đóng", null, null, true, true);
            }
        }
    }

    /// <summary>
    /// Same payload as a join response, but only failures are acted on. The reason is shown without
    /// checking whose request it was.
    /// </summary>
    public void RejectJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleJoinTeamResponse data: " + messageObj.Data.ToString());
        var JoinTeamResponse = JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());

        if (!JoinTeamResponse.IsSuccess)
        {
            var messageReason = SailingData.Instance.HandleMessageCode(JoinTeamResponse.Message);
            Notice.Instance.Show("THÔNG BÁO", messageReason ?? "", "", "Đóng", null, null, true, true);
        }
    }


    /// <summary>
    /// Moves the named player back to land and refreshes their detail popup. A non-empty
    /// CaptainName in the payload also promotes a new captain.
    /// </summary>
    public void HandleLeaveTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleLeaveTeamResponse data: " + messageObj.Data.ToString());
        var LeaveTeamResponse = JsonConvert.DeserializeObject<LeaveTeamResponse>(messageObj.Data.ToString());

        var boat = GetSailingBoat(LeaveTeamResponse.TeamId);
        OnPlayerLeftBoat(LeaveTeamResponse.UserName, LeaveTeamResponse.PositionIndex, LeaveTeamResponse.CaptainName, boat);

        var player = GetPlayer(LeaveTeamResponse.UserName);
        player.UpdatePopupDetail(player);
    }

    /// <summary>
    /// The server sends the full team list after a captain change. Each listed player is re-seated
    /// and their captain visuals are re-applied.
    /// </summary>
    public void HandleSwapCaptain(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleSwapCaptain data: " + messageObj.Data.ToString());
        var InviteCaptainTeamResponse = JsonConvert.DeserializeObject<InviteCaptainTeamResponse>(messageObj.Data.ToString());
        LoadPlayerInBoat(InviteCaptainTeamResponse.listUserInTeam);
    }

    public void HandleInviteTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleInviteTeamResponse data: " + messageObj.Data.ToString());
        var inviteTeamResponse = JsonConvert.DeserializeObject<InviteTeamResponse>(messageObj.Data.ToString());
        ShowPopupInviteTeam(inviteTeamResponse);
    }

    /// <summary>
    /// Maps the invite outcome to a notification line with the receiver's name highlighted. Any
    /// value not listed in the switch keeps the default text.
    /// </summary>
    public void HandleInviteRoomResultResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogErrorOfOther("HandleInviteRoomResultResponse" + messageObj.Data.ToString());
        var inviteRoomResultResponse = JsonConvert.DeserializeObject<DeclineInviteRoom>(messageObj.Data.ToString());

        var message = "Không xác định";
        switch (inviteRoomResultResponse.ResponseInvite)
        {
            case ResponseInvite.OFFLINE:
                message = "<color=yellow>" + inviteRoomResultResponse.ReceiverName + "</color> đang không trực tuyến";
                break;
            case ResponseInvite.FREE:
                message = "<color=yellow>" + inviteRoomResultResponse.ReceiverName + "</color> từ chối vào phòng";
                break;
            case ResponseInvite.IN_SAME_ROOM:
                message = "<color=yellow>" + inviteRoomResultResponse.ReceiverName + "</color> đã ở trong phòng";
                break;
            case ResponseInvite.IN_ANOTHER_ROOM:
                message = "<color=yellow>" + inviteRoomResultResponse.ReceiverName + "</color> đang trong phòng khác";
                break;
        }

        // ACCEPT and NONE produce no notification, but the invite list item below is still updated
        // for every outcome.
        if (inviteRoomResultResponse.ResponseInvite != ResponseInvite.ACCEPT
            && inviteRoomResultResponse.ResponseInvite != ResponseInvite.NONE)
        {
            Brirovel.Room.InviteResponseNotification.Instance.SetTextResponseInvite(message);
        }

        sailingInvite.UpdateItem(inviteRoomResultResponse.ReceiverName, inviteRoomResultResponse.ResponseInvite);
    }

    /// <summary>
    /// Stores the boat's ready flag and toggles the local user's exit button on that boat. Only the
    /// room owner's client recomputes whether the start button shows.
    /// </summary>
    public void HandleChangeReadyResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleChangeReadyResponse data: " + messageObj.Data.ToString());
        var changeReadyResponse = JsonConvert.DeserializeObject<ChangeStatusTeamResponse>(messageObj.Data.ToString());
        var boat = GetSailingBoat(changeReadyResponse.TeamId);
        boat.IsReady = changeReadyResponse.IsReady;

        ChangeShowBtnReady(boat);

        var key = GetKeyPlayer();

        if (key.PlayerName.Equals(Config.Instance.UserInfo.displayName))
        {
            IsCanStart();
        }

    }

    /// <summary>
    /// The question with Index 0 is held in _firstQuestion so it can appear after the countdown.
    /// Later questions are shown after ShowQuestion's delay.
    /// </summary>
    public void HandleReceiveQuestion(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG HandleReceiveQuestion data: " + messageObj.Data.ToString());
        var QuestionResponseDTO = JsonConvert.DeserializeObject<SailingGameQuestionResponseDTO>(messageObj.Data.ToString());
        if (QuestionResponseDTO.Index == 0)
        {
            _firstQuestion = QuestionResponseDTO;
        }
        else
        {
            ShowQuestion(QuestionResponseDTO);
        }
    }

    /// <summary>
    /// Stops the question timer and hides the question panel. It then applies each boat's speed and
    /// total score, using item.Index directly as a position in _boats.
    /// </summary>
    public void HandleReceiveAnswer(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG HandleReceiveAnswer data: " + messageObj.Data.ToString());
        var AnswerResponseDTO = JsonConvert.DeserializeObject<SailingGameAnswerResponseDTO>(messageObj.Data.ToString());
        sailingQuestion.EndTimer();
        sailingQuestion.SetStatusObjQuestion(false);

        // SetSpeedMove takes this question's score, while SetScore takes the running total.
        foreach (var item in AnswerResponseDTO.listBoats)
        {
            _boats[item.Index].SetSpeedMove(item.ScoreForThisQuestion);
            _boats[item.Index].SetScore(item.Score);
        }


        //trả về số điểm đc thưởng
        if (AnswerResponseDTO.TeamIndex >= 0)
        {
            var boat = _boats[AnswerResponseDTO.TeamIndex];
            StartCoroutine(ShowQuestionResult(AnswerResponseDTO.IsCorrect, AnswerResponseDTO.RewardScore, boat.GetScore(), SailingConfig.TIME_SHOW_QUESTION_RESULT));
        }
        else
        {
            DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_QUESTION_RESULT, () =>
            {
                ChangeSpeedAllBoat();
            });

        }
    }

    /// <summary>
    /// Hides the question panel and picks the end view. A local player on a boat gets their own
    /// team's result panel. A local player on land gets the ranking with an exit button. Both views
    /// appear after TIME_SHOW_RESULT.
    /// </summary>
    public void HandleEndGameResponse(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG HandleEndGameResponse data: " + messageObj.Data.ToString());
        var endGameResponse = JsonConvert.DeserializeObject<SailingGameResponseScoreBoardDTO>(messageObj.Data.ToString());
        sailingQuestion.SetStatusObjQuestion(false);
        SailingPlayer myplayer = GetPlayer(Config.Instance.UserInfo.displayName);

        if (myplayer != null)
        {
            //Trả kết quả
            if (myplayer.BoatSittingOn != null)
            {
                // The team is matched by boat Index. The lambda captures myTeam now, so the
                // delayed panel uses this snapshot.
                BoatInfoDTO myTeam = endGameResponse.listBoats.Find(x => x.Index == myplayer.BoatSittingOn.Index);
                DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_RESULT, () =>
                { 
                    StopAllBoat();
                    UIDistance.gameObject.SetActive(false);
                    sailingResult.gameObject.SetActive(true);
                    sailingResult.Init(myTeam);
                });
            }
            else
            {
                DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_RESULT, () =>
                {
                    StopAllBoat();
                    sailingRanking.UpdateValue(endGameResponse.listBoats);
                    sailingRanking.ShowBtnExitRoom();
                });
            }
                
        }
        // Runs right away, before the delayed result callbacks. Those callbacks only use data
        // already deserialized.
        SailingSocketClient.CloseSocket();
    }

    public void HandleScoreBoardResponse(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG HandleScoreBoardResponse data: " + messageObj.Data.ToString());
        var scoreBoardDTO = JsonConvert.DeserializeObject<SailingGameResponseScoreBoardDTO>(messageObj.Data.ToString());
        sailingRanking.UpdateValue(scoreBoardDTO.listBoats);
    }

    public void HandleGetListFriendResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleGetListFriendResponse data: " + messageObj.Data.ToString());
        var getListFriendResponse = JsonConvert.DeserializeObject<ListFriendsResponseToClient>(messageObj.Data.ToString());
        sailingInvite.Init(getListFriendResponse.ListFriendsUser);
    }

    /// <summary>
    /// Any listed user who is not connected is sent out of the room if that user is the local user.
    /// Then the prepare panel closes and the start countdown begins.
    /// </summary>
    public void HandleStartAbleResponse(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG HandleStartAbleRespone data: " + messageObj.Data.ToString());
        var startableResponse = JsonConvert.DeserializeObject<StartableResponseDTO>(messageObj.Data.ToString());

        var playerNotConnect = startableResponse.UsersNotConnected;
        KickPlayerNotConnect(playerNotConnect);

        SetPreparePlay(false);
        StartCountdown();
    }

    public void SendJoinBoatData(SailingBoat sailingBoat)
    {
        // Every send wrapper attaches the current room id from RoomOptionParam.
        UserSocketClient.SendJoinTeamRequest(sailingBoat, RoomOptionParam.Instance.roomId);
    }

    public void SendLeaveBoatData(SailingBoat sailingBoat)
    {
        UserSocketClient.SendLeaveTeamRequest(sailingBoat, RoomOptionParam.Instance.roomId);
    }

    public void SendSwapCaptainData(string userId, string teamId)
    {
        UserSocketClient.SendSwapCaptainData(userId, teamId, RoomOptionParam.Instance.roomId);
    }

    public void SendInviteTeamData(string userId, string teamId)
    {
        UserSocketClient.SendInviteTeamData(userId, teamId, RoomOptionParam.Instance.roomId);
    }

    public void SendReadyData(SailingBoat sailingBoat)
    {
        // The team is identified by the boat's Index as a string, matching how GetSailingBoat
        // parses team ids.
        UserSocketClient.SendTeamReadyRequest(sailingBoat.Index.ToString(), RoomOptionParam.Instance.roomId);
    }

    public void SendStartGameData()
    {
    }

    /// <summary>
    /// Hides the send button before the request goes out. The team id comes from the local player's
    /// boat, so the local player must be seated on a boat.
    /// </summary>
    public void SendAnswerQuestion(SailingGameQuestionResponseDTO question, string answer)
    {
        sailingQuestion.SetStatusBtnShowQuestion(false);
        string teamId = GetTeamId(Config.Instance.UserInfo.displayName).ToString();
        SailingSocketClient.SendAnswerRequest(question.QuestionId, answer, teamId, Config.Instance.UserInfo.displayName);
    }

    /// <summary>
    /// Acts only when the local display name matches an entry exactly, with case-sensitive
    /// comparison. It then shows the waiting panel, asks the server to leave, resets the connection
    /// state and returns to the main game.
    /// </summary>
    private void KickPlayerNotConnect(List<string> listDisplayName)
    {
        foreach (var item in listDisplayName)
        {
            if (item.Equals(Config.Instance.UserInfo.displayName))
            {
                ShowWaitingPanel();
                UserSocketClient.SendLeaveRoomRequest();
                SailingData.Instance.Connect = EnumStatus.NONE;
                RoomManager.Instance.GoBackToMainGame();
                RoomManager.Instance.PlayerDisconnect = true;
            }
        }
    }
    /// <summary>
    /// Shows the answer result popup for waitTime seconds, then hides it and resets every boat's
    /// speed through ChangeSpeedAllBoat.
    /// </summary>
    IEnumerator ShowQuestionResult(bool isCorrect, int rewardScore, int teamScore, float waitTime)
    {
        questionResult.ChangeActiveStatusPopup(true);
        questionResult.Init(isCorrect, rewardScore, teamScore);
        yield return new WaitForSeconds(waitTime);
        questionResult.ChangeActiveStatusPopup(false);
        ChangeSpeedAllBoat();
    }

    /// <summary>
    /// Switches from lobby to race. It enables sending for the local captain, hides the room
    /// header, starts the minimap, parents the camera to a boat, starts all boats, and swaps the
    /// visible panel from invite to ranking.
    /// </summary>
    public void StartGame()
    {
        ShowBtnSendAnswer();
        HideRoomInfo();
        sailingMiniMap.StartGame();
        SetCamOnBoat();
        MoveAllBoat();
        sailingRanking.EnableShowing();
        sailingInvite.DisableShowing();
    }

    /// <summary>
    /// Called when the countdown completes. It shows the buffered first question if it arrived
    /// before the countdown ended.
    /// </summary>
    private void ShowFirstQuestion()
    {
        if (_firstQuestion != null)
        {
            ShowQuestion(_firstQuestion);
        }
    }

    /// <summary>
    /// The send button appears only when the local player is the captain of a boat.
    /// </summary>
    private void ShowBtnSendAnswer()
    {
        foreach (var item in _players)
        {
            if (item.IsCaptain && item.BoatSittingOn != null
                && item.PlayerName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
            {
                sailingQuestion.SetActiveButtonSend(true);
            }
        }
    }

    /// <summary>
    /// For each boat, it hides the lobby UI, resets the score, and starts moving. Afterwards, crew
    /// members switch to the paddling animation.
    /// </summary>
    public void MoveAllBoat()
    {
        foreach (var item in _boats)
        {
            item.HideUIStart();
            item.HideBtnJoinBoat();
            item.ShowIconScore();
            item.ResetScore();
            item.Move();
        }

        SetAnimationSailing();
    }    

    /// <summary>
    /// Stops every boat and puts non-captain crew back into the sitting animation.
    /// </summary>
    public void StopAllBoat()
    {
        foreach (var item in _boats)
        {
            item.Stop();
        }

        SetAnimationBoatSitting();
    }

    /// <summary>
    /// Captains are skipped, so they keep the flag-waving animation set when they were seated.
    /// </summary>
    private void SetAnimationSailing()
    {
        foreach (var item in _players)
        {
            if (item.IsOnBoat && !item.IsCaptain)
            {
                item.SetAnimationPlayer(SalingAnimationName.SAILING);
            }
        }
    }


    private void SetAnimationBoatSitting()
    {
        foreach (var item in _players)
        {
            if (item.IsOnBoat && !item.IsCaptain)
            {
                item.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
            }
        }
    }


    /// <summary>
    /// Parents the camera to the local player's boat so the view follows it. A local player not on
    /// a boat is attached to the boat at index 1. For example, a player on boat 3 follows
    /// _boats[3], and a spectator follows _boats[1].
    /// </summary>
    private void SetCamOnBoat()
    {
        var player = GetPlayer(Config.Instance.UserInfo.displayName);
        var indexBoat = 1;
        if (player.BoatSittingOn != null)
        {
            indexBoat = player.BoatSittingOn.Index;
            CustomLogger.LogEDG("EDG Index Thuyen la: " + indexBoat);
        }
        mainCamera.transform.SetParent(_boats[indexBoat].transform);
    }

    public Camera GetMainCamera()
    {
        return this.mainCamera;
    }

    /// <summary>
    /// The capacity check runs before the player is added. For example, with NumberSlotInBoat 4 and
    /// 3 players aboard, the join is accepted and the count reaches 4. A fifth join only shows the
    /// notice and returns without moving anyone.
    /// </summary>
    public void OnPlayerJoinBoat(string displayName, int posIndex, SailingBoat sailingBoat)
    {
        if (sailingBoat.Players.Count >= SailingData.Instance.NumberSlotInBoat)
        {
            Notice.Instance.Show("THÔNG BÁO", "Thuyền đã đủ người chơi. Vui lòng lên thuyền khác", "", "Đóng", null, null, true, true);
            return;
        }

        var player = GetPlayer(displayName);
        var boatPosition = sailingBoat.GetPositon(posIndex);

        // Resetting the local position and rotation snaps the player exactly onto the seat
        // transform it was reparented to.
        player.transform.SetParent(boatPosition.transform);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;

        player.SetIsOnBoat(true);
        player.BoatSittingOn = sailingBoat;
        sailingBoat.AddPlayer(player);

        // When the boat becomes full, the join button is swapped for the ready button. The ready
        // button is made clickable only if the local user is the captain of this same boat.
        if (sailingBoat.Players.Count == SailingData.Instance.NumberSlotInBoat)
        {
            sailingBoat.HideBtnJoinBoat();
            sailingBoat.ShowBtnReady();
            var playerKey = GetPlayer(Config.Instance.UserInfo.displayName);
            if (playerKey != null)
            {
                if (playerKey.IsCaptain && playerKey.BoatSittingOn.Index == sailingBoat.Index)
                {
                    sailingBoat.SetActiveBtnReady(true);
                }
            }
        }

        // Captaincy comes from the seat's IsCaptain flag, not from the server's player data. A
        // captain faces 270 degrees and waves a flag, while the others paddle.
        if (boatPosition.IsCaptain)
        {
            player.SetFacingCamera(270);
            player.SetCaptian(true);

            player.HidePaddle();
            player.ShowFlag();
            player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);
        }
        else
        {
            player.ShowPaddle();
            player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
        }

        // Once the local user has boarded, no join button remains anywhere, and only this boat's
        // exit button is offered.
        if (player.PlayerName.Equals(Config.Instance.UserInfo.displayName))
        {
            HideAllBtnJoinBoat();
            sailingBoat.ShowBtnExitBoat();
        }
        _playersOnBoat.Add(player);

        _playersOnLand.Remove(player);
    }

    /// <summary>
    /// Seats the player on the chair at the server's posIndex. Leaving clears the boat's ready
    /// state, and on the owner's client the start button is re-checked.
    /// </summary>
    public void OnPlayerLeftBoat(string displayName, int posIndex, string captainName, SailingBoat sailingBoat)
    {
        var player = GetPlayer(displayName);
        var sailingChair = _chairs[posIndex];

        player.transform.SetParent(sailingChair.SittingPos);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;

        sailingBoat.Players.Remove(player);

        // Uses Unity object truthiness, so this block runs only while BoatSittingOn is assigned
        // and the object still exists.
        if (player.BoatSittingOn)
        {
            player.BoatSittingOn.RemovePlayer(player);
            player.BoatSittingOn.IsReady = false;
            player.BoatSittingOn = null;
            var key = GetKeyPlayer();
            if (key.PlayerName.Equals(Config.Instance.UserInfo.displayName))
            {
                IsCanStart();
            }
        }

        // Any boat short of full capacity loses its ready button and shows the join button again.
        if (sailingBoat.Players.Count != SailingData.Instance.NumberSlotInBoat)
        {
            sailingBoat.HideBtnReady();
            sailingBoat.SetActiveBtnReady(false);
            sailingBoat.ShowBtnJoinBoat();
        }

        // A non-empty captainName means the server picked a new captain for this boat. That player
        // is moved to seat 0.
        if (!captainName.Equals(""))
        {
            CustomLogger.LogEDG("EDG OnPlayerLeftBoat captainName:" + captainName);
            SwapCaptain(captainName, sailingBoat);
        }

        // Undoes the captain or crew visuals of the leaving player. A former captain turns back to
        // face 90 degrees on land.
        if (player.IsCaptain)
        {
            player.SetFacingCamera(90);
            player.SetCaptian(false);
            player.HideFlag();
        }
        else
        {
            player.HidePaddle();
        }

        player.SetAnimationPlayer(SalingAnimationName.CHAIR_SITTING);

        // Only the local user gets the join buttons back. They appear only on boats that are not
        // full.
        if (player.PlayerName.Equals(Config.Instance.UserInfo.displayName))
        {
            ShowAllBtnJoinBoat();
            sailingBoat.HideBtnExitBoat();
        }

        player.SetIsOnBoat(false);
        _playersOnBoat.Remove(player);
        _playersOnLand.Add(player);
    }

    /// <summary>
    /// Moves the named player into seat 0 of the boat and gives them captain visuals. Seat 0 is
    /// treated as the captain seat here.
    /// </summary>
    private void SwapCaptain(string captainName, SailingBoat boat)
    {
        CustomLogger.LogEDG("EDG SwapCaptain captainName: " + captainName);
        var player = GetPlayer(captainName);

        CustomLogger.LogEDG("EDG SwapCaptain Player: " + player.PlayerName);
        var position = boat.GetPositon(0);
        player.transform.SetParent(position.transform);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;

        player.SetFacingCamera(270);
        player.SetCaptian(true);
        player.HidePaddle();
        player.ShowFlag();
        player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);
    }

    /// <summary>
    /// Rebuilds every player from a server list. It destroys all current players, frees the chairs
    /// and clears the boats' player lists. A TeamId of "-1" puts a player on land. Any other value
    /// is parsed as a boat index.
    /// </summary>
    public void InitPlayer(List<SailingGamePlayer> sailingPlayer)
    {
        ClearPlayer();
        ClearChair();
        ResetAllBtnReady();

        for (int i = 0; i < sailingPlayer.Count; i++)
        {
            var playerSocket = sailingPlayer[i];

            if (playerSocket.TeamId.Equals("-1"))
            {
                InitPlayerSitChair(playerSocket);
            }
            else
            {
                InitPlayerSitBoat(playerSocket);
            }
        }
    }

    /// <summary>
    /// Places the room creator on chair 0 with both the local-user icon and the room-owner icon,
    /// since the creator is both.
    /// </summary>
    private void InitPlayer(SailingData.SailingKeyPlayer sailingKeyPlayer)
    {
        var chair = _chairs[0];
        var player = Instantiate(sailingPlayerPrefabs, chair.SittingPos);
        player.Init(sailingKeyPlayer.CharacterIndex, sailingKeyPlayer.DisplayName, sailingKeyPlayer.UserID);
        player.SetMineIcon();
        player.SetIconKey();

        _playersOnLand.Add(player);
        _players.Add(player);

        CheckShowInfoPlayer(player);
    }

    /// <summary>
    /// The chair comes straight from PositionIndex, so the index must be within _chairs.
    /// </summary>
    private void InitPlayerSitChair(SailingGamePlayer playerSocket)
    {
        var chair = _chairs[playerSocket.PositionIndex];
        var player = Instantiate(sailingPlayerPrefabs, chair.SittingPos);

        _playersOnLand.Add(player);
        _players.Add(player);

        SetValuePlayer(player, playerSocket);
    }

    /// <summary>
    /// Instantiates the player directly under the boat seat, then applies the same seating rules as
    /// a live join.
    /// </summary>
    private void InitPlayerSitBoat(SailingGamePlayer playerSocket)
    {
        var boat = GetSailingBoat(playerSocket.TeamId);
        var posBoat = boat.GetPositon(playerSocket.PositionIndex);
        var player = Instantiate(sailingPlayerPrefabs, posBoat.transform);

        _players.Add(player);
        _playersOnBoat.Add(player);

        SetValuePlayer(player, playerSocket);
        SetPlayerSitBoat(player, playerSocket, boat, posBoat);
    }

    /// <summary>
    /// Re-seats existing players without instantiating new ones. Each listed name must already be
    /// in _players. The local user's ready button is enabled only when that user is now the
    /// captain.
    /// </summary>
    private void LoadPlayerInBoat(List<SailingGamePlayer> playersSocket)
    {
        foreach (var playerSocket in playersSocket)
        {
            var boat = GetSailingBoat(playerSocket.TeamId);
            var posBoat = boat.GetPositon(playerSocket.PositionIndex);
            var player = GetPlayer(playerSocket.UserName);

            player.transform.SetParent(posBoat.transform);
            player.transform.localPosition = Vector3.zero;
            player.transform.localEulerAngles = Vector3.zero;

            player.SetCaptian(playerSocket.IsCaptain);

            if (player.IsCaptain)
            {
                player.UpdatePopupDetail(player);
                player.SetFacingCamera(270);
                player.HidePaddle();
                player.ShowFlag();
                player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);

                if (player.PlayerName.Equals(Config.Instance.UserInfo.displayName))
                {
                    boat.SetActiveBtnReady(true);
                }
            }
            else
            {
                if(player.PlayerName.Equals(Config.Instance.UserInfo.displayName))
                {
                    boat.SetActiveBtnReady(false);
                }
               
                player.SetFacingCamera(90);
                player.HideFlag();
                player.ShowPaddle();
                player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
            }
        }
    }

    /// <summary>
    /// The local-user icon uses a case-insensitive name match. The room-owner icon needs an exact
    /// match with SailingData's RoomOwner.
    /// </summary>
    private void SetValuePlayer(SailingPlayer player, SailingGamePlayer playerSocket)
    {
        player.Init(playerSocket.CharacterIndex, playerSocket.UserName, playerSocket.UserId);

        if (playerSocket.UserName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
        {
            player.SetMineIcon();
        }

        if (playerSocket.UserName.Equals(SailingData.Instance.RoomOwner))
        {
            player.SetIconKey();
        }

        CheckShowInfoPlayer(player);
    }

    /// <summary>
    /// Marks the player as aboard and registers them with the boat. The local user's join buttons
    /// are swapped for this boat's exit button.
    /// </summary>
    private void SetPlayerSitBoat(SailingPlayer player, SailingGamePlayer playerSocket, SailingBoat boat, SailingBoatPosition posBoat)
    {
        player.SetIsOnBoat(true);
        player.BoatSittingOn = boat;
        player.SetCaptian(playerSocket.IsCaptain);

        boat.AddPlayer(player);

        if (player.PlayerName.Equals(Config.Instance.UserInfo.displayName))
        {
            HideAllBtnJoinBoat();
            boat.ShowBtnExitBoat();
        }

        // When the boat is full, the ready button is shown only while the room header is active,
        // which is before StartGame hides it. A boat that is already ready also hides its exit
        // button.
        if (boat.Players.Count == SailingData.Instance.NumberSlotInBoat)
        {
            if (GetObjRoomInfo())
            {
                boat.ShowBtnReady();
                var playerKey = GetPlayer(Config.Instance.UserInfo.displayName);

                if (playerKey != null)
                {
                    if (playerKey.IsCaptain && playerKey.BoatSittingOn.Index == boat.Index)
                    {
                        boat.SetActiveBtnReady(true);
                    }
                }
            }

            boat.HideBtnJoinBoat();

            if(boat.IsReady)
            {
                boat.HideBtnExitBoat();
            }
        }
            

        // A captain seat returns early, so the captain gets a flag but no paddle.
        if (posBoat.IsCaptain)
        {
            player.SetFacingCamera(270);
            player.SetCaptian(true);
            player.ShowFlag();
            player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);

            return;
        }

        
        player.ShowPaddle();
        player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);

    }

    /// <summary>
    /// Records which player occupies a chair and marks the chair as taken.
    /// </summary>
    private void SetPlayerSitOnChair(SailingChair sailingChair, string playerName)
    {
        sailingChair.PlayerName = playerName;
        sailingChair.IsAvailable = false;
    }

    /// <summary>
    /// Frees the first chair held by this name. Nothing happens if no chair matches.
    /// </summary>
    private void SetPlayerLeftChair(string playerName)
    {
        var sailingChair = _chairs.Find(x => x.PlayerName == playerName);

        if (sailingChair != null)
        {
            sailingChair.PlayerName = string.Empty;
            sailingChair.IsAvailable = true;
        }
    }

    private void SetPlayerSitOnBoat(SailingBoatPosition sittingPosBoat, string playerName)
    {
        sittingPosBoat.PlayerName = playerName;
        sittingPosBoat.IsAvailable = false;
    }

    /// <summary>
    /// The boat frees the seat held by this name itself.
    /// </summary>
    private void SetPlayerLeftBoat(SailingBoat sailingBoat, string playerName)
    {
        sailingBoat.SetPosSittingAvailable(playerName);
    }

    private void SetActiveStartButton(bool active)
    {
        btnStart.gameObject.SetActive(active);
    }

    /// <summary>
    /// Destroys the objects before clearing the lists, so no stale player stays in the scene. The
    /// boats' own player lists are emptied as well.
    /// </summary>
    private void ClearPlayer()
    {
        foreach (var player in _players)
        {
            Destroy(player.gameObject);
        }

        foreach (var boat in _boats)
        {
            boat.ClearAllPlayers();
        }

        _players.Clear();
        _playersOnBoat.Clear();
        _playersOnLand.Clear();
    }

    /// <summary>
    /// Only availability is reset. Names stored on the chairs stay as they were.
    /// </summary>
    private void ClearChair()
    {
        foreach (var chair in _chairs)
        {
            chair.IsAvailable = true;
        }
    }

    /// <summary>
    /// Returns the first free chair in list order, or null when every chair is taken.
    /// </summary>
    private SailingChair GetMinPosAvailable()
    {
        foreach (var chair in _chairs)
        {
            if (chair.IsAvailable)
            {
                return chair;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear, case-insensitive search over all players. Returns null when no player has that name.
    /// </summary>
    public SailingPlayer GetPlayer(string playerName)
    {
        foreach (var player in _players)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first player flagged as room owner, or null if none is flagged.
    /// </summary>
    public SailingPlayer GetKeyPlayer()
    {
        foreach (var player in _players)
        {
            if (player.IsRoomOwner)
            {
                return player;
            }
        }

        return null;
    }

    private SailingPlayer GetPlayerOnLand(string playerName)
    {
        foreach (var player in _playersOnLand)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            { 
                return player;
            }
        }

        return null;
    }

    private SailingPlayer GetPlayerOnBoat(string playerName)
    {
        foreach (var player in _playersOnBoat)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    public List<SailingBoat> Boats => _boats;

    public List<SailingPlayer> PlayerInBoats => _playersOnBoat;

    /// <summary>
    /// int.Parse throws on a non-numeric id. A numeric id with no matching boat returns null. For
    /// example, "2" returns the boat whose Index is 2.
    /// </summary>
    public SailingBoat GetSailingBoat(string teamId)
    {
        var crrTeamId = int.Parse(teamId);

        foreach (var sailingBoat in _boats)
        {
            if (sailingBoat.Index == crrTeamId)
            {
                return sailingBoat;
            }
        }

        return null;
    }

    /// <summary>
    /// Needs the named player to exist and to be sitting on a boat. It returns that boat's Index.
    /// </summary>
    private int GetTeamId(string userName)
    {
        var playerLogin = GetPlayer(userName);
        return playerLogin.BoatSittingOn.Index;
    }

    /// <summary>
    /// Besides hiding the ready buttons, this empties each boat's player list before InitPlayer
    /// refills it.
    /// </summary>
    private void ResetAllBtnReady()
    {
        foreach (var item in _boats)
        {
            item.SetActiveBtnReady(false);
            item.HideBtnReady();
            item.Players.Clear();
        }
    }

    /// <summary>
    /// activeInHierarchy is also false when a parent is inactive. It serves as a check that the
    /// lobby phase is still showing.
    /// </summary>
    public bool GetObjRoomInfo()
    {
        return objRoomInfo.activeInHierarchy;
    }

    /// <summary>
    /// Tweens a float linearly between the two config values over TIME_COUNTDOWN seconds. The label
    /// shows the value truncated by the int cast, so 2.7 displays as 2. On completion the countdown
    /// hides, the race starts, and any buffered first question is shown.
    /// </summary>
    public void StartCountdown()
    {
        objCountdown.SetActive(true);

        DOVirtual
                .Float(SailingConfig.TIME_START_COUNTDOWN, SailingConfig.TIME_END_COUNTDOWN, SailingConfig.TIME_COUNTDOWN, time => {
                    txtTimeCountdown.text = ((int)time).ToString();
                })
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    objCountdown.SetActive(false);
                    StartGame();
                    ShowFirstQuestion();
                });
    }

    /// <summary>
    /// With a live connection, only the room owner's client requests the questions. A client
    /// without a connection shows a disconnect notice.
    /// </summary>
    private void CheckCanStartGame()
    {
        if (SailingData.Instance.Connect == EnumStatus.SUCCESS)
        {
            var key = GetKeyPlayer();
            if (Config.Instance.UserInfo.displayName.ToUpper().Equals(key.PlayerName.ToUpper()))
            {
                SailingSocketClient.SendRequestQuestion();
            }
        }
        else
        {
            Notice.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "", "Đóng", null, null, true, true);
        }

    }

    /// <summary>
    /// Accepting sends a join request for the invited team. Declining only closes the notice.
    /// </summary>
    private void ShowPopupInviteTeam(InviteTeamResponse inviteTeamResponse)
    {
        Notice.Instance.Show("THÔNG BÁO", "Người chơi <color=yellow>" + inviteTeamResponse.SenderUserName + "</color> mời bạn lên thuyền",
            "Đồng ý", "Từ chối", () =>
            {
                OnClickAcceptInviteTeam(inviteTeamResponse.TeamId);
            }, () =>
            {

            }, false, true);
    }

    /// <summary>
    /// Waits TIME_SHOW_QUESTION before showing the question. _firstQuestion is cleared inside the
    /// callback, so a buffered first question is shown once.
    /// </summary>
    public void ShowQuestion(SailingGameQuestionResponseDTO question)
    {
        DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_QUESTION, () =>
        {
            sailingQuestion.ShowQuestion(question);
            sailingQuestion.SetStatusBtnShowQuestion(true);
            _firstQuestion = null;
        });
    }

    public void ShowRoomInfo()
    {
        objRoomInfo.SetActive(true);

        // The password row is only hidden here. With an empty password it stays hidden.
        if (string.IsNullOrEmpty(RoomOptionParam.Instance.roomPass))
        {
            objRoomPass.SetActive(false);
        }

        txtRoomName.text = RoomOptionParam.Instance.roomName;
        txtRoomPass.text = RoomOptionParam.Instance.roomPass;
    }

    public void ShowPopupConfirm()
    {
        objConfirm.SetActive(true);
    }

    private void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    /// <summary>
    /// Boats that are already full keep their join button hidden.
    /// </summary>
    private void ShowAllBtnJoinBoat()
    {
        foreach (var item in _boats)
        {
            if (item.Players.Count != SailingData.Instance.NumberSlotInBoat)
            {
                item.ShowBtnJoinBoat();
            }
        }
    }

    public void SetPreparePlay(bool isOpen)
    {
        objPreparePlay.SetActive(isOpen);
    }

    private void HideRoomInfo()
    {
        objRoomInfo.SetActive(false);
    }

    private void HidePopupConfirm()
    {
        objConfirm.SetActive(false);
    }

    private void HideAllBtnJoinBoat()
    {
        foreach (var item in _boats)
        {
            item.HideBtnJoinBoat();
        }
    }

    /// <summary>
    /// Applies the current show-name setting to a newly created player.
    /// </summary>
    private void CheckShowInfoPlayer(SailingPlayer player)
    {
        if (this.IsShowPlayerName)
        {
            player.ShowInfoPlayer();
            return;
        }

        player.HideInfoPlayer();
    }

    /// <summary>
    /// The flag is updated inside the loop, so with no players the setting stays unchanged while
    /// the toggle moves.
    /// </summary>
    public void OnChangeShowName(bool isShow)
    {
        foreach (var player in _players)
        {
            if (isShow)
            {
                player.ShowInfoPlayer();
                _isShowPlayerName = isShow;
            }
            else
            {
                player.HideInfoPlayer();
                _isShowPlayerName = isShow;
            }
        }
    }

    /// <summary>
    /// The exit button hides while the boat is ready and shows otherwise. Either change applies
    /// only if the local user is aboard this boat.
    /// </summary>
    private void ChangeShowBtnReady(SailingBoat boat)
    {
        if (boat.IsReady)
        {
            foreach (var player in boat.Players)
            {
                if (player.PlayerName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
                {
                    boat.HideBtnExitBoat();
                }
            }
        }
        else
        {
            foreach (var player in boat.Players)
            {
                if (player.PlayerName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
                {
                    boat.ShowBtnExitBoat();
                }
            }
        }
    }

    /// <summary>
    /// Hides every player's info without changing the show-name setting, so players created later
    /// still follow the toggle.
    /// </summary>
    public void HideName()
    {
        foreach (var item in _players)
        {
            item.HideInfoPlayer();
        }
    }

    private void OnClickStart()
    {
        SetActiveStartButton(false);
        SendStartGameData();
    }

    /// <summary>
    /// Leaving confirmed: shows the waiting panel, sends the leave request, resets connection and
    /// room options, then returns to the main game.
    /// </summary>
    public void OnClickConfirm()
    {
        ShowWaitingPanel();
        UserSocketClient.SendLeaveRoomRequest();
        SailingData.Instance.Connect = EnumStatus.NONE;
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
    }

    private void OnClickAcceptInviteTeam(string teamId)
    {
        var boat = GetSailingBoat(teamId);
        SendJoinBoatData(boat);
    }

    /// <summary>
    /// True only when every boat is ready, and the start button's visibility follows the result.
    /// With no boats it returns true.
    /// </summary>
    public bool IsCanStart()
    {
        foreach (var item in _boats)
        {
            if (!item.IsReady)
            {
                SetActiveStartButton(false);
                return false;
            }
        }

        SetActiveStartButton(true);
        return true;
    }

    /// <summary>
    /// Tapping your own id does nothing. Otherwise a captain swap is requested for the local
    /// player's boat, so the local player must be aboard.
    /// </summary>
    public void OnClickSwapCaptain(string userID)
    {
        if (userID.Equals(Config.Instance.UserData.data.id))
        {
            return;
        }

        var teamId = GetTeamId(Config.Instance.UserInfo.displayName);
        SendSwapCaptainData(userID, teamId.ToString());
    }

    /// <summary>
    /// Same guard as the captain swap. The invite targets the boat the local player sits on.
    /// </summary>
    public void OnClickInviteBoat(string userID)
    {
        if (userID.Equals(Config.Instance.UserData.data.id))
        {
            return;
        }

        var teamId = GetTeamId(Config.Instance.UserInfo.displayName);
        SendInviteTeamData(userID, teamId.ToString());
    }

    /// <summary>
    /// Clears each boat's per-question score before recomputing speed, so every boat returns to its
    /// base movement until the next answer.
    /// </summary>
    public void ChangeSpeedAllBoat()
    {
        foreach (var boat in _boats)
        {
            boat.ScorePerQuestion = 0;
            boat.ChangeSpeedBoat();
        }
    }

    public void Update()
    {
   
    }

}
