/*
 * One boat in the sailing game. It holds seat positions, a player list, a score and ready state,
 * and join, exit and ready buttons. Clicks are forwarded to SailingGame.Instance, which sends the
 * data. Movement is a chain of one-second DOTween moves along -Z at Speed, restarted from each
 * tween's completion until Stop kills it. ChangeSpeedBoat restarts the chain with a boosted speed.
 * Setup picks the boat model and starts the boat's distance display.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingBoat : MonoBehaviour
{
    [SerializeField]
    private List<SailingBoatHolder> holders;
    [SerializeField]
    private List<SailingBoatPosition> positions;

    [SerializeField]
    private Button btnJoinBoat;
    [SerializeField]
    private Button btnExitBoat;
    [SerializeField]
    private Button btnReady;

    [SerializeField]
    private GameObject objScore;

    [SerializeField]
    private TextMeshProUGUI txtScore;

    [SerializeField]
    private Image imgNotReady;
    [SerializeField]
    private Image imgReady;

    [SerializeField]
    private SailingDistance sailingDistance;

    /// <summary>
    /// Boost added to the default speed by ChangeSpeedBoat.
    /// </summary>
    private int _speedMove;
    private List<SailingPlayer> _players = new List<SailingPlayer>();

    public int Score { get; set; }
    public int ScorePerQuestion { get; set; }
    public int Index { get; set; }

    /// <summary>
    /// Distance moved along -Z in each one-second tween.
    /// </summary>
    public float Speed { get; set; } = SailingConfig.DEFAULT_BOAT_SPEED;

    private bool _isReady;
    public bool IsReady
    {
        get { return _isReady; }
        // Setting IsReady also swaps the ready and not-ready images.
        set { _isReady = value; ChangeStatusReady(_isReady); }
    }

    public List<SailingPlayer> Players => _players;

    public DG.Tweening.Tweener Tweener { get; set; } = null;

    private void Awake()
    {
        // The first seat in the list is the captain's.
        positions[0].IsCaptain = true;
    }

    private void Start()
    {
        btnJoinBoat.onClick.AddListener(OnClickJoinBoat);
        btnExitBoat.onClick.AddListener(OnClickExitBoat);
        btnReady.onClick.AddListener(OnClickReady);
    }
    public void AddPlayer(SailingPlayer sailingPlayer)
    {
        _players.Add(sailingPlayer);
    }

    public void ClearAllPlayers() {
        _players.Clear();
    }

    public void RemovePlayer(SailingPlayer sailingPlayer)
    {
        _players.Remove(sailingPlayer);
    }

    public void SetSpeedMove(int speedMove)
    {
        _speedMove = speedMove;
    }

    public void SetScorePerQuestion(int score)
    {
        // Adds to the running total rather than replacing it. Example: 10 then 5 gives 15.
        ScorePerQuestion += score;
    }

    public void Move()
    {
        // Target is Speed units further along -Z. Example: z 100 and Speed 5 tween to 95 in 1
        // second. On completion Speed returns to the default and Move runs again, so a boosted
        // speed lasts one leg.
        float speed = gameObject.transform.position.z - Speed;
        Tweener = gameObject.transform.DOMoveZ(speed, 1f).
            SetEase(Ease.Linear).OnComplete(() => {            
                Speed = SailingConfig.DEFAULT_BOAT_SPEED;
                Move();
            });
    }

    public void Stop()
    {
        // Killing the tween also ends the self-restarting chain, because OnComplete never fires.
        Tweener.Kill();
        Tweener = null;
    }

    public SailingBoatPosition GetPosSittingAvailable() {
        // Returns the first free seat in list order, or null when all are taken.
        foreach (var pos in positions)
        {
            if(pos.IsAvailable) {
                return pos;
            }
        }
        return null;
    }

    public SailingBoatPosition GetPositon(int index) {
        return positions[index];
    }

    public void ResetScore()
    {
        Score = 0;
        txtScore.text = Score.ToString();
    }

    public void SetScore(int score)
    {
        txtScore.gameObject.SetActive(true);
        Score = score;
        txtScore.text = Score.ToString();
    }

    public int GetScore()
    {
        return Score;
    }

    /// <summary>
    /// Frees the seat held by that player by marking it available and clearing the name.
    /// </summary>
    public void SetPosSittingAvailable(string playerName) {
        var pos = positions.Find((x) => {
            return x.PlayerName == playerName;
        });
        // Only the first seat with that name is freed. An unknown name changes nothing.
        if(pos != null) {
            pos.IsAvailable = true;
            pos.PlayerName = string.Empty;
        }
    }

    public void ShowBtnExitBoat() {
        btnExitBoat.gameObject.SetActive(true);
    }

    public void ShowBtnReady() {
        btnReady.gameObject.SetActive(true);
    }

    public void ShowBtnJoinBoat() {
        btnJoinBoat.gameObject.SetActive(true);

        // Hidden again if the local player already sits on any boat.
        if(SailingGame.Instance.GetPlayer(Singleton<Config>.Instance.UserInfo.displayName).BoatSittingOn != null) {
            btnJoinBoat.gameObject.SetActive(false);
        }
    }

    public void ShowIconScore() {
        objScore.gameObject.SetActive(true);
    }

    public void HideBtnExitBoat() {
        btnExitBoat.gameObject.SetActive(false);
    }

    public void HideBtnReady() {
        btnReady.gameObject.SetActive(false);
    }

    public void HideBtnJoinBoat() {
        btnJoinBoat.gameObject.SetActive(false);
    }

    public void HideUIStart() {
        btnReady.gameObject.SetActive(false);
        btnExitBoat.gameObject.SetActive(false);
    }

    public void SetActiveBtnReady(bool isReady)
    {
        CustomLogger.LogEDG("EDG SetActiveBtnReady: " + isReady);
        btnReady.interactable = isReady;
    }

    private void ChangeStatusReady(bool isReady)
    {
        // true shows imgNotReady and hides imgReady; false does the reverse.
        if (isReady)
        {
            imgReady.gameObject.SetActive(false);
            imgNotReady.gameObject.SetActive(true);
        }
        else
        {
            imgReady.gameObject.SetActive(true);
            imgNotReady.gameObject.SetActive(false);
        }
    }

    private void OnClickReady()
    {
        SailingGame.Instance.SendReadyData(this);
        CustomLogger.LogErrorOfOther("send ready datas");
    }

    private void OnClickExitBoat()
    {
        CustomLogger.LogEDG("EDG Click Exit Boat");
        SailingGame.Instance.SendLeaveBoatData(this);
    }
    
    private void OnClickJoinBoat()
    {
        CustomLogger.LogEDG("EDG Click Join Boat");

        // Refuses locally when the player count has reached the slot count, before anything is
        // sent.
        if (_players.Count >= Singleton<SailingData>.Instance.NumberSlotInBoat)
        {
            Singleton<Notice>.Instance.Show(
                "THÔNG BÁO",
                "Thuyền đã đủ người",
                "",
                "Đóng",
                null,
                null,
                true, true);
            CustomLogger.LogEDG("EDG Boat Full Slot");
            return;
        }

        SailingGame.Instance.SendJoinBoatData(this);
    }

    public void Setup(int i, int numberSlot)
    {
        // Boat number is i + 1. The model index is numberSlot - 3, e.g. 4 slots selects model 1.
        sailingDistance.Init(i + 1, numberSlot, this);
        holders[i].gameObject.SetActive(true);
        holders[i].SelectBoat(numberSlot - 3);
    }

    public void ChangeSpeedBoat()
    {
        // The boost is applied by killing the running tween and restarting Move. Example: a boost
        // of 2 gives default + 2 for one leg, then Move resets to the default.
        float speedTmp = _speedMove + SailingConfig.DEFAULT_BOAT_SPEED;

        Tweener.Kill();
        Tweener = null;
        Speed = speedTmp;

        CustomLogger.LogErrorOfOther($"EDG Thuyen {Index} co speed la: {Speed}");
        Move();
    }

    private float GetBoatSpeed(int rank) {
        // Ranks 1 to 3 map to configured speeds; any other rank gets 3.
        switch (rank)
        {
            case 1:
                return SailingConfig.TOP_1_BOAT_SPEED;
            case 2:
                return SailingConfig.TOP_2_BOAT_SPEED;
            case 3:
                return SailingConfig.TOP_3_BOAT_SPEED;
            default:
                return 3f;
        }
    }
}
