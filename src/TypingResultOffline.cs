using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result panel of a practice round: passed or the words still missing, correct words, WPM and
/// rewards. Continue (or the rest countdown) plays the next level after a pass and the same level
/// again after a fail; Back leaves the game.
/// </summary>
public class TypingResultOffline : MonoBehaviour
{
    [SerializeField] private TypingResultTimer timerResultOffline;
    [SerializeField] private TextMeshProUGUI txtTittle;
    [SerializeField] private GameObject objCongratulations;
    [SerializeField] private TextMeshProUGUI txtNumberCorrect;
    [SerializeField] private TextMeshProUGUI txtWpm;
    [SerializeField] private TextMeshProUGUI txtExpBonus;
    [SerializeField] private TextMeshProUGUI txtGoldBonus;
    [SerializeField] private TextMeshProUGUI txtBtnContinue;
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnContinue;

    private bool _isPassLevel;

    private void Awake()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnContinue.onClick.AddListener(OnClickContinue);
        timerResultOffline.OnTimeOver = () => btnContinue.onClick.Invoke();
    }

    public void Init(bool isPass, int numberQuestion, int numberPass, int numberCorrect, int wpm, int expReward, int goldReward)
    {
        _isPassLevel = isPass;
        objCongratulations.SetActive(isPass);
        txtTittle.gameObject.SetActive(!isPass);
        if (!isPass)
        {
            txtTittle.text = String.Format("CÒN THIẾU {0} TỪ CỠ LỚN", numberPass - numberCorrect);
        }
        txtBtnContinue.text = isPass ? "Chơi tiếp" : "Chơi lại";
        txtNumberCorrect.text = String.Format("{0}/{1}", numberCorrect, numberQuestion);
        txtWpm.text = String.Format("{0} từ/phút", wpm);
        txtExpBonus.text = String.Format("+ {0}", expReward);
        txtGoldBonus.text = String.Format("+ {0}", goldReward);
        btnContinue.interactable = true;
        timerResultOffline.StartCountDown();
    }

    private void OnClickContinue()
    {
        btnContinue.interactable = false;
        TypingGame.Instance.PlayAgainOffline(_isPassLevel);
    }

    private void OnClickBack()
    {
        TypingGame.Instance.OnClickConfirm();
    }
}
