using TMPro;
using UnityEngine;

/// <summary>
/// The popup after a question: right or wrong, the points won and the team's score.
/// </summary>
public class SailingQuestionResult : MonoBehaviour
{
    [SerializeField] private GameObject objPopup;
    [SerializeField] private GameObject objCorrect;
    [SerializeField] private GameObject objWrong;
    [SerializeField] private TextMeshProUGUI txtRewardScore;
    [SerializeField] private TextMeshProUGUI txtTeamScore;

    public void ChangeActiveStatusPopup(bool isActive)
    {
        objPopup.SetActive(isActive);
    }

    public void Init(bool isCorrect, int rewardScore, int teamScore)
    {
        objCorrect.SetActive(isCorrect);
        objWrong.SetActive(!isCorrect);
        txtRewardScore.text = "+" + rewardScore;
        txtTeamScore.text = teamScore.ToString();
    }
}
