/*
 * Holds the daily quest and achievement lists built from server JSON and tells the quest screen
 * when they change. Each handler deserializes its response, rebuilds or updates the shared lists
 * and reorders them. It then raises LoadedDailyQuest, LoadedAchievementQuest or
 * LoadAgainSrollView, which DailyQuest subscribes to while enabled. Achievement reward handlers
 * refresh user info, re-request achievements, or both, while a daily reward claim edits the local
 * list. The NPC trigger shapes carry a config field that holds a nested JSON document, decoded in
 * a second step.
 */
using System;
using System.Collections.Generic;
using JALBEBEX.NetworkingCore;
using Newtonsoft.Json;
using EduGame.APIDataType;
using UnityEngine.Networking;
using static API;
using QuestAchievement;
using UnityEngine;
using DG.Tweening;
using UniRx;
using AppConfig = AppConfig;

[Serializable]
public class DailyNPCDetail
{
    public int id;
    public string name;
    public string description;
    public int value;
    public int exp;
    public int gold;

    public int dailyQuestSettingId;
}

[Serializable]
public class ListRewardAchievementGift
{
    public List<int> ListReward;

    public ListRewardAchievementGift()
    {
        ListReward = new List<int>();
    }
}


public class BENPCTrigger
{
    public int id;
    public string name;
    public string description;
    public int value;
    public int exp;
    public int gold;
    public string config;
}

public class BEConfigNpc
{
    public List<BENpc> Data;
}
public class BENpc
{
    public string MapId;
    public string NPCId;
}

public class DailyQuestManager : Singleton<DailyQuestManager>
{
    public List<DailyQuestItemData> DailyQuestDatas = new();

    public List<DailyQuestItemData> AchievementDatas = new();

    /// <summary>
    /// Icon-less entry kept apart from AchievementDatas; it is an empty dto when the response has
    /// none.
    /// </summary>
    public BEAchievementDto LastAchievementElementForGift;
    public List<int> ActualListCanReceive = new();
    public System.Action LoadedDailyQuest;
    public System.Action LoadedAchievementQuest;
    public System.Action LoadAgainSrollView;
    public List<BENpc> NpcTrigger { get; set; }
    public int TotalMilestones { get; set; }

    public void HandleDailyQuestData(string res)
    {
        // Replaces the whole list with a fresh one. SortQuestItem then moves received quests to
        // the end before listeners run, so the screen reads the list already ordered.
        var response = JsonConvert.DeserializeObject<DataListAPI<BESingleDailyQuest>>(res);
        DailyQuestDatas = BESingleDailyQuest.ToListDailyQuestItemData(response.data);
        SortQuestItem();
        Debug.Log("JALBEBEX DailyQuestData " + JsonConvert.SerializeObject(DailyQuestDatas));
        LoadedDailyQuest?.Invoke();
        LoadingManager.Instance.Hide();
    }

    public void HandleDailyAchievement(string res)
    {
        var response = JsonConvert.DeserializeObject<DataAPI<BEAchievementData>>(res);
        AchievementDatas = response.data.GetListDailyQuestData();
        LastAchievementElementForGift = response.data.GetAchievementGift();
        TotalMilestones = response.data.TotalMilestones;
        // The profile gets the full raw list, gift entry included, while AchievementDatas holds
        // only the entries with an icon.
        ProfileManager.Instance.ProfileAchivements = response.data.ListAchievement;
        Debug.Log("JALBEBEX TotalMilestones: " + TotalMilestones.ToString() + " AchievementDatas " + JsonConvert.SerializeObject(AchievementDatas));
        // Sorting happens before the event fires, so ShowItems sees unfinished achievements first.
        SortAchievementItem();
        LoadedAchievementQuest?.Invoke();
    }

    public void HandlePutAchievement(string res)
    {
        var response = JsonConvert.DeserializeObject<DataAPI<BEAchievementDto>>(res);
        API.GetAndUpdateUserInfo(false);
        LoadingManager.Instance.Hide();
    }

    public void HandleAchievementRewardGift(string res)
    {
        API.GetDailyAchievement(false);
        LoadingManager.Instance.Hide();
    }

    public void HandleDailyNPCDetailData(UnityWebRequest webDataResult)
    {

    }

    /// <summary>
    /// Every quest whose name equals the claimed card's name is marked completed and received, so
    /// two quests sharing a name would both change. The list is then resorted, and
    /// LoadAgainSrollView redraws the scroll view.
    /// </summary>
    public void HandleDailyRewardItem(string apiString, BaseQuestItem item)
    {
        API.GetAndUpdateUserInfo(false);
        item.SetButtonClaimReceived();
        foreach (DailyQuestItemData data in DailyQuestDatas)
        {
            if (data.name.Equals(item.Data.name))
            {
                data.isCompleted = true;
                data.isReceivedReward = true;
            }
        }
        SortQuestItem();
        LoadAgainSrollView?.Invoke();
        LoadingManager.Instance.Hide();
    }

    /// <summary>
    /// A stable partition done on the same list object: quests not yet rewarded come first in their
    /// old order, and received ones follow. For example, [A received, B, C received] becomes [B, A,
    /// C]. Clearing and refilling keeps references to this list valid.
    /// </summary>
    private void SortQuestItem()
    {
        List<DailyQuestItemData> daily = new();
        List<DailyQuestItemData> clear = new();
        foreach (DailyQuestItemData data in DailyQuestDatas)
        {
            if (data.isReceivedReward)
            {
                clear.Add(data);
            }
            else
            {
                daily.Add(data);
            }
        }
        DailyQuestDatas.Clear();
        DailyQuestDatas.AddRange(daily);
        DailyQuestDatas.AddRange(clear);
    }

    /// <summary>
    /// Finished achievements go last and unfinished ones first; the relative order inside each
    /// group is kept.
    /// </summary>
    private void SortAchievementItem()
    {
        List<DailyQuestItemData> finished = new();
        List<DailyQuestItemData> unfinished = new();
        foreach (DailyQuestItemData data in AchievementDatas)
        {
            if (data.isFinish)
            {
                finished.Add(data);
            }
            else
            {
                unfinished.Add(data);
            }
        }
        AchievementDatas.Clear();
        AchievementDatas.AddRange(unfinished);
        AchievementDatas.AddRange(finished);
    }

    public void HandleAchievementRewardItem(string apiString, BaseQuestItem item)
    {
        API.GetAndUpdateUserInfo(false);
        // Achievements are requested again only after a half-second DOTween interval. The loading
        // overlay stays until that request is made.
        DOTween
            .Sequence()
            .AppendInterval(0.5f)
            .OnComplete(() =>
            {
                API.GetDailyAchievement(false);
                LoadingManager.Instance.Hide();
            });
    }

    public void HandleTriggerNPC(string res)
    {

    }
    public void HandleGetNPCsTrigger(string res)
    {
        var response = JsonConvert.DeserializeObject<DataAPI<BENPCTrigger>>(res);
        // The config string is itself JSON, so it is decoded a second time, and its Data list
        // becomes NpcTrigger.
        BEConfigNpc be = JsonConvert.DeserializeObject<BEConfigNpc>(response.data.config);
        NpcTrigger = be.Data;
    }
};

public class DecribeElement : MonoBehaviour
{
    [SerializeField] private TMPro.TMP_Text txtDescribe;

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Setting the text also shows the element, which undoes an earlier Disable.
    /// </summary>
    public void SetContent(string msg)
    {
        txtDescribe.text = msg;
        gameObject.SetActive(true);
    }
}
