/*
 * Shows the end-of-test result panel. Init fills in the title, speed, accuracy and reward labels
 * and picks one rank icon from accuracy and speed. It then starts a coroutine that animates the
 * experience bar from the user's stored total to that total plus the reward, moving the level
 * labels up whenever a threshold is crossed. The back button passes control to
 * TypingGame.OnClickConfirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultCertificate : MonoBehaviour
{
    [SerializeField]
    private TMP_Text txtTitle;

    [SerializeField]
    private Text txtWpm;

    [SerializeField]
    private Text txtAccuracy;

    [SerializeField]
    private TMP_Text tmpExpBonus;

    [SerializeField]
    private TMP_Text tmpGoldBonus;

    [SerializeField]
    private TMP_Text tmpLevelStart;

    [SerializeField]
    private TMP_Text tmpLevelEnd;

    [SerializeField]
    private TMP_Text tmpLevelSlider;

    [SerializeField]
    private Button btnBack;

    [SerializeField]
    private Slider sliderExp;

    [SerializeField]
    private List<GameObject> iconRanks;

    private void Awake()
    {
        btnBack.onClick.AddListener(OnClickBack);
    }

    #region [Event]

    private void OnClickBack()
    {
        // Disabled first so further taps cannot call OnClickConfirm again.
        btnBack.interactable = false;
        TypingGame.Instance.OnClickConfirm();
    }

    #endregion

    #region [Public function]

    /// <summary>
    /// Init ui
    /// </summary>
    public void Init(int wpm, int accuracy, int expReward, int goldReward)
    {
        // Practice games get one title and every other game type gets the other, though CalcRanK
        // replaces it for the lowest rank.
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            txtTitle.text = "THI THỬ";
        }
        else
        {
            txtTitle.text = "THI CHỨNG CHỈ";
        }

        txtWpm.text = $"<b>{wpm}</b> <i>từ/phút</i>";
        txtAccuracy.text = $"<b>{accuracy}%</b>";
        tmpExpBonus.text = $"+ {expReward}";
        tmpGoldBonus.text = $"+ {goldReward}";

        CalcRanK(accuracy, wpm);

        int currentLevel = Singleton<Config>.Instance.UserInfo.level;
        int currentExp = Singleton<Config>.Instance.UserInfo.totalExp;
        // LevelMappings is indexed from zero while levels start at one, so level 1 reads entry 0
        // and a level of 0 would be out of range.
        int expToNextLevel = Singleton<Config>.Instance.LevelMappings[currentLevel - 1].exp;
        StartCoroutine(ExpSlidebarProcess(expReward, currentExp, expToNextLevel, currentLevel));
    }

    #endregion

    #region [Private function]
    // Calculate Rank
    private void CalcRanK(int accuracy, int wpm)
    {
        // Checks run from the strictest tier down, so missing a higher tier's speed can still land
        // a lower one: accuracy 95 with 45 wpm fails the 63 and 52 tests, then passes 85/41 and
        // gets rank 2.
        if (accuracy >= 90)
        {
            if (wpm >= 63)
            {
                RankUI(0);
                return;
            }
            if (wpm >= 52)
            {
                RankUI(1);
                return;
            }
        }
        if (accuracy >= 85)
        {
            if (wpm >= 41)
            {
                RankUI(2);
                return;
            }
            if (wpm >= 30)
            {
                RankUI(3);
                return;
            }
        }
        if (accuracy >= 80)
        {
            if (wpm >= 19)
            {
                RankUI(4);
                return;
            }
            if (wpm >= 8)
            {
                RankUI(5);
                return;
            }
        }

        // Reached exactly when accuracy is below 80 or speed is below 8 wpm, and this is the only
        // case that also swaps the title.
        RankUI(6);

        txtTitle.text = "KẾT QUẢ THI";
    }

    // Display UI for Rank
    private void RankUI(int rank)
    {
        foreach (var icon in iconRanks)
        {
            icon.SetActive(false);
        }

        // Exactly one icon stays active, and iconRanks needs at least seven entries because ranks
        // run from 0 to 6.
        iconRanks[rank].SetActive(true);
        return;
    }

    private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
    {
        float time = 0f;
        float timeMax = 1.5f;
        float startExp = currentExp;
        float totalExp = currentExp + expReward;

        tmpLevelSlider.text = $"{Math.Floor(currentExp)}/{Utils.ConvertMoneyToString(expToNextLevel, 0)}";
        tmpLevelStart.text = currentLevel.ToString();
        tmpLevelEnd.text = (currentLevel + 1).ToString();
        sliderExp.value = currentExp / expToNextLevel;

        if (expReward <= 0)
        {
            yield break;
        }

        // Each frame adds a linear share of the reward so the whole gain plays over 1.5 seconds:
        // 30 exp from 100 toward 200 moves the bar from 0.5 to 0.65.
        while (currentExp < totalExp)
        {
            time += Time.deltaTime;
            currentExp = startExp + time / timeMax * expReward;
            // Math.Min keeps the label from passing the final total when the last frame
            // overshoots.
            tmpLevelSlider.text = $"{Math.Min(Math.Floor(currentExp), totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel, 0)}";
            sliderExp.value = currentExp / expToNextLevel;

            // On crossing the threshold, the remaining reward becomes the new span and
            // LevelMappings[currentLevel] supplies the next level's threshold. Both level labels
            // then move up by one.
            if (currentExp >= expToNextLevel)
            {
                expReward = Math.Max(totalExp - currentExp, 0f);
                startExp = currentExp;
                expToNextLevel = Singleton<Config>.Instance.LevelMappings[currentLevel].exp;
                currentLevel++;
                time += Time.deltaTime;
                currentExp = startExp + time / timeMax * expReward;
                tmpLevelSlider.text = $"{Math.Min(Math.Floor(currentExp), totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel, 0)}";
                tmpLevelStart.text = currentLevel.ToString();
                tmpLevelEnd.text = (currentLevel + 1).ToString();
                sliderExp.value = currentExp / expToNextLevel;
            }

            yield return null;
        }

        // Reached only after an animated gain, because a zero or negative reward exits earlier
        // without this call.
        API.GetAndUpdateUserInfo(false, null);
    }

    #endregion
}
