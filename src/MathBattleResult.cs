/*
 * Shows the end-of-match result panel. Init fills in the correct count, WPM (made visible only for
 * TypingGame), the exp and gold bonuses, the rank icon and the ticket reward. Start reads level
 * and exp from Config and runs a coroutine that animates the exp slider toward the total after the
 * bonus, moving through levels via LevelMappings. The bonus reaches the coroutine only through
 * _expBonus, so Init must run before Start; otherwise the slider only shows the current exp. Both
 * buttons hand control back to MathBattleGame.
 */
using System.Collections;
using System.Collections.Generic;
using EduGame.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.CommonAnimation;
using Brirovel.Room;
using Newtonsoft.Json;
using SslSocket.ResponseDTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleResult : MonoBehaviour
{
    [Header("Reward")] [SerializeField] private TextMeshProUGUI txtNumberCorrect;
    [SerializeField] private TextMeshProUGUI txtWpm;
    [SerializeField] private TextMeshProUGUI txtExpBonus;
    [SerializeField] private TextMeshProUGUI txtGoldBonus;
    [SerializeField] private TextMeshProUGUI txtAmountTicket;
    [SerializeField] private GameObject panelRewardTicket;
    [SerializeField] private List<Image> listImgTicket;
    [SerializeField] private List<Sprite> listSpriteTicket;

    private const string SUBFIX_SCORE = " điểm";
    private const string SUBFIX_WPM = " từ/phút";

    [Header("Button")] [SerializeField] private Button btnBack;
    [SerializeField] private Button btnContinue;

    [SerializeField] private List<Image> imgRanks;
    [SerializeField] private Text txtRank;


    [Header("Slidebar exp process")] [SerializeField]
    private Slider sliderExp;

    [SerializeField] private TMP_Text txtSliderExp;
    [SerializeField] private TMP_Text txtCurrentLevel;
    [SerializeField] private TMP_Text txtNextLevel;

    private int _expBonus;
    private int _expCurrent;
    private int _expNextLevel;
    private int _currentLevel;

    private void Start()
    {
        btnContinue.onClick.AddListener(OnClickContinue);
        btnBack.onClick.AddListener(OnClickBack);

        _currentLevel = Singleton<Config>.Instance.UserInfo.level;
        _expCurrent = Singleton<Config>.Instance.UserInfo.totalExp;
        // LevelMappings is indexed by level minus one, so level 1 reads entry 0 for its threshold.
        _expNextLevel = Singleton<Config>.Instance.LevelMappings[_currentLevel - 1].exp;

        StartCoroutine(ExpSlidebarProcess(_expBonus, _expCurrent, _expNextLevel, _currentLevel));
    }

    private void OnEnable()
    {
        // Closes the Chat scene, if it is open, whenever the panel is enabled.
        if (Singleton<SceneBase>.Instance.IsAnOpenedScene("Chat"))
        {
            Singleton<SceneBase>.Instance.RemoveScene("Chat");
        }
    }

    public void Init(int numberCorrect, int wpm, int expBonus, int goldBonus, int rank, List<RewardItem> rewardItems)
    {
        txtNumberCorrect.text = numberCorrect.ToString();
        txtWpm.text = wpm.ToString();
        if (Singleton<RoomData>.Instance.GameType == GameType.TypingGame)
        {
            txtWpm.gameObject.SetActive(true);
        }

        txtExpBonus.text = "+" + expBonus.ToString();
        txtGoldBonus.text = "+" + goldBonus.ToString();

        HideAllRankIcons();

        _expBonus = expBonus;

        // The rank is 1-based: rank 1 uses icon 0, and rank 4 or higher uses icon 3. Rank 0 would
        // index -1.
        int rankIndex = Mathf.Min(rank - 1, 3);
        imgRanks[rankIndex].gameObject.SetActive(true);
        txtRank.text = rank.ToString();

        ShowIconTicket(rewardItems);
    }

    private void ShowIconTicket(List<RewardItem> rewardItems)
    {
        foreach (var img in listImgTicket )
        {
            img.gameObject.SetActive(false);
        }

        // Only the first reward is considered. The panel is hidden when there is no reward, or the
        // first one has no id or a zero amount.
        if (rewardItems == null || rewardItems.Count == 0 || rewardItems[0].Id == null || rewardItems[0].Amount == 0 || rewardItems[0].Id == "" )
        {
            panelRewardTicket.SetActive(false);
            return;
        }
        CustomLogger.LogErrorOfOther("RewardItems ID: " +rewardItems[0].Id);
        CustomLogger.LogErrorOfOther("RewardItems Amount: " + rewardItems[0].Amount);
        txtAmountTicket.text = "+" + rewardItems[0].Amount;
        listImgTicket[0].gameObject.SetActive(true);
        // The reward's Index minus 101 must fall within listSpriteTicket.
        listImgTicket[0].sprite = listSpriteTicket[rewardItems[0].Index - 101];
    }

    private void HideAllRankIcons()
    {
        foreach (var img in imgRanks)
        {
            img.gameObject.SetActive(false);
        }
    }

    public void SendDataCompetitionResult(int rank, int numberCorrect, int wpm)
    {
        // Sends RoomOptionParam's level plus one, along with the rank, correct count, wpm and room
        // identity, as indented JSON.
        CompetitionResult data = new CompetitionResult
        {
            level = RoomOptionParam.Instance.level + 1,
            rank = rank,
            correctWords = numberCorrect,
            wpm = wpm,
            roomName = RoomOptionParam.Instance.roomNickName,
            roomId = RoomOptionParam.Instance.roomId
        };
        string json = JsonConvert.SerializeObject(data, Formatting.Indented);
        Debug.Log("EDG Json MathBattle " + json);
        API.SaveCompetitionResult(json);
    }

    /// <summary>
    /// Initialize EXP rewards, EXP slidebar values and levels; Trigger the EXP slidebar coroutine  
    /// </summary>
    private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel,
        int currentLevel)
    {
        float time = 0;
        float timeMax = 2;
        // Example: current 80, bonus 40, threshold 100. Exp rises 20 per second (bonus over 2
        // seconds) and reaches 100 at about 1 second.
        float startExp = currentExp;
        float totalExp = currentExp + expReward;
        txtCurrentLevel.text = currentLevel.ToString();
        txtNextLevel.text = (currentLevel + 1).ToString();

        // Display total exp / Level-up exp
        txtSliderExp.text = string.Format("{0}/{1}", Mathf.Floor(currentExp),
            Utils.ConvertMoneyToString(expToNextLevel, 0)
        );
        sliderExp.value = currentExp / expToNextLevel;
        // With no positive bonus, the bar is drawn once and nothing is animated.
        if (expReward <= 0)
        {
            yield break;
        }

        // Advances once per frame until the animated value reaches the total; the text is capped
        // at the total.
        while (currentExp < totalExp)
        {
            time += Time.deltaTime;
            currentExp = startExp + (time / timeMax) * expReward;

            // Display total exp / Level-up exp
            txtSliderExp.text = string.Format("{0}/{1}", Mathf.Min(Mathf.Floor(currentExp), totalExp),
                Utils.ConvertMoneyToString(expToNextLevel, 0)
            );

            sliderExp.value = currentExp / expToNextLevel;

            // On level-up, the remaining bonus becomes total minus current (20 in the example),
            // and the next threshold comes from LevelMappings[currentLevel], the entry after the
            // old level's own. Time is not reset, so the new segment starts partway through.
            if (currentExp >= expToNextLevel)
            {
                expReward = Mathf.Max(totalExp - currentExp, 0f);
                startExp = currentExp;
                expToNextLevel = Singleton<Config>.Instance.LevelMappings[currentLevel].exp;

                currentLevel++;

                time += Time.deltaTime;
                currentExp = startExp + (time / timeMax) * expReward;

                // Display total exp / Level-up exp
                txtSliderExp.text = string.Format("{0}/{1}", Mathf.Min(Mathf.Floor(currentExp), totalExp),
                    Utils.ConvertMoneyToString(expToNextLevel, 0)
                );

                txtCurrentLevel.text = currentLevel.ToString();
                txtNextLevel.text = (currentLevel + 1).ToString();

                sliderExp.value = currentExp / expToNextLevel;
            }

            yield return null;
        }
    }

    private void OnClickBack()
    {
        // Back opens the game's confirm popup, while Continue confirms directly.
        MathBattleGame.Instance.ShowConfirmPopup();
    }

    private void OnClickContinue()
    {
        MathBattleGame.Instance.OnClickConfirm(true);
    }
}
