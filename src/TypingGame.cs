/*
 * Runs a single-player typing game in three modes: typing practice and certificate practice or
 * competition, chosen in Start from the game type in TypingGameCollectData. Each round follows one
 * path: a balloon flies in with a word, the player types it, a shot is scored as hit or miss, and
 * the next balloon is spawned. Practice draws its words from local level data or from an API call,
 * adds up correct characters and time, and sends a result whose reward response is polled before
 * the result panel opens. Certificate mode fetches questions in batches, records each typed
 * answer, and encrypts the list when the shared timer runs out. Both modes share the input field,
 * the shoot button, the timer, _curBalloon and _curIndexQuestion, so each flow must reset them
 * before starting.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using EduGame;
using EduGame.APIDataType;
using Brirovel.Avatar;
using Brirovel.Common;
using Brirovel.Room;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SslSocket.SocketService;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#region Lớp collection

public class TypingGame : MonoBehaviour
{
    [Header("Properties")]
    [SerializeField] private Button btnStartCertificate;
    [SerializeField] private GameObject userInfo;
    [SerializeField] private AvatarDisplay avatar;
    [SerializeField] private TMP_Text gameTitle;

    [SerializeField] private TypingPlayerPositionControl playerPosition;
    [SerializeField] private TypingPlayer typingPlayerPrefab;
    [SerializeField] private TypingBalloon typingBalloonPrefab;

    public GameObject ArrowPrefab
    {
        get
        {
            return arrowPrefab;
        }
    }
    [SerializeField] private GameObject arrowPrefab;

    [SerializeField] private TypingTimer timer;
    [SerializeField] private Button btnBack;
    [SerializeField] private TMP_InputField ipfContent;
    [SerializeField] private Button btnShoot;

    [Header("Transform control directions")]
    [SerializeField] private Transform transBallIn;
    [SerializeField] private Transform transBallShow;
    [SerializeField] private Transform transBallOut;
    [SerializeField] private GameObject waitingPanel;

    [Header("Exit Panel")]
    [SerializeField] private GameObject confirmPopup;
    [SerializeField] private Button btnConfirmPopup;
    [SerializeField] private Button btnClosePopup;
    [SerializeField] private Button btnCancelPopup;

    [Header("Confetti")]
    [SerializeField] private ParticleSystem confetti;

    /// <summary>
    /// The balloon showing the current word. Shot and timeout handlers destroy it or fly it out,
    /// then set it to null so later steps skip it.
    /// </summary>
    private TypingBalloon _curBalloon;
    private bool _canShoot;
    private bool _gameOver;
    private bool _isViewer;
    private bool _isGameStarted;
    private bool _isEndSoon;
    private string _curWord;
    private float _timeTyping;
    private int _totalBalloon;
    private int _deltaId;
    private Guid _questionId;
    private int _numberPlayerShot;
    private string _answer;

    private string _inputValue;

    #region Progress OFFLINE
    [Space(20), Header("OFFLINE PROPERTIES"), Space(10)]
    [SerializeField] private GameObject objIntro;
    [SerializeField] private GameObject objKeyboard;
    [SerializeField] private GameObject objReward;
    [SerializeField] private Button btnReadyOff;
    [SerializeField] private Button btnCancelOff;
    [SerializeField] private Button btnReplay;
    [SerializeField] private TextMeshProUGUI txtReward;

    [Header("Result Panel Offline")]
    [SerializeField] private TypingResultOffline resultPanelOffline;
    [SerializeField] private ResultCertificate resultCertificate;
    [SerializeField] private Transform transArrowMiss;
    [SerializeField] private Transform transArrowCorrect;

    private CertificateData _certificateData;
    /// <summary>
    /// Balloons that are still on screen. Each InitBalloon overload flies every entry out and
    /// clears the list before it adds the new balloon.
    /// </summary>
    private List<TypingBalloon> _cachedBalls = new List<TypingBalloon>();

    private bool _isStartCertificate;
    private int _indexQuestion = -1;
    private List<CertificateQuestion> _answers = new List<CertificateQuestion>();

    private DateTime _startTime;
    private DateTime _endTime;

    private TypingPlayer _playerOffline;
    /// <summary>
    /// Index into the active question list, the certificate questions or the shuffled practice
    /// balloons. Both reset paths set it to 0, and the next-question methods increment it.
    /// </summary>
    private int _curIndexQuestion;
    private int _scoreOffline;
    /// <summary>
    /// Level data for the current practice round. When the level is at or above the local maximum,
    /// a replay without a level pass reuses this value.
    /// </summary>
    private TypingData _ballonData = new TypingData();
    private List<Ballons> _dataBalloonOffline = new List<Ballons>();
    /// <summary>
    /// Every local level, indexed by level number, as loaded from ReadData.
    /// </summary>
    private List<TypingData> _dataBalloons = new List<TypingData>();
    private int _numberQuestion;
    private int _numberPass;
    private int _lastestLevel;
    /// <summary>
    /// Running sum of timer.DeltaTime over every balloon, hit or timed out. It is sent as
    /// typingSpeed after integer division by 1000.
    /// </summary>
    private float _totalTime;
    /// <summary>
    /// Sum of timer.DeltaTime over hit balloons only. It is the divisor of the WPM formula.
    /// </summary>
    private float _totalTimeCorrect;
    /// <summary>
    /// Sum of the per-character counts that ReadData.GetNumOfChar returns for each correctly typed
    /// word.
    /// </summary>
    private float _totalCharCorrect;
    private bool _canPassLevel;
    #endregion
    public static TypingGame Instance;

    private void Awake()
    {
        // Other code reaches this component through the static Instance. The enter-practice
        // request sent here is paired with the leave-practice request in OnClickConfirm.
        Instance = this;
        Singleton<Config>.Instance.SceneStatus = SceneStatus.IN_TYPING_GAME;
        SocketMainService.SendEnterPracticeRequest();
    }
    private void Start()
    {
        // The listeners common to all modes are attached first. Each mode then adds its own
        // listeners and shows its own UI.
        Singleton<LoadingManager>.Instance.Hide();

        InitForAllGameType();

        switch (Singleton<TypingGameCollectData>.Instance.GameType)
        {
            case TypingGameType.TYPING_PRACTICE:
                InitTypingPractice();
                break;
            case TypingGameType.CERTIFICATE_PRACTICE:
            case TypingGameType.CERTIFICATE_COMPETITION:
                InitCertificatePractice();
                break;
        }
    }

    private void InitForAllGameType()
    {
        Singleton<Config>.Instance.SetNotUseKeyCode();
        btnBack.onClick.AddListener(OnClickBack);
        btnShoot.onClick.AddListener(OnClickShoot);

        btnConfirmPopup.onClick.AddListener(OnClickConfirm);
        btnCancelPopup.onClick.AddListener(OnClickCancel);
        btnClosePopup.onClick.AddListener(OnClickCancel);
        btnReplay.onClick.AddListener(OnClickReplay);
    }

    private void SetStateInputField(bool active)
    {
        // The text is cleared whether the field is enabled or disabled, so a word typed for one
        // balloon never carries over to the next.
        ipfContent.interactable = active;

        // Fix bug late text
        ipfContent.text = string.Empty;
        ipfContent.ProcessEvent(Event.KeyboardEvent("backspace"));

        // A disabled field only needs clearing. Focusing it would let typing start before the
        // balloon reaches its show position.
        if (!active)
            return;
        ipfContent.Select();
        ipfContent.ActivateInputField();
    }

    private void Update()
    {
        // Enter fires the shoot button only while it is interactable. OnClickShoot disables the
        // button at once, so holding the key cannot trigger a second shot.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (btnShoot.interactable)
                btnShoot.onClick.Invoke();
        }

        // Pressing Enter can take focus away from the field, so focus is restored on key release
        // while the field still accepts input.
        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            if (ipfContent.interactable)
            {
                ipfContent.Select();
                ipfContent.ActivateInputField();
            }
        }

        // The text is copied every frame so that SaveInputFieldValue can write back the last value
        // seen.
        _inputValue = ipfContent.text;
    }
    private void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    private void PlayConfetti()
    {
        confetti.Play();
    }

    private void MoveBalloonToOut(TypingBalloon balloon, Action callback = null)
    {
        // A missing balloon still runs the callback, so whatever follows (such as spawning the
        // next balloon) happens anyway.
        if (!balloon)
        {
            callback?.Invoke();
            return;
        }
        var ball = balloon;
        balloon = null;
        // The exit duration depends on the mode: the certificate constant by default, the practice
        // constant in typing practice.
        var time = TypingConfig.TIME_BALLOON_MOVE_TO_OUT_CERTIFICATE;
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.TYPING_PRACTICE)
        {
            time = TypingConfig.TIME_BALLOON_MOVE_TO_OUT;
        }
        // The GameObject is destroyed when the move completes, before the callback runs. Callers
        // that spawn the next balloon therefore do so only after the old one is gone.
        ball.transform.DOMove(transBallOut.position, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(ball.gameObject);
            callback?.Invoke();
        });
    }

    #region BUTTON EVENTS

    public void OnClickBack()
    {
        // The countdown pauses while the confirmation notice is open. Cancelling resumes it only
        // when a certificate run is active (see OnClickCancel).
        timer.IsStartCountDown = false;
        Singleton<Notice>.Instance.Show("Thông báo", "Bạn chăc chắn muốn thoát phòng chứ?", "Có", "Không", () =>
        {
            OnClickConfirm();
        }, () =>
        {
            OnClickCancel();
        }, hasCancel: false);
    }
    private void OnClickShoot()
    {
        // Shoot and input are locked together so the text cannot change while the shot animation
        // runs. The next InitBalloon unlocks both.
        btnShoot.interactable = false;
        ipfContent.interactable = false;
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.TYPING_PRACTICE)
        {
            // Only practice stops the timer per shot, because each practice balloon has its own
            // time. The certificate timer spans the whole run and keeps counting.
            timer.IsStartCountDown = false;
        }
        ShootBallOffline();
    }
    public void OnClickCancel()
    {
        if (_isStartCertificate)
        {
            timer.IsStartCountDown = true;
        }
        confirmPopup.SetActive(false);
    }
    public void OnClickConfirm()
    {
        // The buttons are disabled and the waiting panel is shown first, so repeated clicks cannot
        // send the return-to-lobby and leave requests twice.
        btnConfirmPopup.interactable = false;
        btnCancelOff.interactable = false;
        ShowWaitingPanel();
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
        SocketMainService.SendLeavePracticeRequest();
    }
    private void OnClickReady()
    {
        // Both intro buttons are disabled, so only one of Ready and Cancel can take effect.
        btnCancelOff.interactable = false;
        btnReadyOff.interactable = false;
        objIntro.SetActive(false);
        OnLoadGameTypingPractice();
    }
    private void OnClickCancelOff()
    {
        btnCancelOff.interactable = false;
        btnReadyOff.interactable = false;
        OnClickConfirm();
    }

    #endregion

    #region PRACTICE CERTIFICATE
    private void InitCertificatePractice()
    {
        // Certificate modes wait for the start button before they fetch questions. Practice mode
        // starts from the intro panel instead.
        btnStartCertificate.gameObject.SetActive(true);
        btnStartCertificate.onClick.AddListener(OnClickBtnStartCertificate);

        btnBack.gameObject.SetActive(true);
        InitPlayer();
        // Every edit runs BlockTwoSpaceAndTwoEnter, which also re-enables the shoot button.
        ipfContent.onValueChanged.AddListener(BlockTwoSpaceAndTwoEnter);
        gameTitle.gameObject.SetActive(true);
        gameTitle.text = "Thi chứng chỉ";

        // Competition keeps the first title and shows no on-screen keyboard. Practice-certificate
        // shows the keyboard and changes the title.
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            objKeyboard.SetActive(true);
            gameTitle.text = "Thi thử chứng chỉ";
        }
    }

    private void OnClickBtnStartCertificate()
    {
        btnStartCertificate.gameObject.SetActive(false);
        OnLoadCertificate();
    }

    private void BlockTwoSpaceAndTwoEnter(string s)
    {
        // Runs of spaces are halved until none remain. For example, "a   b" with three spaces
        // becomes "a  b", then "a b".
        while (s.Contains("  "))
        {
            s = s.Replace("  ", " ");
        }
        ipfContent.text = s;
        // Any edit makes the shoot button clickable again, including after OnClickShoot disabled
        // it.
        btnShoot.interactable = true;
    }

    private void OnLoadCertificate()
    {
        // _isStartCertificate is set to false so that the first SetCertificateData call for this
        // run starts the timer and records _startTime.
        ResetDataOffline();
        timer.IsStartCountDown = false;
        _isStartCertificate = false;
        API.GetQuestionCertificate();
        ShowUICertificate();
        // When the certificate timer runs out, the whole run ends, not just the current question.
        timer.OnTimeOver = () =>
        {
            EndCertificate();
        };
    }

    private void EndCertificate()
    {
        // The partly typed answer is saved before the timer stops and the UI hides, so the text is
        // still in the field.
        AddLastAnswer();
        btnReplay.gameObject.SetActive(false);

        timer.IsStartCountDown = false;
        _isStartCertificate = false;
        _endTime = DateTime.Now;

        // The one-second delay lets a running shot or balloon animation finish before the balloon
        // is destroyed and the result is sent.
        DOVirtual.DelayedCall(1, () =>
        {
            if (_curBalloon != null)
            {
                var gameObject = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(gameObject);
            }
            HideUI();
            SendCertificateResult();
        });
    }

    private void AddLastAnswer()
    {
        // An answer is recorded only while the field is interactable, meaning a balloon is on
        // screen and no shot is running.
        if (ipfContent.interactable)
        {
            var a = ipfContent.text;
            // Characters are removed from the end up to and including the last space, which drops
            // the word still being typed. For example, "cat dog do" becomes "cat dog". Text with
            // no space becomes empty.
            while (a.Length > 0)
            {
                var b = a[a.Length - 1];
                a = a.Remove(a.Length - 1);
                if (b == ' ')
                {
                    break;
                }
            }

            a = a.Trim();

            // Nothing is recorded if only the unfinished word was typed.
            if (a.Length > 0)
            {
                var question = _certificateData.questions[_curIndexQuestion];
                question.answer = a;
                _answers.Add(question);
            }
        }
    }

    private void SetCertificateData(CertificateData certificateData)
    {
        CustomLogger.LogErrorOfOther("Dev SetCertificateData " + _isStartCertificate.ToString());

        // Only the first batch of a run sets the timer and start time. Later batches, fetched when
        // questions run out, keep the running countdown.
        if (!_isStartCertificate)
        {
            _startTime = DateTime.Now;
            CustomLogger.LogErrorOfOther("Dev _startTime" + _startTime.ToString());
            timer.gameObject.SetActive(true);
            timer.SetTimer(certificateData.timeSetting);
            CustomLogger.LogErrorOfOther("Set time" + certificateData.timeSetting.ToString());
        }

        timer.IsStartCountDown = true;
        _isStartCertificate = true;
        _certificateData = certificateData;
        // Question texts arrive encrypted and are decrypted in place before they are shown.
        // SendCertificateResult encrypts them again before sending.
        foreach (var item in _certificateData.questions)
        {
            item.question = AesCrypto.DecryptString(item.question);
        }
        // Setting the index to 0 also releases IE_ShowQuestion, which waits while the index is
        // past the end of the question list.
        _curIndexQuestion = 0;
        HandleCertificateData();
    }

    public void PlayAgainCertificate()
    {
        resultPanelOffline.gameObject.SetActive(false);
        ResetDataCertificate();
        // The timer stays stopped until the new questions arrive. SetCertificateData restarts it,
        // and because ResetDataCertificate cleared _isStartCertificate, the timer is set from
        // scratch.
        timer.IsStartCountDown = false;
        API.GetQuestionCertificate();
        BlockReplayButton();
        ShowUICertificate();
    }

    private void HandleCertificateData()
    {
        InitBalloon(_certificateData.questions[_curIndexQuestion]);
    }

    private void InitBalloon(CertificateQuestion certificateQuestion)
    {

        // Every balloon still on screen is flown out before the new one is created. The callback
        // runs after MoveBalloonToOut has already destroyed the GameObject.
        if (_cachedBalls.Count > 0)
        {
            foreach (var cachedBall in _cachedBalls)
            {
                if (cachedBall == null) continue;
                var ball = cachedBall;
                MoveBalloonToOut(ball, () =>
                {
                    Destroy(ball);
                });
            }
            _cachedBalls.Clear();
        }

        _curBalloon = Instantiate(typingBalloonPrefab, transBallIn);
        _curBalloon.transform.localPosition = Vector3.zero;

        _curWord = certificateQuestion.question;
        CustomLogger.LogEDG("EDG _curWord: " + _curWord);
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);

        // The word is published in TypingConfig.CONTENT_CACHE as well as stored in _curWord.
        TypingConfig.CONTENT_CACHE = _curWord = certificateQuestion.question;

        // Input stays locked while the balloon flies in. The completion callback below unlocks
        // input and shooting once the balloon reaches the show position.
        SetStateInputField(false);

        _curBalloon.transform.DOMove(transBallShow.position, TypingConfig.TIME_BALLOON_MOVE_TO_SHOW_CERTIFICATE).SetEase(Ease.Linear).OnComplete(() =>
        {
            _canShoot = true;
            btnShoot.interactable = true;
            SetStateInputField(true);
        });
    }

    private void ResetDataCertificate()
    {
        ipfContent.text = string.Empty;
        _curIndexQuestion = 0;
        _isStartCertificate = false;
        CustomLogger.LogErrorOfOther("Dev ResetDataCertificate() " + _isStartCertificate.ToString());
        _answers.Clear();
    }

    public void NextCertificateQuestion()
    {
        // Shots that land after EndCertificate has cleared the flag do nothing, so no new balloon
        // appears after the run ends.
        if (!_isStartCertificate)
        {
            return;
        }
        _curIndexQuestion++;
        // When the index reaches the end of the list, the timer pauses and a new batch is
        // requested. IE_ShowQuestion waits until SetCertificateData resets the index.
        if (_curIndexQuestion == _certificateData.questions.Count)
        {
            timer.IsStartCountDown = false;
            API.GetQuestionCertificate();
        }

        StartCoroutine(IE_ShowQuestion());
    }

    private IEnumerator IE_ShowQuestion()
    {
        // The coroutine polls once per frame until the index is back within the list, which
        // happens after a new batch is loaded.
        while (_curIndexQuestion >= _certificateData.questions.Count)
        {
            yield return null;
        }

        // The rest delay separates questions. If a balloon is still present, the next one is
        // created only after the old one has flown out.
        DOVirtual.DelayedCall(TypingConfig.TIME_REST_EACH_BALL_CERTIFICATE, () =>
        {
            if (_curBalloon)
            {
                var balloon = _curBalloon;
                MoveBalloonToOut(balloon, () =>
                {
                    InitBalloon(_certificateData.questions[_curIndexQuestion]);
                });
                return;
            }
            InitBalloon(_certificateData.questions[_curIndexQuestion]);
        });
    }

    private void ShowUICertificate()
    {
        userInfo.gameObject.SetActive(true);
        ipfContent.gameObject.SetActive(true);
        btnShoot.gameObject.SetActive(true);
        // Only practice-certificate mode offers replay. Competition gets no replay button.
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            btnReplay.gameObject.SetActive(true);
        }
    }

    #endregion

    #region PRACTICE OFFLINE

    private void InitTypingPractice()
    {
        objIntro.SetActive(true);
        // Shooting stays disabled until the player clicks Ready on the intro panel and the first
        // balloon arrives.
        SetStateButtonShoot(false);
        btnReadyOff.onClick.AddListener(OnClickReady);
        btnCancelOff.onClick.AddListener(OnClickCancelOff);
    }

    private void OnLoadGameTypingPractice()
    {
        gameTitle.text = "Luyện tập đánh máy";
        ResetDataOffline();
        InitData(true);
        ShowUIOffline();
        InitPlayer();
        // In practice a timeout skips only the current balloon. In certificate mode it ends the
        // whole run.
        timer.OnTimeOver = () =>
        {
            NextBalloonOverTimeOffline();
        };
    }

    private void InitPlayer()
    {
        avatar.SetData(true);
        userInfo.SetActive(true);
        var myPlayer = new TypingGamePlayer();
        // Both DisplayName lines assign the same value.
        myPlayer.UserId = Singleton<Config>.Instance.UserData.data.id;
        myPlayer.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;
        myPlayer.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;

        WorldPlayer currentCharacter = Singleton<Config>.Instance.MyPlayer;
        myPlayer.CharacterEquipments = currentCharacter.GetCharacterEquipments();
        myPlayer.IsRoomOwner = true;
        RenderPlayer(myPlayer);
    }

    private void RenderPlayer(TypingGamePlayer keyPlayer)
    {
        // Seven slots are computed, and the single offline player takes slot 0.
        playerPosition.GetPositionPlayers(7);
        _playerOffline = Instantiate(typingPlayerPrefab, playerPosition.GetPostion(0));
        _playerOffline.transform.localPosition = Vector3.zero;
        _playerOffline.Init(0, keyPlayer.CharacterEquipments, keyPlayer.DisplayName, keyPlayer.IsRoomOwner);
        _playerOffline.HideUIOffline();
    }

    private void ResetDataOffline()
    {
        ipfContent.text = string.Empty;
        _curIndexQuestion = 0;
        _scoreOffline = 0;
        _numberQuestion = 0;
        _numberPass = 0;
        _totalTime = 0f;
        _totalTimeCorrect = 0f;
        _totalCharCorrect = 0f;
    }

    public void PlayAgainOffline(bool isPassLevel = false)
    {
        if (isPassLevel)
        {
            // A passed level increments the level and writes it back to TypingGameCollectData,
            // where InitData reads it again. OnClickReplay passes false, so replay repeats the
            // same level.
            Singleton<TypingGameCollectData>.Instance.LastestLevel = ++_lastestLevel;
        }
        resultPanelOffline.gameObject.SetActive(false);
        ResetDataOffline();
        BlockReplayButton();
        ShowUIOffline();
        InitData(isPassLevel);
    }
    private void InitData(bool passLevel = true)
    {
        // The level comes from TypingGameCollectData when that instance exists. Otherwise the
        // value kept in _lastestLevel is used.
        if (Singleton<TypingGameCollectData>.Instance != null)
        {
            _lastestLevel = Singleton<TypingGameCollectData>.Instance.LastestLevel;
        }
        // Levels below the local maximum use local data indexed by level. For example, level 2
        // uses _dataBalloons[2].
        if (_lastestLevel < TypingConfig.MAX_LEVEL_TYPING_OFFLINE)
        {
            _dataBalloons = ReadData.Instance.DataBalloon();
            _ballonData = _dataBalloons[_lastestLevel];
            _startTime = DateTime.Now;
            HandleDataBalloonOffline();
        }
        else
        {
            // At or above the local maximum, passing a level requests random data from the API,
            // and TypingDataHandle continues the round. A replay reuses the previous _ballonData.
            if (passLevel)
            {
                API.GetRandomTypingData(Guid.NewGuid().ToString());
            }
            else
            {
                _startTime = DateTime.Now;
                SetBalloonData(_ballonData);
            }
        }
    }

    private void SetBalloonData(TypingData data)
    {
        _ballonData = data;
        HandleDataBalloonOffline();
    }

    private void HandleDataBalloonOffline()
    {
        _dataBalloonOffline = _ballonData.ballons;
        _numberQuestion = _ballonData.numberOfQuestion;
        _numberPass = _ballonData.numberOfCorrectWordsToPass;
        // Local levels are shuffled by sorting on random keys, then the first numberOfQuestion
        // balloons are kept. API data keeps its order and count.
        if (_lastestLevel < TypingConfig.MAX_LEVEL_TYPING_OFFLINE)
        {
            System.Random rnd = new System.Random();
            _dataBalloonOffline = _dataBalloonOffline.OrderBy(x => rnd.Next()).Take(_numberQuestion).ToList();
        }
        SetTextReward();
        // The score label is set to "0/total" before the first balloon appears.
        InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
    }

    private void InitBalloon(Ballons balloon)
    {
        if (_cachedBalls.Count > 0)
        {
            foreach (var cachedBall in _cachedBalls)
            {
                if (cachedBall == null) continue;
                var ball = cachedBall;
                MoveBalloonToOut(ball, () =>
                {
                    Destroy(ball);
                });
            }
            _cachedBalls.Clear();
        }

        _curBalloon = Instantiate(typingBalloonPrefab, transBallIn);
        _curBalloon.transform.localPosition = Vector3.zero;

        _curWord = balloon.content;
        CustomLogger.LogEDG("EDG _curWord: " + _curWord);
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);

        TypingConfig.CONTENT_CACHE = balloon.content;
        // Each practice balloon sets its own countdown. The timer starts only when the balloon
        // reaches the show position, in the callback below.
        timer.SetTimer(balloon.time);
        SetStateInputField(false);

        _curBalloon.transform.DOMove(transBallShow.position, TypingConfig.TIME_BALLOON_MOVE_TO_SHOW).SetEase(Ease.Linear).OnComplete(() =>
        {
            _canShoot = true;
            btnShoot.interactable = true;
            timer.IsStartCountDown = true;
            SetStateInputField(true);
        });
    }

    private void ShootBallOffline()
    {
        // In certificate modes the trimmed text is stored as the answer whether it matches or not.
        // The hit test below compares the untrimmed text.
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE ||
            Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_COMPETITION)
        {
            var a = ipfContent.text.Trim();
            if (a.Length > 0)
            {
                var question = _certificateData.questions[_curIndexQuestion];
                question.answer = a;
                _answers.Add(question);
            }
        }
        BlockReplayButton();
        // A hit needs an exact, case-sensitive match, so any extra space or different capital
        // counts as a miss.
        if (ipfContent.text.Equals(_curWord))
        {
            // Time and characters are counted only for hits, and these sums drive the WPM.
            _totalTimeCorrect += timer.DeltaTime;
            CustomLogger.LogEDG("EDG _totalTimeCorrect Shot: " + _totalTimeCorrect);
            TotalCorrectChar(_curWord);
            // The balloon is destroyed and the score counted only when the hit animation finishes.
            // Both branches then advance the question for the current mode.
            _playerOffline.SetShootAnimation(transArrowCorrect, () =>
            {
                if (_curBalloon)
                {
                    Destroy(_curBalloon.gameObject);
                    _curBalloon = null;
                }
                PlayConfetti();
                SetScoreOffline();
                switch (Singleton<TypingGameCollectData>.Instance.GameType)
                {
                    case TypingGameType.CERTIFICATE_PRACTICE:
                    case TypingGameType.CERTIFICATE_COMPETITION:
                        NextCertificateQuestion();
                        break;
                    case TypingGameType.TYPING_PRACTICE:
                        NextBalloonOffline();
                        break;
                }
            });
        }
        else
        {
            // A miss advances too, without adding to the score or removing the balloon. The
            // balloon is flown out when the next one is prepared.
            _playerOffline.SetShootAnimation(transArrowMiss, () =>
            {
                switch (Singleton<TypingGameCollectData>.Instance.GameType)
                {
                    case TypingGameType.CERTIFICATE_PRACTICE:
                    case TypingGameType.CERTIFICATE_COMPETITION:
                        NextCertificateQuestion();
                        break;
                    case TypingGameType.TYPING_PRACTICE:
                        NextBalloonOffline();
                        break;
                }
            });
        }
    }

    public void NextBalloonOffline()
    {
        timer.IsStartCountDown = false;
        // The balloon's elapsed time is added to _totalTime for every balloon, hit or missed.
        _curIndexQuestion++;
        _totalTime += timer.DeltaTime;
        // Once the index equals the question count, the round ends. For example, with 10 questions
        // this happens after the tenth balloon.
        if (_curIndexQuestion == _numberQuestion)
        {
            ShowResultOffline();
            return;
        }
        DOVirtual.DelayedCall(TypingConfig.TIME_REST_EACH_BALL, () =>
        {
            if (_curBalloon)
            {
                var balloon = _curBalloon;
                MoveBalloonToOut(balloon, () =>
                {
                    InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
                });
                return;
            }
            InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
        });
    }

    public void NextBalloonOverTimeOffline()
    {
        // A timeout follows the same steps as NextBalloonOffline but adds no rest delay and
        // disables shooting while the old balloon flies out.
        timer.IsStartCountDown = false;
        _curIndexQuestion++;
        _totalTime += timer.DeltaTime;
        if (_curIndexQuestion == _numberQuestion)
        {
            ShowResultOffline();
            return;
        }
        SetStateButtonShoot(false);
        if (_curBalloon)
        {
            var balloon = _curBalloon;
            MoveBalloonToOut(balloon, () =>
            {
                InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
            });
            return;
        }
        InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
    }

    private void TotalCorrectChar(string curWord)
    {
        if (!string.IsNullOrEmpty(curWord))
        {
            // Letters are lowercased, so upper and lower case get the same count from ReadData.
            // The per-character values are added together, not just counted.
            curWord = curWord.ToLower();
            for (int i = 0; i < curWord.Length; i++)
            {
                var num = ReadData.Instance.GetNumOfChar(curWord[i]);
                _totalCharCorrect += num;
            }
        }
    }
    private double WPMOffline()
    {
        CustomLogger.LogEDG("EDG _totalCharCorrect: " + _totalCharCorrect);
        CustomLogger.LogEDG("EDG _totalTimeCorrect: " + _totalTimeCorrect);
        // Returning 0 when either sum is zero prevents a division by zero.
        if (_totalCharCorrect == 0 || _totalTimeCorrect == 0)
        {
            return 0;
        }
        // Characters divided by time, divided by five, times 60000, then rounded. For example, 50
        // correct characters over 30000 time units gives 50 / 30000 / 5 * 60000 = 20.
        return System.Math.Round((double)(_totalCharCorrect / _totalTimeCorrect / 5 * 60000));
    }
    private void ShowResultOffline()
    {
        // The result request is sent right away. The panel waits for the reward response in
        // IE_ShowResultPanelOffline.
        SendDataResult();
        DOVirtual.DelayedCall(1, () =>
        {
            if (_curBalloon != null)
            {
                var gameObject = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(gameObject);
            }
            StartCoroutine(IE_ShowResultPanelOffline());
            HideUI();
        });
    }

    private void SendDataResult()
    {
        _endTime = DateTime.Now;
        var a = _endTime - _startTime;

        // min is only logged alongside the elapsed seconds.
        var min = _numberQuestion * 3f;

        CustomLogger.LogErrorOfOther("diff.TotalSeconds " + a.TotalSeconds);
        CustomLogger.LogErrorOfOther("min " + min);

        // The level is passed when the score reaches the pass count. For example, 7 correct with a
        // pass count of 7 passes.
        _canPassLevel = _scoreOffline >= _numberPass;
        // ResultDataHandle is the callback that stores RewardTypingOffline, which the result panel
        // coroutine waits for.
        API.SendTypingResult(
            JsonConvert.SerializeObject(new TypingResultDataOffline()
            {
                level = _lastestLevel,
                correctWords = _scoreOffline,
                typingSpeed = (int)_totalTime / 1000,
                wpm = (int)WPMOffline(),
                typingStatistic = "[]",
                pass = _canPassLevel,
                typingContext = TypingContext.Training
            }), ResultDataHandle);
    }

    IEnumerator IE_ShowResultPanelOffline()
    {
        // The coroutine polls each frame until ResultDataHandle stores the reward. It clears the
        // reward after showing the panel, so the next round waits for its own response.
        while (Singleton<TypingGameCollectData>.Instance.RewardTypingOffline == null)
        {
            yield return null;
        }
        var data = Singleton<TypingGameCollectData>.Instance.RewardTypingOffline;
        resultPanelOffline.gameObject.SetActive(true);
        var user = Singleton<Config>.Instance.UserInfo;
        // WPM is computed again here from the same sums that were sent, so the panel and the
        // request show the same value.
        resultPanelOffline.Init(_canPassLevel, _numberQuestion, _numberPass, _scoreOffline, (int)WPMOffline(), data.expReward, data.goldReward, user.totalExp, user.expToNextLevel, user.level);
        Singleton<TypingGameCollectData>.Instance.RewardTypingOffline = null;
    }
    private void SetScoreOffline(int score = 1)
    {
        _scoreOffline += score;
        // The label shows score over total, for example "3/10".
        txtReward.text = _scoreOffline.ToString() + "/" + _numberQuestion.ToString();
    }
    private void OnClickReplay()
    {
        CustomLogger.LogErrorOfOther("Dev OnClickReplay()");
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.TYPING_PRACTICE)
            PlayAgainOffline();
        else
            PlayAgainCertificate();
    }
    /// <summary>
    /// Replay is locked for two seconds after each shot or restart. This method is async void, so
    /// callers do not wait for the delay.
    /// </summary>
    private async void BlockReplayButton()
    {
        btnReplay.interactable = false;
        await UniTask.Delay(TimeSpan.FromSeconds(2));
        btnReplay.interactable = true;
    }
    private void ShowUIOffline()
    {
        btnBack.gameObject.SetActive(true);
        timer.gameObject.SetActive(true);
        gameTitle.gameObject.SetActive(true);
        ipfContent.gameObject.SetActive(true);
        btnShoot.gameObject.SetActive(true);
        btnReplay.gameObject.SetActive(true);
        objKeyboard.SetActive(true);
        objReward.SetActive(true);
    }
    private void HideUI()
    {
        ipfContent.gameObject.SetActive(false);
        btnShoot.gameObject.SetActive(false);
        btnReplay.gameObject.SetActive(false);
        objKeyboard.SetActive(false);
        objReward.SetActive(false);
        timer.gameObject.SetActive(false);
    }
    private void SetTextReward()
    {
        txtReward.text = "0/" + _numberQuestion.ToString();
    }
    private void SetStateButtonShoot(bool isActive)
    {
        btnShoot.interactable = isActive;
    }
    /// <summary>
    /// The start time is reset when API data arrives, and balloon texts are decrypted in place
    /// before the round begins.
    /// </summary>
    public void TypingDataHandle(string res)
    {
        _startTime = DateTime.Now;
        var a = JsonConvert.DeserializeObject<DataAPI<TypingData>>(res);
        foreach (var item in a.data.ballons)
        {
            item.content = AesCrypto.DecryptString(item.content);
        }
        SetBalloonData(a.data);
    }
    public void ResultDataHandle(string res)
    {
        var a = JsonConvert.DeserializeObject<DataAPI<RewardTypingOffline>>(res);
        Singleton<TypingGameCollectData>.Instance.RewardTypingOffline = a.data;
    }

    private void SendCertificateResult()
    {
        // Competition is the default context, and practice-certificate mode switches to
        // TryContest.
        var context = TypingContext.Contest;
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            context = TypingContext.TryContest;
        }

        CustomLogger.LogErrorOfOther("SendCertificateResult answers " + JsonConvert.SerializeObject(_answers));
        CustomLogger.LogErrorOfOther("SendCertificateResult typingContext " + context.ToString());

        // With no answers, a zero result is shown and no request is sent.
        if (_answers.Count == 0)
        {
            resultCertificate.gameObject.SetActive(true);
            resultCertificate.Init(0, 0, 0, 0);
        }
        else
        {
            // Questions and answers are encrypted in place, so _answers holds encrypted text after
            // this point. ResetDataCertificate clears it before the next run.
            foreach (var item in _answers)
            {
                item.question = AesCrypto.EncryptString(item.question);
                item.answer = AesCrypto.EncryptString(item.answer);
            }

            var json = JsonConvert.SerializeObject(new TypingResultDataOffline()
            {
                typingContext = context,
                answerQuestions = _answers,
            });
            CustomLogger.LogErrorOfOther("SendCertificateResult json " + json);
            API.SendTypingResult(json, ResultCertificateDataHandle);
        }

    }

    public void ShowRequestTimeoutPopup()
    {
        // This notice has a single action, OnClickConfirm, which leaves the room.
        Singleton<Notice>.Instance.Show("Thông báo", "Có lỗi xảy ra", "", "Về sảnh", null, OnClickConfirm, true, true);
    }

    public void CertificateDataHandle(string res)
    {
        CustomLogger.LogErrorOfOther("CertificateDataHandle " + res);
        var a = JsonConvert.DeserializeObject<DataAPI<CertificateData>>(res);
        SetCertificateData(a.data);
    }

    public void ResultCertificateDataHandle(string res)
    {
        CustomLogger.LogErrorOfOther("ResultCertificateDataHandle " + res);
        var response = JsonConvert.DeserializeObject<DataAPI<RewardCertificate>>(res);

        // The certificate result is shown only when the response reports success. Otherwise a
        // server error notice is shown and the result panel stays hidden.
        if (response.success)
        {
            var data = response.data;
            resultCertificate.gameObject.SetActive(true);
            resultCertificate.Init(data.wpm, data.accuracy, data.expReward, data.goldReward);
        }
        else
        {
            Singleton<Notice>.Instance.Show("Gặp lỗi phía máy chủ");
        }
    }

    /// <summary>
    /// The field is restored from the copy that Update takes each frame.
    /// </summary>
    public void SaveInputFieldValue()
    {
        ipfContent.text = _inputValue;
    }

    #endregion
}

#endregion
