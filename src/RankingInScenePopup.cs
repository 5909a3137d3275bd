/*
 * Runs the ranking popup. While enabled it removes the UIGlobal scene, listens for ranking loads,
 * and fills a generic scroll view with ranked users plus a separate pinned item for the local
 * player. Each load joins rank entries to user profiles by userId, drops entries without a
 * profile, sorts them by rank, and builds the player's row from local config plus the current-user
 * record. OnEnable must run before any load so the scroll view has its fill callback; OnDisable
 * reloads UIGlobal additively and unsubscribes.
 */
using BaseCallAPI;
using EduGame;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RankingInScenePopup : SimpleSingleton<RankingInScenePopup>
{
    [SerializeField] private RankingItemScene itemPlayer;
    [SerializeField] private GameObject noDataObj;
    [SerializeField] private CustomEnhancedScrollView1<RankingItemScene, RankingItemData> enhancedScrollView1;

    private void OnEnable()
    {
        SceneBase.Instance.RemoveScene("UIGlobal");

        // Paired with the removal in OnDisable, so only an enabled popup reacts to loads.
        Singleton<RankingDataManager>.Instance.OnLoadedRankingWithEndpoint += UpdateRankingScrollView;
        
        // The player row stays hidden until a load succeeds.
        HidePlayerItem(true);
        // This runs on every enable, reassigning the same callback and re-reading the cell size.
        enhancedScrollView1.Initialized((item, data) =>
        {
                        FillDataIntoItem(item, data, true);
        });
    }

    public void ShowDataNoData()
    {
        HidePlayerItem(true);
        // Passing an empty list clears any rows shown earlier.
        enhancedScrollView1.UpdateScrollView(new List<RankingItemData>());
        SetDisplayNodata(true);
    }

    private void OnDisable()
    {
        SceneBase.Instance.LoadScene("UIGlobal", LoadSceneMode.Additive, true, true);
        Singleton<RankingDataManager>.Instance.OnLoadedRankingWithEndpoint -= UpdateRankingScrollView;
    }

    void UpdateRankingScrollView()
    {
        BEDataRevieveRanking bEDataRevieveRanking = Singleton<RankingDataManager>.Instance.bEDataRevieveRanking;
        // On a null payload the empty state is shown, but earlier rows and the player item are
        // left as they were.
        if (bEDataRevieveRanking == null)
        {
            SetDisplayNodata(true);
            Debug.LogError("Can't get ranking datas");
            return;
        }

        List<RankingItemData> usersReceive = GetUsersReceive(bEDataRevieveRanking);
        RankingItemData playerReceive = GetPlayerReceive(bEDataRevieveRanking);

        if (usersReceive.Count == 0)
            SetDisplayNodata(true);
        else
            SetDisplayNodata(false);

        enhancedScrollView1.UpdateScrollView(usersReceive);
        // The player row is filled with isInScroll false, unlike the scroll cells.
        FillDataIntoItem(itemPlayer, playerReceive, false);

        HidePlayerItem(false);
    }

    private void SetDisplayNodata(bool isActive)
    {
        noDataObj.SetActive(isActive);
    }

    List<RankingItemData> GetUsersReceive(BEDataRevieveRanking dataReceive)
    {
        List<BEUserInCommon> rankingCommons = dataReceive.rankingCommons;
        List<BEUserInInfo> userInfos = dataReceive.userInfos;

        List<RankingItemData> rankingItemDatas = new List<RankingItemData>();


        for (int i = 0; i < rankingCommons.Count; i++)
        {
            BEUserInCommon rankingCommon = rankingCommons[i];
            // This is a linear search per entry, so n entries against m profiles costs up to n×m
            // comparisons; if userIds repeat, the first matching profile wins.
            BEUserInInfo userInfo = userInfos.Where((x) => x.userId.Equals(rankingCommon.userId)).FirstOrDefault();

            if (userInfo != null)
            {
                RankingItemData rankingItemData = new RankingItemData()
                {
                    userId = rankingCommon.userId,
                    indexRank = rankingCommon.index,
                    playerName = userInfo.displayName,
                    differentIndexType = rankingCommon.differentIndexType,
                    point = rankingCommon.point,
                    growthPoint = rankingCommon.growthPoint,
                    level = userInfo.level,
                    Fittings = userInfo.fittings,
                    rankChangedPoint = rankingCommon.rankChangedPoint
                };
                rankingItemDatas.Add(rankingItemData);
            }
        }

        // OrderBy is a stable sort, so entries with an equal index keep their payload order.
        rankingItemDatas = rankingItemDatas.OrderBy((x) => x.indexRank).ToList();

        return rankingItemDatas;
    }

    private RankingItemData GetPlayerReceive(BEDataRevieveRanking dataRevieved)
    {

        RankingData user = dataRevieved.currentUserInFo;

        RankingItemData rankingItemData = new RankingItemData()
        {
            playerName = Singleton<Config>.Instance.UserData.data.displayName,
            level = Singleton<Config>.Instance.UserInfo.level,
            userId=Singleton<Config>.Instance.UserData.data.id,
            rankChangedPoint = user != null ? user.rankChangedPoint : 0
        };

        // Without a current-user record, -1 is written into rank, change type, point and growth
        // point, while rankChangedPoint falls back to 0.
        if (user == null)
        {
            rankingItemData.indexRank = -1;
            rankingItemData.differentIndexType =- 1;
            rankingItemData.point = -1;
            rankingItemData.growthPoint = -1;
        }
        else
        {
            rankingItemData.indexRank = user.index;
            rankingItemData.differentIndexType = user.differentIndexType;
            rankingItemData.point = user.point;
            rankingItemData.growthPoint = user.growthPoint;
        }

        return rankingItemData;
    }

    private void HidePlayerItem(bool hide)
    {
        itemPlayer.gameObject.SetActive(!hide);
    }

    private void FillDataIntoItem(RankingItemScene item, RankingItemData data, bool isInScroll)
    {
        // IsMine is set on the data object itself before Init uses it.
        data.IsMine = CheckIsMine(data.userId);
        item.Init(data, isInScroll);
    }

    private bool CheckIsMine(string userId)
    {
       // Compares the logged-in user's id with the entry's id using string Equals.
       return Singleton<Config>.Instance.UserData.data.id.Equals(userId);
    }
}
