/*
 * Runs one Unity scene of an online math battle. It lays out room members as player avatars, shows
 * each server question as a balloon that flies in, lets the local player type and submit an
 * answer, and animates every answer the server reports. The public Handle* methods take in server
 * data and update two pieces of state: the _players list that RenderPlayer builds, and the current
 * balloon in _curBalloon. The MathBattleGameCollectData, RoomOptionParam and Config singletons
 * hold the reconnect flags that OnLoadGameOnline reads to choose between a fresh render and a
 * reconnect. A player's index in _players is fixed by display-name order at render time and links
 * each shot to a balloon slot; the ranking panel sorts a separate copy, so that index never moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _1.Game.Scripts.MainGame;
using _1.Game.Scripts.MiniGame.MathBattleGame;
using _1.Game.Scripts.Socket.SocketData;
using Chat;
using DG.Tweening;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using SslSocket;
using SslSocket.ResponseDTO;
using SslSocket.RequestDTO;
using SslSocket.SocketService;
using SslSocket.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MathBattleGame : MonoBehaviour
{
    [Header("MathBattle")]
    [SerializeField]
    private GameObject objPreparePlay;
    /// <summary>
    /// Read-only access to the serialized arrow prefab, for code that holds this scene's instance.
    /// </summary>
    public GameObject ArrowPrefab => arrowPrefab;

    #region HELPER METHODS

    /// <summary>
    /// Set in Awake, so it points at the most recently loaded scene instance.
    /// </summary>
    public static MathBattleGame Instance;

    /// <summary>
    /// Avatars of non-viewer members, in display-name order. Indices into this list are the slot
    /// numbers passed to the balloon (GetTransShoot, HideNumberBalloon,
    /// UpdateCurrentNumberBalloon).
    /// </summary>
    private List<MathBattlePlayer> _players = new List<MathBattlePlayer>();

    /// <summary>
    /// Every balloon created by InitBalloon. The next InitBalloon sends each one out and then
    /// empties the list.
    /// </summary>
    private List<MathBattleBalloon> _cachedBalls = new List<MathBattleBalloon>();

    /// <summary>
    /// Runs before Start, so Instance and the scene status are already set when Start calls
    /// OnLoadGameOnline.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Config.Instance.SceneStatus = SceneStatus.IN_MATH_BATTLE_GAME;
        LoadingManager.Instance.Hide();
    }


    #endregion

    #region ONLINE PROPERTIES

    /// <summary>
    /// Handle to show status panel about button start, button ready, mine icon
    /// </summary>

    [Header("ONLINE PROPERTIES")] [Header("Status")] [SerializeField]
    private MathBattleStatus mathBattleStatus;

    /// <summary>
    /// Handle to show button friend
    /// </summary>
    [Header("Invite")] [SerializeField] private MathBattleInvite mathBattleInvite;

    /// <summary>
    /// Handle to show ranking of player in room
    /// </summary>
    [Header("Ranking")] [SerializeField] private MathBattleRanking ranking;

    [Header("Viewer")] [SerializeField] private GameObject viewerHolder;

    [SerializeField] private MathBattleViewer viewer;

    [Header("Properties")] [SerializeField]
    private TypingPlayerPositionControl playerPosition;

    [SerializeField] private MathBattlePlayer mathBattlePlayerPrefab;
    [SerializeField] private MathBattleBalloon mathBattleBalloonPrefab;
    [SerializeField] private MathBattleBalloon mathBattleMultiBalloonPrefab;
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private MathBattleTimer timer;

    [SerializeField] private Button btnBack;
    [SerializeField] private TMP_InputField ipfContent;
    [SerializeField] private Button btnShoot;

    [Header("Transform control directions")] [SerializeField]
    private Transform transBallIn;
    [SerializeField] private Transform transBallShow;
    [SerializeField] private Transform transBallOut;
    [SerializeField] private Transform transBallInAdr;
    [SerializeField] private Transform transBallShowAdr;
    [SerializeField] private Transform transBallOutAdr;

    [Header("Result Panel")] [SerializeField]
    private MathBattleResult resultPanel;

    [SerializeField] private GameObject waitingPanel;

    [Header("Exit Panel")] [SerializeField]
    private GameObject confirmPopup;

    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;

    [Header("Confetti")] [SerializeField] private ParticleSystem confetti;

    /// <summary>
    /// The balloon for the current question. HandleEndGameResponse clears it, and the tween
    /// callbacks check it for null.
    /// </summary>
    private MathBattleBalloon _curBalloon;
    /// <summary>
    /// True from the moment a balloon finishes moving in until the local player submits an answer
    /// or their own shot is reported. OnClickShoot sends nothing while it is false.
    /// </summary>
    private bool _canShoot;
    /// <summary>
    /// Set only by HasViewer, when the local user is the first viewer found. It blocks
    /// OnClickShoot.
    /// </summary>
    private bool _isViewer;
    /// <summary>
    /// Blocks the Start and Ready buttons in RenderPlayer once a game socket is connected or
    /// reconnecting.
    /// </summary>
    private bool _isGameStarted;
    private string _curWord;
    [SerializeField] GameObject objKeyboard;

    [SerializeField] GameObject objReward;

    [SerializeField] Button btnReplay;

    [SerializeField] private Button btnShowChat;

    #region Helper Properties

    /// <summary>
    /// Position offset for avatars placed after a viewer. Example: sorted members [Ann, Bob
    /// (viewer), Cy] put Ann at position 0; Bob sets this to 1; Cy goes to position 2 - 1 = 1.
    /// </summary>
    private int _deltaId = 0;

    /// <summary>
    /// The id of the question on screen, sent back with each answer.
    /// </summary>
    private string _questionId;
    /// <summary>
    /// Counts finished shot animations for the current balloon. When it reaches _players.Count, the
    /// balloon's board is hidden.
    /// </summary>
    private int _numberPlayerShot = 0;

    #endregion


    #endregion

    #region UNITY METHODS

    /// <summary>
    /// Wires the buttons, hides the panels and locks input before OnLoadGameOnline decides between
    /// a fresh render and a reconnect. The OnTimeOver hook is attached at the end of that call.
    /// </summary>
    private void Start()
    {
        LoadingManager.Instance.Hide();
        MathBattleGameCollectData.Instance.IsOverGame = false;
        ChatData.RoomChats.Clear();
        SetStateInputField(false);
        Config.Instance.SetNotUseKeyCode();
        btnBack.onClick.AddListener(OnClickBack);
        btnShoot.interactable = false;
        btnShoot.onClick.AddListener(OnClickShoot);

        confirmPopup.SetActive(false);

        timer.gameObject.SetActive(false);
        mathBattleInvite.gameObject.SetActive(false);
        ranking.gameObject.SetActive(false);

        btnConfirm.onClick.AddListener(() => { OnClickConfirm(true); });
        btnCancel.onClick.AddListener(OnClickCancel);

        objKeyboard.SetActive(false);
        objReward.SetActive(false);
        btnReplay.gameObject.SetActive(false);
        btnShowChat.onClick.AddListener(ShowChatPanel);

        viewerHolder.SetActive(false);

        ranking.gameObject.SetActive(true);

        _deltaId = 0;
        OnLoadGameOnline();
    }

    /// <summary>
    /// Rebuilds the whole roster from a server snapshot and resumes the current question. This is
    /// async void, so it fetches each member's user data in turn and callers are not told when it
    /// finishes.
    /// </summary>
    public async void UpdateListPlayer(Dictionary<string, UserRoomResponse> userRooms, string ownerId,
        List<string> questionState, List<PlayerScoreBoardResponse> scoreState, SingleQuestionResponse currentQuestion)
    {
        var dataOwner = await SocketDataManager.Instance.GetDataUser(ownerId);
        MathBattleGameCollectData.Instance.KeyPlayerId = dataOwner.Id;
        // Replaced rather than cleared, so the list is rebuilt from the snapshot alone.
        MathBattleGameCollectData.Instance.ListMathBattlePlayer = new List<MathBattleGamePlayer>();
        foreach (var userMemberDto in userRooms.Select(kv => kv.Value))
        {
            var dataUser = await SocketDataManager.Instance.GetDataUser(userMemberDto.UserId);
            MathBattleGameCollectData.Instance.ListMathBattlePlayer.Add(new MathBattleGamePlayer()
            {
                IsReady = userMemberDto.IsReady,
                IsViewer = MathBattleGameCollectData.Instance.IsViewer(userMemberDto.Role),
                IsRoomOwner = MathBattleGameCollectData.Instance.KeyPlayerId.Equals(dataUser.Id),
                Id = dataUser.Id,
                DisplayName = dataUser.DisplayName,
                Level = dataUser.Level,
                CharacterEquipments = dataUser.CharacterEquipments,
                Status = dataUser.Status
            });
        }

        // Copies server scores onto the matching members by exact id match. Members with no score
        // row keep the default value.
        foreach (var scoreTop in scoreState)
        {
            foreach (var player in MathBattleGameCollectData.Instance.ListMathBattlePlayer)
            {
                if (scoreTop.UserId.Equals(player.Id))
                {
                    player.Score = scoreTop.InvidualScore;
                }
            }
        }

        CustomLogger.LogErrorOfOther("LIST PLAYER RENDER GAME " + JsonConvert.SerializeObject(MathBattleGameCollectData.Instance.ListMathBattlePlayer) );
        RenderPlayer(MathBattleGameCollectData.Instance.ListMathBattlePlayer);
        // questionState lists the user ids that have already answered. After RenderPlayer they are
        // turned into _players indices, so the balloon can mark those slots and the local player
        // stays locked if their own id is among them.
        List<int> listIdAnswered = new List<int>();
        foreach (string t in questionState)
        {
            for (int j = 0; j < _players.Count; j++)
            {
                if (t.Equals(_players[j].UserId))
                {
                    listIdAnswered.Add(j);
                }
            }
        }

        SetStateStartGame();
        _questionId = currentQuestion.Id;
        // Converts milliseconds to seconds in place on the response object; for example, 15000
        // becomes 15.
        currentQuestion.TimeExpire /= 1000;
        ShowUI();
        timer.IsStartCountDown = false;
        foreach (MathBattlePlayer t in _players)
        {
            t.HideStatus();
            t.ShowScore();
        }

        InitBalloon(currentQuestion.Question, currentQuestion.TimeExpire, listIdAnswered);
    }

    /// <summary>
    /// Enables the owner's Start button when at least two avatars are ready. RenderPlayer counts
    /// the owner as ready, so one other ready player is enough.
    /// </summary>
    public void UpdateStatusButtonStart()
    {
        int playerInGame = 0;

        foreach (MathBattlePlayer player in _players)
        {
            if (player.IsReady)
            {
                playerInGame++;
            }
        }

        mathBattleStatus.SetStateStartButton(playerInGame >= 2);
    }

    /// <summary>
    /// Switches the screen to in-game mode: the timer is shown, and the status buttons and invite
    /// panel are hidden.
    /// </summary>
    public void SetStateStartGame()
    {
        LoadingManager.Instance.Hide();
        timer.gameObject.SetActive(true);
        mathBattleStatus.HideButtons();
        mathBattleInvite.SetActive(false);
    }

    /// <summary>
    /// Host and port are stored in the shared data so HandleReConnectGameSocket can reuse them.
    /// _isGameStarted is set only when the connection succeeds; on failure the socket is closed and
    /// nothing else changes.
    /// </summary>
    public async void HandleConnectMathBattleSocket(StartGameRespone startGame)
    {
        MathBattleGameCollectData.Instance.MathBattle_PORT = startGame.Port;
        MathBattleGameCollectData.Instance.MathBattle_URL = startGame.Host;
        SocketGameService.GameId = startGame.GameId;
        bool isSuccess = await SocketGameService.ConnectToSocketGame(startGame.Host, startGame.Port);
        if (!isSuccess)
        {
            SocketGameService.CloseSocket();
            return;
        }

        _isGameStarted = true;
    }

#region OnlineData

    /// <summary>
    /// Marks the game as started and clears the reconnect flag before trying, so a later render
    /// does not show Start or Ready again. On failure, a notice offers two choices: the first
    /// deletes the saved UserData pref and returns to login, the second calls this method again.
    /// </summary>
    public async void HandleReConnectGameSocket()
    {
        _isGameStarted = true;
        MathBattleGameCollectData.Instance.IsReconnect = false;
        bool isSuccess = await SocketGameService.ConnectToSocketGame(MathBattleGameCollectData.Instance.MathBattle_URL,
            MathBattleGameCollectData.Instance.MathBattle_PORT);
        if (!isSuccess)
        {
            SocketGameService.CloseSocket();
            Notice.Instance.Show("Thông báo", "Gặp lỗi kết nối tới máy chủ!", "Đăng xuất", "Kết nối lại", () =>
            {
                PlayerPrefs.DeleteKey("UserData");
                UnityMainThread.Instance.ReturnToLogin();
            }, () => { HandleReConnectGameSocket(); });
        }
    }

    /// <summary>
    /// Renders from the cached player list only if nothing has been rendered yet, then clears the
    /// room-reconnect flag.
    /// </summary>
    public void HandleReconnectRoom()
    {
        if (!MathBattleGameCollectData.Instance.IsRenderPlayerDone)
        {
            RenderPlayer(MathBattleGameCollectData.Instance.ListMathBattlePlayer);
        }

        MathBattleGameCollectData.Instance.IsReconnectRoom = false;
    }

    /// <summary>
    /// The roster rebuild is passed to UnityMainThread.Instance.StartAnAction instead of running
    /// directly, because it creates and destroys scene objects.
    /// </summary>
    public void HandleRenderListPlayer(GamePlayersReponse gamePlayers)
    {
        UnityMainThread.Instance.StartAnAction(() =>
        {
            LoadingManager.Instance.Hide();
            UpdateListPlayer(gamePlayers.UserRooms, gamePlayers.OwnerId, gamePlayers.QuestionState, gamePlayers.ScoreState, gamePlayers.CurrentQuestion);
        });
    }

    /// <summary>
    /// Replaces the current balloon with a new question. A 1 s delay and a 0.5 s exit tween come
    /// before the 1 s entry tween, so 2.5 s is taken off the timer. Example: TimeExpire 20000 ms
    /// becomes 20 s, and the countdown starts at 17.5 s.
    /// </summary>
    public void HandleNewBalloon(SingleQuestionResponse questionData)
    {
        SetStateStartGame();
        _questionId = questionData.Id;
        questionData.TimeExpire /= 1000;
        timer.IsStartCountDown = false;
        foreach (MathBattlePlayer player in _players)
        {
            player.HideStatus();
            player.ShowScore();
        }

        DOVirtual.DelayedCall(1f, () =>
        {
            ShowUI();
            if (_curBalloon)
            {
                var curBall = _curBalloon;
                MoveBalloonToOut(curBall, () =>
                {
                    InitBalloon(questionData.Question, questionData.TimeExpire - 0.5f - 1f - 1f);
                });
            }
            else
            {
                InitBalloon(questionData.Question, questionData.TimeExpire - 0.5f - 1f - 1f);
            }
            
        });
    }

    /// <summary>
    /// Plays one reported answer. If the shot is the local user's (ids compared
    /// case-insensitively), input is locked at once. When the arrow animation ends, that player's
    /// balloon slot is hidden, confetti plays, the score and total time are updated and the ranking
    /// is rebuilt.
    /// </summary>
    public void HandleShootBalloon(SingleAnswerQuestionResponse singleAnswerQuestionResponse)
    {
        MathBattlePlayer player = GetPlayerByUserId(singleAnswerQuestionResponse.UserId);
        if (player)
        {
            if (singleAnswerQuestionResponse.UserId.ToLower().Equals(Config.Instance.UserInfo.id.ToLower()))
            {
                SetStateInputField(false);
                _canShoot = false;
            }

            var index = GetIndexPlayer(singleAnswerQuestionResponse.UserId);
            // The player's index picks both the arrow target and the slot that is hidden later. It
            // is the index GetIndexPlayer returns.
            Transform trans = _curBalloon.GetTransShoot(index, _players.Count);
            player.SetShootAnimation(trans, () =>
            {
                _numberPlayerShot++;
                if (_curBalloon != null)
                {
                    _curBalloon.HideNumberBalloon(index);
                    if (_numberPlayerShot == _players.Count)
                    {
                        _curBalloon.HideImageBoard();
                    }
                }

                PlayConfetti();
                player.AddScore(singleAnswerQuestionResponse.Score);
                player.SetTotalTime(singleAnswerQuestionResponse.TotalTime);
                SortPlayerByScore();
            });
        }
    }

    /// <summary>
    /// Stops the timer at once, then waits 3 s to show the results. The trailing true is DOTween's
    /// ignoreTimeScale flag, so the delay runs even if time scale is changed. Viewers get the
    /// viewer end state; players get their own score-board row.
    /// </summary>
    public void HandleEndGameResponse(ScoreBoardResponse scoreBoardDto)
    {
        LoadingManager.Instance.Hide();
        MathBattleGameCollectData.Instance.IsOverGame = true;
        timer.IsStartCountDown = false;
        timer.gameObject.SetActive(false);
        var data = scoreBoardDto.ScoreBoard;
        DOVirtual.DelayedCall(3f, () =>
        {
            SocketGameService.CloseSocket();
            if (_curBalloon != null)
            {
                var curObj = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(curObj);
            }

            if (RoomOptionParam.Instance.IsViewer)
            {
                mathBattleStatus.ShowViewerEndGame();
                SetViewer();
            }
            else
            {
                var myResult = GetResultPlayer(data);

                if (myResult == null)
                {
                    Debug.LogError("END GAME - MyResult : NULL");
                }

                CustomLogger.LogErrorOfOther($"END GAME - MyResult : " + JsonConvert.SerializeObject(myResult));
                // The panel is activated in both cases; Init runs only when a row matched the
                // local user id.
                resultPanel.gameObject.SetActive(true);
                if (myResult != null)
                    resultPanel.Init(myResult.InvidualScore, myResult.WPM, (int)myResult.ExpReward,
                        (int)myResult.GoldReward,myResult.Rank, myResult.RewardItems);
            }
        }, true);
    }

    #endregion

    /// <summary>
    /// Matches user ids case-sensitively and hands each match to the overload, which does the
    /// visual work.
    /// </summary>
    public void UpdatePlayerStatus(string userId, bool isReady)
    {
        foreach (MathBattlePlayer player in _players)
        {
            if (player.UserId.Equals(userId))
            {
                player.IsReady = isReady;
                UpdatePlayerStatus(player, isReady);
            }
        }
    }

    /// <summary>
    /// Updates the avatar's badge. If this is the local player (display names compared
    /// case-insensitively), the status button also changes. The Start button state is then
    /// recomputed.
    /// </summary>
    public void UpdatePlayerStatus(MathBattlePlayer player, bool isReady)
    {
        player.IsReady = isReady;

        if (isReady)
        {
            player.SetReady();
        }
        else
        {
            player.SetNotReady();
        }

        if (MathBattleGameCollectData.Instance.MyMathBattlePlayer != null &&
            player.PlayerName.ToLower().Equals(MathBattleGameCollectData.Instance.MyMathBattlePlayer.PlayerName
                .ToLower()))
        {
            mathBattleStatus.ChangeStatusButton(player.IsReady);
        }

        UpdateStatusButtonStart();
    }

    /// <summary>
    /// Returns true as soon as it reaches the first viewer. _isViewer is set only when that first
    /// viewer's display name matches the local user, ignoring case.
    /// </summary>
    private bool HasViewer(List<MathBattleGamePlayer> players)
    {
        foreach (MathBattleGamePlayer player in players)
        {
            if (player.IsViewer)
            {
                if (player.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
                {
                    _isViewer = true;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Case-insensitive id lookup; returns null when no avatar matches, and HandleShootBalloon then
    /// does nothing.
    /// </summary>
    private MathBattlePlayer GetPlayerByUserId(string userId)
    {
        foreach (MathBattlePlayer player in _players)
        {
            if (player.UserId.ToUpper().Equals(userId.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Picks one of three paths: a normal entry renders the cached roster once; a reconnect with
    /// IsReconnectRoom false reconnects the game socket; otherwise only the room view is restored.
    /// </summary>
    public void OnLoadGameOnline()
    {
        mathBattleStatus.SetRoomName(RoomOptionParam.Instance.roomName);
        if (!MathBattleGameCollectData.Instance.IsReconnect)
        {
            if (!MathBattleGameCollectData.Instance.IsRenderPlayerDone)
            {
                RenderPlayer(MathBattleGameCollectData.Instance.ListMathBattlePlayer);
            }
        }
        else
        {
            if (!MathBattleGameCollectData.Instance.IsReconnectRoom)
            {
                HandleReConnectGameSocket();
            }
            else
            {
                HandleReconnectRoom();
            }
        }

        // The timer calls this when it runs out; it only locks input, and the next question
        // arrives through HandleNewBalloon.
        timer.OnTimeOver = () => { NextBalloonOverTimeOnline(); };
    }

    private void NextBalloonOverTimeOnline()
    {
        SetStateInputField(false);
        timer.IsStartCountDown = false;
        btnShoot.interactable = false;
    }

    private void SetViewer()
    {
        ipfContent.gameObject.SetActive(false);
        btnShoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always clears the text, and also sends a backspace key event to the field. Focus is given
    /// only when enabling and the additive Chat scene is not open, so typing in chat is not taken
    /// over.
    /// </summary>
    private void SetStateInputField(bool active)
    {
        ipfContent.interactable = active;
        ipfContent.text = string.Empty;
        ipfContent.ProcessEvent(Event.KeyboardEvent("backspace"));
        if (active
            && !SceneBase.Instance.IsAnOpenedScene("Chat"))
        {
            ipfContent.Select();
        }
    }

    private void ShowUI()
    {
        if (!RoomOptionParam.Instance.IsViewer)
        {
            ipfContent.gameObject.SetActive(true);
            btnShoot.gameObject.SetActive(true);
        }

        btnBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enter or keypad Enter acts like the shoot button, but only while that button is interactable
    /// and chat is closed.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (btnShoot.interactable && !SceneBase.Instance.IsAnOpenedScene("Chat"))
            {
                btnShoot.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Resets the shot counter, sends all earlier balloons out, creates the new one and starts the
    /// countdown right away. Input opens only when the 1 s entry tween finishes. listIdAnswered is
    /// passed only when resuming from a snapshot.
    /// </summary>
    private void InitBalloon(string content, float totalTime, List<int> listIdAnswered = null)
    {
        _numberPlayerShot = 0;
        if (_cachedBalls.Count > 0)
        {
            foreach (var ballOld in _cachedBalls)
            {
                if (ballOld != null)
                {
                    var ball = ballOld;
                    MoveBalloonToOut(ball, () => { Destroy(ball); });
                }
            }

            _cachedBalls.Clear();
        }

        var ballIn = transBallIn;

        // A multi-balloon is told the number of avatars, one slot per player, in the same order as
        // _players.
        if (MathBattleGameCollectData.Instance.GameOption == MathBattleGameOption.MULTIBALLOON)
        {
            CustomLogger.LogEDG("EDG _players.Count: " + _players.Count);
            _curBalloon = Instantiate(mathBattleMultiBalloonPrefab, ballIn);
            _curBalloon.Init(_players.Count);
        }
        else
        {
            _curBalloon = Instantiate(mathBattleBalloonPrefab, ballIn);
        }

        if (listIdAnswered != null)
        {
            _curBalloon.UpdateCurrentNumberBalloon(listIdAnswered);
        }

        _curBalloon.transform.localPosition = Vector3.zero;
        _curWord = content;
        MathBattleConfig.CONTENT_CACHE = content;
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);
        timer.SetTimer(totalTime);
        timer.IsStartCountDown = true;
        
        _curBalloon.transform.DOMove(transBallShow.position, 1f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // If the local user already answered in the snapshot, input stays locked for this
                // question.
                var id = GetIndexPlayer(Config.Instance.UserInfo.id);
                if (listIdAnswered != null && listIdAnswered.IndexOf(id) != -1)
                {
                    _canShoot = false;
                    btnShoot.interactable = false;
                    SetStateInputField(false);
                    return;
                }
                _canShoot = true;
                btnShoot.interactable = true;
                SetStateInputField(true);
            });
    }

    /// <summary>
    /// Destroys and recreates all avatars from the member list sorted by display name. Viewers get
    /// the viewer view instead of an avatar and shift later positions through _deltaId. The local
    /// member is found by display name ignoring case, and sees Start if they own the room or Ready
    /// otherwise, unless the game has started.
    /// </summary>
    public void RenderPlayer(List<MathBattleGamePlayer> memberPlayers)
    {
        mathBattleStatus.HideButtons();
        CustomLogger.LogErrorOfOther("RenderPlayer");
        MathBattleGameCollectData.Instance.IsRenderPlayerDone = true;
        ClearPlayers();
        memberPlayers = memberPlayers.OrderBy((x) => x.DisplayName).ToList();
        bool hasViewer = HasViewer(memberPlayers);
        // Reserves one position less when a viewer is present. Example: four members including one
        // viewer reserve three positions.
        playerPosition.GetPositionPlayers(hasViewer ? memberPlayers.Count - 1 : memberPlayers.Count);

        for (int i = 0; i < memberPlayers.Count; i++)
        {
            MathBattleGamePlayer memberPlayer = memberPlayers[i];
            if (memberPlayer.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
            {
                if (memberPlayer.IsRoomOwner)
                {
                    if (!_isGameStarted)
                    {
                        mathBattleStatus.ShowStartButton();
                    }

                    mathBattleInvite.SetActive(true);
                    mathBattleInvite.gameObject.SetActive(true);
                }
                else
                {
                    if (!_isGameStarted)
                    {
                        mathBattleStatus.ShowReadyButton();
                    }

                    mathBattleInvite.SetActive(false);
                    mathBattleInvite.gameObject.SetActive(false);
                }
            }

            if (memberPlayer.IsViewer)
            {
                viewer.gameObject.SetActive(true);
                viewerHolder.SetActive(true);
                viewer.Init(memberPlayer.CharacterEquipments, memberPlayer.DisplayName,
                    memberPlayer.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()));
                if (memberPlayer.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
                {
                    RoomOptionParam.Instance.IsViewer = true;
                }

                _deltaId = 1;
            }
            else
            {
                MathBattlePlayer player;
                player = Instantiate(mathBattlePlayerPrefab, playerPosition.GetPostion(i - _deltaId));
                player.SetScore(memberPlayer.Score);
                player.transform.localPosition = Vector3.zero;
                player.Init(i, memberPlayer.CharacterEquipments, memberPlayer.DisplayName, memberPlayer.IsRoomOwner,
                    memberPlayer.Id);
                // The owner is always treated as ready, so UpdateStatusButtonStart counts them.
                player.IsReady = memberPlayer.IsReady || memberPlayer.IsRoomOwner;

                if (player.IsReady)
                {
                    player.SetReady();
                }
                else
                {
                    player.SetNotReady();
                }

                if (memberPlayer.IsRoomOwner)
                {
                    player.SetOwner();
                }
                else
                {
                    player.HideOwner();
                }

                if (memberPlayer.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
                {
                    player.SetMineIcon();
                    mathBattleStatus.ChangeStatusButton(memberPlayer.IsReady);
                    MathBattleGameCollectData.Instance.MyMathBattlePlayer = player;
                }

                _players.Add(player);
            }
        }

        SortPlayerByScore();
        UpdateStatusButtonStart();
    }

    /// <summary>
    /// Case-insensitive lookup of the position in _players. It returns 0 when the id is not found,
    /// the same value as a match on the first avatar.
    /// </summary>
    private int GetIndexPlayer(string userId)
    {
        int id = 0;
        for (int i = 0; i < _players.Count; i++)
        {
            if (userId.ToLower().Equals(_players[i].UserId.ToLower()))
            {
                id = i;
                break;
            }
        }

        return id;
    }

    /// <summary>
    /// Also resets _deltaId, so a re-render starts its position offsets at zero.
    /// </summary>
    private void ClearPlayers()
    {
        viewer.gameObject.SetActive(false);
        foreach (MathBattlePlayer player in _players)
        {
            Destroy(player.gameObject);
        }

        _deltaId = 0;
        _players.Clear();
    }

    /// <summary>
    /// Orders by score (highest first), then total time (lowest first), then name, for the ranking
    /// panel only. _players keeps its order, so balloon slot indices stay stable.
    /// </summary>
    private void SortPlayerByScore()
    {
        if (_players.Count == 0)
        {
            ranking.ClearItems();
            return;
        }

        List<MathBattleRankingItemData> data = new List<MathBattleRankingItemData>(_players.Count);
        foreach (var player in _players.OrderByDescending(x => x.Score).ThenBy(x => x.Totaltime).ThenBy(x => x.PlayerName))
        {
            MathBattleRankingItemData item = new MathBattleRankingItemData();
            item.userId = player.UserId;
            item.name = player.PlayerName;
            item.score = player.Score;
            data.Add(item);
        }

        ranking.UpdateRanking(data);
    }

    private void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    private void PlayConfetti()
    {
        confetti.Play();
    }

    /// <summary>
    /// A null balloon runs the callback at once. Otherwise the balloon moves to the exit point over
    /// 0.5 s, and then it is destroyed and the callback runs.
    /// </summary>
    private void MoveBalloonToOut(MathBattleBalloon balloon, Action callback = null)
    {
        if (balloon == null)
        {
            callback?.Invoke();
            return;
        }

        var ball = balloon;
        balloon = null;
        ball.transform.DOMove(transBallOut.position, 0.5f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                Destroy(ball.gameObject);
                callback?.Invoke();
            });
    }

    /// <summary>
    /// Uses the same notice as the back button, not the confirmPopup object.
    /// </summary>
    public void ShowConfirmPopup()
    {
        OnClickBack();
    }

    #region CALLBACK

    public void OnClickBack()
    {
        Notice.Instance.Show("Thông báo", "Bạn chắc chắn muốn thoát phòng chứ?", "Có", "Không",
            () => { OnClickConfirm(); }, () => { });
    }

    /// <summary>
    /// Sends the typed text as-is with the current question id and locks input straight away. Only
    /// the server's answer or the next balloon updates the screen after that.
    /// </summary>
    private void OnClickShoot()
    {
        if (_isViewer)
        {
            return;
        }

        if (_canShoot)
        {
            SocketGameService.SendAnswerQuestionRequest(_questionId, ipfContent.text);
            ipfContent.text = "";
            ipfContent.interactable = false;
            btnShoot.interactable = false;
        }
    }

    private void ShowChatPanel()
    {
        LoadingManager.Instance.Show(true);
        SceneBase.Instance.LoadScene("Chat", LoadSceneMode.Additive, true, true);
    }

    public void OnClickCancel()
    {
        confirmPopup.SetActive(false);
    }

    /// <summary>
    /// Sends a leave request by default. If the game ended, the local user's status is set back to
    /// CONNECTED. Then the reconnect flags and room options are reset before returning to the main
    /// game, so the next room starts clean.
    /// </summary>
    public void OnClickConfirm(bool needSendLeaveRoom = true)
    {
        ShowWaitingPanel();
        if (needSendLeaveRoom)
        {
            SocketMainService.SendLeaveRoomRequest();
        }

        if (MathBattleGameCollectData.Instance.IsOverGame)
        {
            SocketDataManager.Instance.GetMyUser().Status = UserStatus.CONNECTED;
        }

        MathBattleGameCollectData.Instance.Connect = EnumStatus.NONE;
        MathBattleGameCollectData.Instance.IsReconnect = false;
        MathBattleGameCollectData.Instance.IsReconnectRoom = false;
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
    }

    /// <summary>
    /// The payload arrives as a loosely typed object; it is turned back into JSON text and then
    /// deserialized into the friend-list type.
    /// </summary>
    public void HandleGetListFriendResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG HandleGetListFriendResponse data: " + messageObj.Data.ToString());
        ListFriendsResponseToClient responseData =
            JsonConvert.DeserializeObject<ListFriendsResponseToClient>(messageObj.Data.ToString());

        mathBattleInvite.Init(responseData.ListFriendsUser);
    }

    #endregion

    /// <summary>
    /// Matches the local user id exactly, with case, and returns null when no row matches.
    /// </summary>
    private PlayerScoreBoardResponse GetResultPlayer(List<PlayerScoreBoardResponse> scoreBoardDto)
    {
        foreach (PlayerScoreBoardResponse player in scoreBoardDto)
        {
            if (player.UserId.Equals(Config.Instance.UserInfo.id))
            {
                return player;
            }
        }

        return null;
    }
}
