/*
 * One entry in the trophy picker list. Init shows the name and the image for the achievement's
 * Milestone, and marks the entry selected when its AchievementId already appears in
 * ProfileManager.ListTrophy. A click on the player's own profile records the entry as
 * TrophyLastSelected and passes its current selection state to UIProfile.CheckSelectedButton.
 */
using System.Linq;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TropyItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtName;
    [SerializeField]
    private Image imgTrophy;
    [SerializeField]
    private Image imgSelected;
    [SerializeField]
    private Button btnSelected;

    public BEAchievementDto AchievementItem;

    /// <summary>
    /// Kept in step with the imgSelected marker by ShowSelected and HideSelected.
    /// </summary>
    public bool IsSelected { get; set; } = false;

    // Start is called before the first frame update
    void Start()
    {
        // Clearing first leaves OnClickSelect as the only listener.
        btnSelected.onClick.RemoveAllListeners();
        btnSelected.onClick.AddListener(OnClickSelect);
    }

    public void Init(BEAchievementDto data)
    {
        AchievementItem = data;
        txtName.text = data.AchievementName;
        // Matches by AchievementId, not by object, so a fresh copy of an already chosen trophy
        // still counts as selected.
        IsSelected = Singleton<ProfileManager>.Instance.ListTrophy.Select(x => x.AchievementId).Contains(data.AchievementId);
        // Here the Milestone picks the image level, while the trophy row uses ActiveIndex plus
        // one.
        ShowImgAchievement(data.AchievementType, data.Milestone);
        CheckSelected();
    }

    private void ShowImgAchievement(AchievementTypeEnum achievementType, int index)
    {
        imgTrophy.sprite = Singleton<ProfileManager>.Instance.GetImgTrophy(achievementType, index);
    }

    private void CheckSelected()
    {
        if (IsSelected)
        {
            ShowSelected();
        }
        else
        {
            HideSelected();
        }
    }

    public void ShowSelected()
    {
        imgSelected.gameObject.SetActive(true);
        IsSelected = true;
    }

    public void HideSelected()
    {
        imgSelected.gameObject.SetActive(false);
        IsSelected = false;
    }

    void OnClickSelect()
    {
        if (!Singleton<ProfileManager>.Instance.IsMyProfile) return;

        // Recorded before the UIProfile call so it can read which trophy was clicked.
        Singleton<ProfileManager>.Instance.TrophyLastSelected = AchievementItem;

        UIProfile.Instance.CheckSelectedButton(IsSelected);
    }

}
