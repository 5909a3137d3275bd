/*
 * Fills the offline typing result panel with a pass or fail heading, the correct count, words per
 * minute, rewards, one of four star icons and an animated experience bar. Init starts a coroutine
 * and the result timer, so the panel must be active when Init is called. When the timer runs out,
 * it invokes the Continue button's click, which asks the typing game to replay or go on depending
 * on whether the level was passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MathBattleResultOffline : MonoBehaviour
{
   [SerializeField] private TypingResultTimer timerResultOffline;
    [Space(15)]
    [SerializeField] private TextMeshProUGUI txtTittle;
    [SerializeField] private TextMeshProUGUI txtNumberCorrect;
    [SerializeField] private TextMeshProUGUI txtWpm;
    [SerializeField] private TextMeshProUGUI txtExpBonus;
    [SerializeField] private TextMeshProUGUI txtGoldBonus;
    [SerializeField] private TextMeshProUGUI txtBtnContinue;
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnContinue;
    [SerializeField] private List<Image> listImgStar;
    [SerializeField] private GameObject objCongratulations;

    [Header("Slidebar exp process")]
    [SerializeField] private Slider sliderExp;
    [SerializeField] private TextMeshProUGUI txtLevelSlider;
    [SerializeField] private TextMeshProUGUI txtLevelStart;
    [SerializeField] private TextMeshProUGUI txtLevelEnd;

    /// <summary>
    /// Set by Init and read by OnClickContinue, whether Continue was tapped or triggered by the
    /// timeout.
    /// </summary>
    private bool _isPassLevel;

    private void Awake()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnContinue.onClick.AddListener(OnClickContinue);
    }

    private void Start()
    {
        timerResultOffline.OnTimeOver = () =>
        {
           btnContinue.onClick.Invoke(); 
        };
    }

    public void Init(bool isPass, int numberQuestion, int numberPass, int numberCorrect, 
        int wpm, int expReward, int goldReward, int expCurrent, int expToNextLevel, int levelCurrent)
    {
        _isPassLevel = isPass;
        // The stars are cleared first because only one is shown per result, and an earlier Init
        // may have left another one on.
        HideAllStarIcons();
        if (isPass)
        {
            txtTittle.transform.parent.gameObject.SetActive(false);
            objCongratulations.SetActive(true);
            txtBtnContinue.text = "Chơi tiếp";
        }
        else
        {
            txtTittle.transform.parent.gameObject.SetActive(true);
            objCongratulations.SetActive(false);
            // Example: numberPass 8 and numberCorrect 5 show a shortfall of 3.
            txtTittle.text = String.Format("CÒN THIẾU {0} TỪ CỠ LỚN", numberPass - numberCorrect);
            txtBtnContinue.text = "Chơi lại";
        }
        txtNumberCorrect.text = String.Format("{0}/{1}", numberCorrect, numberQuestion);
        txtWpm.text = String.Format("{0} từ/phút", wpm);
        txtExpBonus.text = String.Format("+ {0}", expReward);
        txtGoldBonus.text = String.Format("+ {0}", goldReward);
        ShowIconStar(numberCorrect, numberQuestion);
        StartCoroutine(ExpSlidebarProcess(expReward, expCurrent, expToNextLevel, levelCurrent));
        timerResultOffline.StartCountDown();
    }

    private void ShowIconStar(int numberCorrect, int numberQuestion)
    {
        // The float cast avoids integer division. For example, 7 of 10 gives 0.7 and the first
        // star, 9 of 10 gives 0.9 and the third star, and 10 of 10 gives the fourth; listImgStar
        // needs four entries.
        var percent = (float) numberCorrect / numberQuestion;

        if (percent < 0.75f)
        {
            listImgStar[0].gameObject.SetActive(true);
        } else if (percent >= 0.75f && percent < 0.85f)
        {
            listImgStar[1].gameObject.SetActive(true);
        } else if (percent >= 0.85f && percent < 0.95f)
        {
            listImgStar[2].gameObject.SetActive(true);
        } else
        {
            listImgStar[3].gameObject.SetActive(true);
        }
    }

    private void HideAllStarIcons()
    {
        foreach (var icon in listImgStar)
        {
            icon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the bar from currentExp toward currentExp plus expReward over about 1.5 seconds, one
    /// step per frame. When the value reaches expToNextLevel, the level labels advance, the next
    /// threshold is read from the shared Config user info, and interpolation continues from that
    /// point with the reward still left.
    /// </summary>
    private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
    {
        var time = 0f;
        var timeMax = 1.5f;

        var startExp = currentExp;
        var totalExp = currentExp + expReward;
        
        txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
        txtLevelStart.text = currentLevel.ToString();
        txtLevelEnd.text = (currentLevel + 1).ToString();
        // The starting fill is the fraction of the level reached; for example, 30 of 100 gives
        // 0.3.
        sliderExp.value = currentExp / expToNextLevel;

        // With no reward, the bar stays at its starting value and the coroutine ends.
        if (expReward <= 0)
        {
            yield break;
        }
        
        while (currentExp < totalExp)
        {
            time += Time.deltaTime;
            
            // Example: start 30, reward 50 and 0.75 seconds elapsed give 30 + 0.5 × 50 = 55.
            currentExp = startExp + (time / timeMax) * expReward;
            txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
            
            sliderExp.value = (currentExp / expToNextLevel);
            if (currentExp >= expToNextLevel)
            {
                // Clamped at zero so the remaining reward never goes negative once the value has
                // passed the total.
                expReward = Math.Max(totalExp - currentExp, 0f);
                startExp = currentExp;
            
                currentLevel = currentLevel + 1;
                expToNextLevel = Singleton<Config>.Instance.UserInfo.expToNextLevel;
            
                time += Time.deltaTime;
            
                currentExp = startExp + (time / timeMax) * expReward;
                txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
                txtLevelStart.text = currentLevel.ToString();
                txtLevelEnd.text = (currentLevel + 1).ToString();

                sliderExp.value = currentExp / expToNextLevel;
            }
            
            yield return null;
        }
    }
    
    private void OnClickContinue()
    {
        TypingGame.Instance.PlayAgainOffline(_isPassLevel);
    }

    private void OnClickBack()
    {
        TypingGame.Instance.OnClickConfirm();
    }
}
