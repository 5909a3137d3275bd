/*
 * Achievement panel on the profile. ShowAchivement waits for the profile manager's achievement
 * list to be filled, then hides the detail view. It writes the count of achievements whose
 * milestone is above 0 into the heading and rebuilds one item per achievement. The panel also
 * passes selection changes to its items and opens or hides the detail view for one achievement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SslSocket;
using UnityEngine;

public class ProfileAchievement : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI txtTotalAchievement;
    [SerializeField] private ProfileAchievementItem profileAchievementItem;
    [SerializeField] private ProfileAchievementInfo profileAchievementInfo;
    [SerializeField] private Transform content;

    /// <summary>
    /// The {0} placeholder receives the count of achievements reached.
    /// </summary>
    private static string TOTAL_ACHIEVEMENT = "Thành tích đạt được ({0})";

    private List<ProfileAchievementItem> _achievementItems = new List<ProfileAchievementItem>();


    public void ShowAchivement()
    {
        StartCoroutine(IE_SetupData());
    }

    private IEnumerator IE_SetupData()
    {
        // Polls once per frame; if the list stays empty, the coroutine never finishes and nothing
        // is built.
        while (Singleton<ProfileManager>.Instance.ProfileAchivements.Count == 0)
        {
            yield return null;
        }

        Init();
    }

    private void Init()
    {
        HideProfileAchievementInfo();
        SetTotalAchievement();
        SetAchievementItem();
    }

    private void SetTotalAchievement()
    {
        var listActivate =
            Singleton<ProfileManager>.Instance.ProfileAchivements.Where(x => x.Milestone > 0);
        var total = listActivate.Count();

        txtTotalAchievement.text = string.Format(TOTAL_ACHIEVEMENT, total);
    }

    private void SetAchievementItem()
    {
        var data = Singleton<ProfileManager>.Instance.ProfileAchivements;
        // The tracking list and the existing children are cleared separately; the destruction
        // takes effect at the end of the frame.
        _achievementItems.Clear();
        ClearAchievementItem();

        for (int i = 0; i < data.Count; i++)
        {
            var item = Instantiate(profileAchievementItem, content);
            item.Init(data[i]);
            _achievementItems.Add(item);
        }
    }

    private void ClearAchievementItem()
    {
        var items = content.GetComponentsInChildren<ProfileAchievementItem>();

        if (items != null)
        {
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }   
        }
    }

    public void ShowProfileAchievementInfo(BEAchievementDto achievement)
    {
        profileAchievementInfo.gameObject.SetActive(true);
        profileAchievementInfo.Init(achievement);
    }

    public void HideProfileAchievementInfo()
    {
        profileAchievementInfo.gameObject.SetActive(false);
    }

    public void HideAllSelectAchivementItem(BEAchievementDto bEAchievement)
    {
        foreach (var item in _achievementItems)
        {
            // Every item is told to hide its highlight, but only items whose id differs from the
            // given one lose IsSelected.
            item.HideSelected();

            if (!item.GetItemID().Equals(bEAchievement.AchievementId))
            {
                item.IsSelected = false;
            }
        }
    }

    public void ShowObjSelected(string achievementId)
    {
        foreach (var item in _achievementItems)
        {
            // Matches by id, so if an id appears more than once, every matching item is
            // highlighted.
            if (item.IsSameItem(achievementId))
            {
                item.ShowSelected();
            }
        }
    }
}
