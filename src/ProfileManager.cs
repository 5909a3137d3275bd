/*
 * Holds the profile screen's state for either the signed-in user or another user, switched by
 * IsMyProfile. The Get methods clear the matching list and start an API request, using OtherUserId
 * when the profile is someone else's, so that id must be set first. Response handlers read JSON
 * replies and pass the results to UIProfile. The trophy methods keep ListTrophy unique by
 * AchievementId, capped at five entries by AddTrophy, and re-sorted after every change. SetData
 * copies MyInfo or OtherInfo into ProfileInfo and fills SkinCurrentUser, so whichever source it
 * uses must be assigned first.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using EduGame.APIDataType;
using Friends;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileManager : Singleton<ProfileManager>
    {
        public static int NUMBERITEMVIEW = 5;
        /// <summary>
        /// Page size for the action history request. Only page 1 is requested, so at most this many
        /// posts are loaded.
        /// </summary>
        public static int NUMBERPOSTVIEW = 25;
        public const string ITEM = "Vật phẩm ({0})";
        public BEAchievementDto TrophyLastSelected { get; set; }
        public bool IsRecievedTrophyData { get; set; }
        /// <summary>
        /// Starts true so nothing waits when no fetch is needed. GetInventory sets it false until
        /// the API callback sets it back.
        /// </summary>
        public bool IsRecievedInventoryData { get; set; } = true;

        public List<ItemInfo> ItemInfoShows { get; set; } = new List<ItemInfo>();
        public List<BEAchievementDto> ProfileAchivements { get; set; } = new List<BEAchievementDto>();
        public List<ActionHistoryPost> ListActionHistory { get; set; } = new List<ActionHistoryPost>();
        public Dictionary<BodyPositionEnum, string> SkinCurrentUser { get; set; } = new Dictionary<BodyPositionEnum, string>();
        public List<BEAchievementDto> ListTrophy { get; set; } = new List<BEAchievementDto>();
        public int Relationship { get; set; }

        public bool IsMyProfile { get; set; } = true;

        public UserInfo ProfileInfo { get; set; }


        public UserInfo OtherInfo { get; set; }

        /// <summary>
        /// The 3 is only an initial capacity, not a limit. Both lists can grow past it.
        /// </summary>
        public List<UserInfo> LstOtherInfo { get; set; } = new List<UserInfo>(3);
        public List<string> LstIdOtherInfo = new List<string>(3);

        public UserInfo MyInfo { get; set; }

        public string FakePassword { get; set; } = "sdfhasfjf";
        public string FakeEmail { get; set; } = "demo@mail.example";

        public string OtherUserId { get; set; }
        public string otherUserName { get; set; }

        /// <summary>
        /// Fetches only for the user's own profile, and only when InventoryManager has no items
        /// yet. Otherwise the flag is left as it is.
        /// </summary>
        public void GetInventory()
        {
            if (IsMyProfile && Singleton<InventoryManager>.Instance.InventoryItemDatas.Count == 0)
            {
                IsRecievedInventoryData = false;
                API.GetInventory(() => IsRecievedInventoryData = true);
            }
        }

        public void GetDataAchievement()
        {
            // Cleared before the request so entries from the previously viewed profile are not
            // shown with the new one.
            ProfileAchivements.Clear();
            if (IsMyProfile)
            {
                API.GetDailyAchievement(true);
            }
            else
            {
                API.GetAchivementOther(OtherUserId);
            }
        }


        public void GetDataHistory()
        {
            ListActionHistory.Clear();
            if (IsMyProfile)
            {
                // The own id comes from Config.UserInfo, not from MyInfo.
                API.GetActionReport(1, NUMBERPOSTVIEW, Singleton<Config>.Instance.UserInfo.id);
            }
            else
            {
                API.GetActionReport(1, NUMBERPOSTVIEW, OtherUserId);
            }
        }
        public void GetDataTrophy()
        {
            ListTrophy.Clear();
            IsRecievedTrophyData = false;
            if (IsMyProfile)
            {
                API.GetUserTrophy("");
            }
            else
            {
                API.GetUserTrophy(OtherUserId);
            }
        }
        public void HandleActionReport(string response)
        {
            Debug.Log(response);
            // The response replaces the whole list with data.data.results instead of appending to
            // it.
            DataPageAPI<ActionHistoryPost> data = JsonConvert.DeserializeObject<DataPageAPI<ActionHistoryPost>>(response);
            ListActionHistory = data.data.results;
        }
        public void PutAchievement(string idAchievement, int index)
        {
            API.PutAchievement(idAchievement, index);
        }

        #region DATA  Type TROPHY

        public void SortTropy()
        {
            // Equipped order comes from ActiveIndex, highest first, with AchievementType
            // descending breaking ties.
            ListTrophy = ListTrophy.OrderByDescending(x => x.ActiveIndex).ThenByDescending(x => x.AchievementType).ToList();
        }
        /// <summary>
        /// Adds only when fewer than five trophies are held and the AchievementId is new. Full or
        /// duplicate input changes nothing but the sort. ActiveIndex is set to Milestone - 1, so
        /// Milestone 3 gives ActiveIndex 2.
        /// </summary>
        public void AddTrophy(BEAchievementDto data)
        {
            if (ListTrophy.Count < 5)
            {
                if (!ListTrophy.Select((x) => x.AchievementId).Contains(data.AchievementId))
                {
                    data.ActiveIndex = data.Milestone - 1;
                    ListTrophy.Add(data);
                }
            }
            SortTropy();
        }
        public void RemoveTrophy(BEAchievementDto data)
        {
            // Matches by AchievementId rather than by reference, so a different object for the
            // same achievement still removes the entry.
            BEAchievementDto tmp = ListTrophy.FirstOrDefault(x => x.AchievementId == data.AchievementId);
            if (tmp != null)
            { 
                ListTrophy.Remove(tmp);
            }
            SortTropy();
        }
        /// <summary>
        /// Replaces each matching entry with the passed object and recomputes its ActiveIndex. An
        /// achievement not already in ListTrophy is not added.
        /// </summary>
        public void UpdateTrophy(BEAchievementDto data)
        {
            if (ListTrophy.Select((x) => x.AchievementId).Contains(data.AchievementId))
            {
                data.ActiveIndex = data.Milestone - 1;
            }
            for (int i = 0; i < ListTrophy.Count; i++)
            {
                if (ListTrophy[i].AchievementId.Equals(data.AchievementId))
                {
                    data.ActiveIndex = data.Milestone - 1;
                    ListTrophy[i] = data;
                }
            }
            SortTropy();
        }
        #endregion

        public void SetItemShow()
        {
            ItemInfoShows.Clear();
            // Keeps only MYTHICAL or LEGENDARY items outside the Default and Balloon categories.
            // They are ordered by the ItemTier enum value, highest first.
            ItemInfoShows = Singleton<InventoryManager>.Instance.InventoryItemDatas.Where(x => x.categoryType != CategoryType.Default && x.categoryType != CategoryType.Balloon && (x.itemTier == ItemTier.MYTHICAL || x.itemTier == ItemTier.LEGENDARY)).OrderByDescending(x => x.itemTier).ToList();
        }

        /// <summary>
        /// MyInfo, or OtherInfo when isMine is false, must be assigned before this call. For
        /// another user the skin map is built from OtherInfo.equipment.
        /// </summary>
        public void SetData(bool isMine = true)
        {

            if (isMine)
            {
                ProfileInfo = MyInfo;
                Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, SkinCurrentUser);
            }
            else
            {
                ProfileInfo = OtherInfo;
                Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.GetSkinPlayer(OtherInfo.equipment), SkinCurrentUser);
            }
        }

        public Sprite GetImgTrophy(AchievementTypeEnum type, int milstone)
        {
            // The milestone is used directly as the sprite index. With 3 sprites, milestone 2
            // returns the third sprite, and milestone 5 falls back to index 0.
            Singleton<Config>.Instance.ImgTropies.TryGetValue(type, out List<Sprite> _sps);
            if (_sps != null)
            {
                if (milstone >= _sps.Count)
                {
                    return _sps[0];
                }

                return _sps[milstone];
            }
            else
            {
                // A type with no sprite list falls back to the first APP_OPEN sprite.
                Singleton<Config>.Instance.ImgTropies.TryGetValue(AchievementTypeEnum.APP_OPEN, out List<Sprite> _sp);
                return _sp[0];
            }
        }

        public void ChangeStatistic(string res)
        {
            // The reply's data field is a bool and is passed straight to the UI.
            DataAPI<bool> data = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            UIProfile.Instance.HandleChangeStatistic(data.data);
        }

        public void HandleAfterLike(bool isTrue)
        {
            UIProfile.Instance.HandleLike(isTrue);
        }


        /// <summary>
        /// Applies a claimed achievement reply to the matching entry in ProfileAchivements.
        /// Milestone is only ever raised, never lowered, while IsFinish and ListReceived are
        /// overwritten. The entry is then redrawn and synced into ListTrophy. Afterwards the
        /// loading overlay is hidden and user info is re-fetched.
        /// </summary>
        public void HandlePutAchievement(string res)
        {
            AchievementReceiveDTO data = JsonConvert.DeserializeObject<DataAPI<AchievementReceiveDTO>>(res).data;
            foreach (BEAchievementDto item in ProfileAchivements)
            {
                if (item.AchievementId.Equals(data.NewAchievement.AchievementId))
                {
                    if (item.Milestone < data.NewAchievement.Milestone)
                    {
                        item.Milestone = data.NewAchievement.Milestone;
                    }
                    item.IsFinish = data.NewAchievement.IsFinish;
                    item.ListReceived = data.NewAchievement.ListReceived;

                    UIProfile.Instance.ReloadAchievement(item);
                    UpdateTrophy(item);
                }
            }


            Singleton<LoadingManager>.Instance.Hide();
            API.GetAndUpdateUserInfo(false);
        }


        /// <summary>
        /// TrophyLastSelected must be set before the equip request is sent. On failure nothing
        /// changes and the selection is kept. On success the trophy is added or removed, its item's
        /// selected mark is toggled, and the selection is cleared.
        /// </summary>
        public void HandleEquipTrophy(bool isSucces, EquipAchivementType action)
        {
            BEAchievementDto achievementDto = TrophyLastSelected;

            if (isSucces)
            {
                TropyItem tropyItem = UIProfile.Instance.GetTropyItem(achievementDto.AchievementId);
                if (action == EquipAchivementType.EQUIPMENT)
                {
                    AddTrophy(achievementDto);
                    tropyItem.ShowSelected();
                    TrophyLastSelected = null;
                }
                else if (action == EquipAchivementType.UNEQUIPMENT)
                {
                    RemoveTrophy(achievementDto);
                    tropyItem.HideSelected();
                    TrophyLastSelected = null;
                }

                // Runs after any successful reply, whatever the action value.
                UIProfile.Instance.HideUIButtonTrophy();
            }
        }
    }
[Serializable]
    public class UserStatistic
    {
        public string description;
        public string email;
        public int indexAvatarFrame;
    }
    
    [Serializable]
    public class ReactionDTO
    {
        public string userId { get; set; }
        public string userIdReaction { get; set; }
        public int value { get; set; }
        public ReactionTypeEnum type { get; set; }
    }
    
    [Serializable]
    public class AchievementReceiveDTO
    {
        public BEAchievementDto NewAchievement;
        public long Gold;
        public int Exp;
        public int Level;
    }
