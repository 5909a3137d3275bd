/*
 * Keeps one lazily created reward popup and one level-up popup, both loaded from Resources, and
 * sequences them: while the reward popup is showing, the level-up popup waits, and hiding the
 * reward shows the first pending level-up. The class also converts wheel items to reward DTOs,
 * maps reward types to item types, credits gold or EXP to the config and refreshes the next-level
 * EXP target in the global UI.
 */
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using SslSocket.Enum;
using SslSocket.ResponseDTO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Duck.Http.Service;

public class PopupRewardManager : Singleton<PopupRewardManager>
{
    public UIPopupReward PopupReward { get; set; }
    public UIPopupLevelUP PopupLevelUp { get; set; }
    public List<RewardItemDTO> LoginRewardItems { get; set; } = new List<RewardItemDTO>();
    public Dictionary<int, LevelUpReward> RewardLevelUps { get; set; } = new Dictionary<int, LevelUpReward>();
    public bool CanShowLevelUp { get; set; } = true;

    public void ShowReward(List<RewardItemDTO> rewardItems)
    {
        if (PopupReward == null)
        {
            // Created on first use and reused afterwards; later calls reinitialise the same
            // instance.
            PopupReward = Instantiate(Resources.Load<UIPopupReward>("UIPopupReward"));
        }
        PopupReward.Init(rewardItems);
        PopupReward.gameObject.SetActive(true);
    }

    public void HideReward()
    {

        if (PopupReward)
        {
            PopupReward.gameObject.SetActive(false);
        }
        ShowLevelUpActive();
    }

    public void HideLevelUp()
    {
        if (PopupLevelUp)
        {
            PopupLevelUp.gameObject.SetActive(false);
        }
    }

    public void ShowLevelUpActive()
    {
        if (RewardLevelUps.Count != 0)
        {
            // Only the first enumerated entry is shown, and this method does not remove it from
            // RewardLevelUps.
            LevelUpReward value = RewardLevelUps.First().Value;
            ShowLevelUp(value.ListItemRewardLevelUp, value.Level, value.TotalExp);
        }
    }

    public List<RewardItemDTO> GetListRewardItem(List<WheelItem> wheelItems)
    {
        // Round-trips through JSON so members are matched by name; WheelItem data with no matching
        // RewardItemDTO member is dropped.
        return JsonConvert.DeserializeObject<List<RewardItemDTO>>(JsonConvert.SerializeObject(wheelItems));
    }

    public ItemType ConvertGiftTypeToItemType(RewardTypeEnum giftType)
    {
        if (giftType == RewardTypeEnum.EXP)
        {
            return ItemType.EXP_POTION;
        }
        // Every type other than EXP, UNKNOWN included, maps to GOLD_BOX.
        return ItemType.GOLD_BOX;
    }

    public void ShowLevelUp(List<RewardItemDTO> rewardItems, int level, int exp)
    {
        if (PopupLevelUp == null)
        {
            PopupLevelUp = Instantiate(Resources.Load<UIPopupLevelUP>("UIPopupLevelUp"));
            // Created hidden; it is shown only when the reward popup is inactive and
            // CanShowLevelUp is set.
            PopupLevelUp.gameObject.SetActive(false);
        }
        // A null list skips Init, so the popup keeps whatever content it was last given.
        if (rewardItems != null)
        {
            PopupLevelUp.Init(rewardItems, level, exp);
        }
        // Created if absent so its active state can be read; while it is active, the level-up
        // popup waits for HideReward.
        if (PopupReward == null)
        {
            PopupReward = Instantiate(Resources.Load<UIPopupReward>("UIPopupReward"));
        }
        if (!PopupReward.gameObject.activeInHierarchy && CanShowLevelUp)
        {
            PopupLevelUp.gameObject.SetActive(true);
        }
    }

    public void AddGoldAndExp(RewardItemDTO rewardItems)
    {
        if (rewardItems.RewardType == RewardTypeEnum.EXP)
        {
            Singleton<Config>.Instance.AddExp((int) rewardItems.Amount);
            return;
        }
        // Gold is credited only for UNKNOWN rewards; any other type changes nothing.
        if (rewardItems.RewardType == RewardTypeEnum.UNKNOWN)
        {
            Singleton<Config>.Instance.AddGold(rewardItems.Amount);
        }
    }

    public void UpdateUILevel()
    {
        // The level mappings are indexed by level minus one, so level 1 reads entry 0.
        Singleton<Config>.Instance.UserInfo.expToNextLevel = Singleton<Config>.Instance.LevelMappings[Singleton<Config>.Instance.UserInfo.level - 1].exp;
        if (UIGlobal.Instance != null)
        {
            UIGlobal.Instance.UpdateInfo();
        }
    }
}
