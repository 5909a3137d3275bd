/*
 * Holds one question at a time. ShowQuestion stores it, clears the answer and starts a countdown
 * from its Time in seconds, and Update subtracts the frame time until EndTimer stops the count.
 * OnClickSend hides the panel and passes the stored question and the trimmed answer to
 * SailingGame.Instance.SendAnswerQuestion. The send button stays disabled after a send or a
 * timeout until the next ShowQuestion.
 */
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The question of the race: a button opens it, the captain types the answer and sends it for the
/// boat while the time lasts.
/// </summary>
public class SailingQuestion : MonoBehaviour
{
    [SerializeField] private Button btnShowQuestion;
    [SerializeField] private GameObject objQuestion;
    [SerializeField] private TextMeshProUGUI txtQuestion;
    [SerializeField] private TextMeshProUGUI txtTime;
    [SerializeField] private TMP_InputField ipfAnswer;
    [SerializeField] private Button btnSend;

    private SailingGameQuestionResponseDTO _question;
    private float _timeLeft;
    private bool _isCounting;

    private void Awake()
    {
        btnShowQuestion.onClick.AddListener(() => SetStatusObjQuestion(true));
        btnSend.onClick.AddListener(OnClickSend);
    }

    public void ShowQuestion(SailingGameQuestionResponseDTO question)
    {
        _question = question;
        txtQuestion.text = question.Question;
        // The previous answer is cleared and sending is re-enabled, because EndTimer or an earlier
        // send disabled the button.
        ipfAnswer.text = string.Empty;
        btnSend.interactable = true;
        _timeLeft = question.Time;
        _isCounting = true;
        ShowTime();
    }

    public void SetStatusBtnShowQuestion(bool isActive)
    {
        btnShowQuestion.gameObject.SetActive(isActive);
    }

    public void SetStatusObjQuestion(bool isActive)
    {
        objQuestion.SetActive(isActive);
    }

    public void SetActiveButtonSend(bool isActive)
    {
        btnSend.gameObject.SetActive(isActive);
    }

    /// <summary>Stops the countdown; no answer can be sent for this question any more.</summary>
    public void EndTimer()
    {
        _isCounting = false;
        btnSend.interactable = false;
    }

    private void Update()
    {
        if (!_isCounting)
        {
            return;
        }

        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            // Clamped so the display shows 0 rather than a negative count.
            _timeLeft = 0f;
            EndTimer();
        }
        ShowTime();
    }

    private void ShowTime()
    {
        // Rounded up, so 2.3 seconds left shows 3 and 0.1 shows 1; only a count clamped to 0 shows
        // 0.
        txtTime.text = Mathf.CeilToInt(_timeLeft).ToString();
    }

    private void OnClickSend()
    {
        // Disabled before sending, so one question gets at most one answer from this panel.
        btnSend.interactable = false;
        SetStatusObjQuestion(false);
        SailingGame.Instance.SendAnswerQuestion(_question, ipfAnswer.text.Trim());
    }
}
