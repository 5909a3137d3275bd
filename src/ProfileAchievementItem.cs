/*
 * One achievement tile showing its name and the trophy sprite for its current milestone. It
 * exposes its id so the panel can match it, and IsSelected holds a selection flag. A click opens
 * the detail view only on the user's own profile, and only for an active achievement.
 */
using DG.Tweening.Core;
using Brirovel.Common.Enum;
using SslSocket;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievementItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private Image imgAchievement;
    [SerializeField] private Image bgUnselect;
    [SerializeField] private Image bgSelect;
    [SerializeField] private Button btnShowInfo;

    private BEAchievementDto _achievementItem;

    public bool IsSelected { get; set; }

    private void Start()
    {
        // Removing the listeners first keeps a single click handler on the button.
        btnShowInfo.onClick.RemoveAllListeners();
        btnShowInfo.onClick.AddListener(OnClickShowInfo);
    }

    public void Init(BEAchievementDto data)
    {
        _achievementItem = data;
        txtName.text = data.AchievementName;
        ShowImgAchievement(data.AchievementType, data.Milestone);
    }

    private void ShowImgAchievement(AchievementTypeEnum achievementType, int index)
    {
        imgAchievement.sprite = Singleton<ProfileManager>.Instance.GetImgTrophy(achievementType, index);
    }

    public string GetItemID()
    {
        return _achievementItem.AchievementId;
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
    }

    public void HideSelected()
    {
    }

    public bool IsSameItem(string id)
    {
        // Plain string equality against the stored id, so Init must have run first.
        if (_achievementItem.AchievementId == id)
        {
            return true;
        }

        return false;
    }

    private void OnClickShowInfo()
    {
        if (!Singleton<ProfileManager>.Instance.IsMyProfile)
        {
            return;
        }
        
        if (!_achievementItem.IsActive)
        {
            return;
        }

        UIProfile.Instance.ShowAchievementInfo(_achievementItem);
    }
}
