/*
 * Detail popup for one achievement, showing its title, name, description, the trophy sprite for
 * the current milestone and one row per level config. Enabling and disabling raise and lower the
 * profile UI's open-popup counter, so each open is balanced by a close. The close button only
 * deactivates the object.
 */
using Brirovel.Common.Enum;
using SslSocket;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievementInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private Image imgTrophy;
    [SerializeField] private Transform content;
    [SerializeField] private ProfileAchievementItemInfo achievementItemInfo;
    [SerializeField] private Button btnClose;
    [SerializeField] private Scrollbar scrollBar;
    
    private BEAchievementDto _achievementItem;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { gameObject.SetActive(false); });
    }

    private void OnEnable()
    {
        UIProfile.Instance.numberPopUpActive++;
    }

    private void OnDisable()
    {
        UIProfile.Instance.numberPopUpActive--;
    }

    public void Init(BEAchievementDto data)
    {
        _achievementItem = data;
        // Resets the scroll position each time new data is shown.
        scrollBar.value = 1;
        SetName(data);
        
        txtDescription.text = data.DescriptionProfile;
        
        ShowImgAchievement(data.AchievementType, data.Milestone);
        SetItemInfo();
    }

    private void SetName(BEAchievementDto data)
    {
        // Milestone counts from 1 while AllLevelConfig counts from 0: milestone 3 reads
        // AllLevelConfig[2].Title. Milestone 0 gives -1 and falls back to the achievement name.
        var index = data.Milestone - 1;

        if (index >= 0)
        {
            txtTitle.text = data.AllLevelConfig[index].Title;
        }
        else
        {
            txtTitle.text = data.AchievementName;
        }
        txtName.text = data.AchievementName;
    }

    private void ShowImgAchievement(AchievementTypeEnum achievementType, int index)
    {
        imgTrophy.sprite = Singleton<ProfileManager>.Instance.GetImgTrophy(achievementType, index);
    }

    private void SetItemInfo()
    {
        ClearItemInfo();
        for (var i = 0; i < _achievementItem.AllLevelConfig.Count; i++)
        {
            var item = Instantiate(achievementItemInfo, content);
            // Each row receives its level index and the data; only the last row is flagged true.
            item.Init(i, _achievementItem, i == _achievementItem.AllLevelConfig.Count - 1);
        }
    }

    private void ClearItemInfo()
    {
        // Previous rows are destroyed so that switching achievements does not stack them.
        var items = content.GetComponentsInChildren<ProfileAchievementItemInfo>();

        if (items != null)
        {
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }   
        }
    }
}
