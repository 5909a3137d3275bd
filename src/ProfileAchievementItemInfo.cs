/*
 * Fills one row of an achievement list for a single level of a BEAchievementDto: the title,
 * description, "progress/limit" text, trophy sprite, and gold and exp rewards. It also shows
 * either a completed marker or a claim button that is enabled once progress reaches the level's
 * limit. Init must run before any click, because the claim handler reads the achievement and level
 * index that Init stores. Clicking claim calls ProfileManager.PutAchievement. UpdateData then
 * marks that level as received on the matching entries in ProfileManager's list and asks UIProfile
 * to reload the achievement.
 */
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievementItemInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private TextMeshProUGUI txtExp;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtProcess;
    [SerializeField] private Image imgTrophy;
    [SerializeField] private Button btnClaim;
    [SerializeField] private GameObject objCompleted;
    [SerializeField] private GameObject objReward;
    [SerializeField] GameObject line;

    private BEAchievementDto _achievementItem;
    private int _indexItem;
    private static string PROCESS = "{0}/{1}";
    private void Start() {
        btnClaim.onClick.AddListener(OnclickClaim);
    }

    /// <summary>
    /// index selects the entry in both AllLevelConfig and ListReceived, so it must be in range for
    /// both lists; isLast hides the separator line on the final row.
    /// </summary>
    public void Init(int index, BEAchievementDto data, bool isLast) {
        _achievementItem = data;
        _indexItem = index;
        SetName(data, index);
        txtDescription.text = data.AllLevelConfig[index].Description;
        txtProcess.text = string.Format(PROCESS, Utils.ConvertMoneyToString(data.ProcessingPoint,0), Utils.ConvertMoneyToString(data.AllLevelConfig[index].LimitPoint, 0));
        // The trophy lookup takes a one-based level, so row index 0 asks for trophy level 1.
        ShowImgAchievement(data.AchievementType, index + 1);
        ShowStatus(index, data);
        txtGold.text = data.AllLevelConfig[index].GoldReward.ToString();
        txtExp.text = data.AllLevelConfig[index].ExpReward.ToString();
        ShowBtnClaim();
        line.gameObject.SetActive(!isLast);
       
    }

    private void SetName(BEAchievementDto data, int index) {
        txtName.text = data.AllLevelConfig[index].Title;
    }

    private void ShowImgAchievement(AchievementTypeEnum achievementType, int index) {
        imgTrophy.sprite = ProfileManager.Instance.GetImgTrophy(achievementType, index);
    }

    private void ShowStatus(int index, BEAchievementDto data) {
        // The && short-circuits, so ListReceived[index] is read only when index is not past
        // Milestone; a level counts as completed only when both conditions hold.
        if (index <= data.Milestone && data.ListReceived[index]) {
            objReward.SetActive(false);
            objCompleted.SetActive(true);
        }
        else {
            objReward.SetActive(true);
            objCompleted.SetActive(false);
            SetButton(data.ProcessingPoint, data.AllLevelConfig[index].LimitPoint);
        }
    }

    /// <summary>
    /// With 1200 points against a limit of 1000 the claim button is enabled; with 999 it stays
    /// visible but disabled.
    /// </summary>
    private void SetButton(long currentPoint, int targetPoint) {
        if (currentPoint >= targetPoint) {
            btnClaim.interactable = true;
        }
        else {
            btnClaim.interactable = false;
        }
    }

    private void ShowBtnClaim() {
        btnClaim.gameObject.SetActive(true);
    }

    private void HideBtnClaim() {
        btnClaim.gameObject.SetActive(false);
    }

    private void OnclickClaim() {
        ProfileManager.Instance.PutAchievement(_achievementItem.AchievementId, _indexItem);
    }

    /// <summary>
    /// Entries are matched by the stored achievement id rather than by the arguments, and every
    /// matching entry in ProfileManager's list is updated before the row is reloaded.
    /// </summary>
    public void UpdateData(string id, int mileston) {
        foreach (var acv in ProfileManager.Instance.ProfileAchivements) {
            if (acv.AchievementId == _achievementItem.AchievementId) {
                UpdateAchievementData(acv, _indexItem);
            }
        }
        UIProfile.Instance.ReloadAchievement(_achievementItem);
    }

    private void UpdateAchievementData(BEAchievementDto acv, int index) {
        // Milestone only grows: claiming level index 2 raises a Milestone of 1 to 3, while a
        // Milestone of 5 stays 5.
        if (index + 1 > acv.Milestone) {
            acv.Milestone = index + 1;
        }
        acv.ListReceived[index] = true;
    }
}
