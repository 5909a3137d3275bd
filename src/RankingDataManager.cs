/*
 * Defines the leaderboard data shapes deserialized from JSON and a singleton that stores the
 * latest responses. Each Handle method takes a raw JSON string, replaces the stored category tree
 * or ranking payload, hides the shared loading indicator, then raises its event so listeners can
 * read the stored field. A ranking payload splits entries into rank figures (rankingCommons) and
 * user profiles (userInfos), which RankingInScenePopup joins by userId, plus the current user's
 * combined record.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using TMPro;
using JetBrains.Annotations;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using BaseCallAPI;
using static RankingCateConfig;

#region LeaderBoardCategory
[Serializable]
public class BELeaderBoardCategoryRanking
{
    public string Name;
    public string Text;
    public string Icon;
    public string Method;
    public string EndPoint;
    /// <summary>
    /// The structure is recursive: each category can hold child categories of the same shape.
    /// </summary>
    public List<BELeaderBoardCategoryRanking> Childrens;
}
#endregion
#region DataRevieveRanking
[Serializable]
public class BEDataRevieveRanking
{
    public List<BEUserInCommon> rankingCommons;
    public List<BEUserInInfo> userInfos;
    public RankingData currentUserInFo;
}

public class RankingData
{
    public BEIdAvatar fittings;
    public string userId;
    public string userName;
    public int index;
    public long point;
    public long growthPoint;
    public int differentIndexType;
    public int level;
    public string email;
    public string displayName;
    public int totalExp;
    public int indexAvatarFrame;
    public int rankChangedPoint;
}

[Serializable]
public class BEUserInCommon
{
    public int index;
    public string userId;
    public long point;
    public long growthPoint;
    public int differentIndexType;
    public int rankChangedPoint;
}

[Serializable]
public class BEUserInInfo
{
    public string userId;
    public string userName;
    public string displayName;
    public int level;
    public string email;
    public int totalExp;
    public int indexAvatarFrame;
    public Dictionary<BodyPositionEnum, string> fittings;
}

public class BEIdAvatar
{
    public string HEAD;
    public string UPPER_BODY;
    public string LOWER_BODY;
    public string FOOT;
}
#endregion


public class RankingDataManager : Singleton<RankingDataManager>
{
    public List<BELeaderBoardCategoryRanking> categoryRanking;

    public System.Action OnLoadedLeaderBoardCategory { get; set; }
    public System.Action OnLoadedRankingWithEndpoint { get; set; }

    public System.Action<ButtonRanking> OnClickButtonRanking { get; set; }

    public BEDataRevieveRanking bEDataRevieveRanking;

    public static BECategoryName CategoryName;

    public void HandleGetRankingWithEndpoint(string apiString)
    {
        // The stored payload is replaced even when deserialization yields null, so listeners must
        // check it.
        bEDataRevieveRanking =JsonConvert.DeserializeObject<BEDataRevieveRanking>(apiString);

        Singleton<LoadingManager>.Instance.Hide();


        // The event fires after the field is set, so handlers read the new payload.
        OnLoadedRankingWithEndpoint?.Invoke();
    }

    public void HandleGetLeaderBoardCategory(string apiString)
    {
        List<BELeaderBoardCategoryRanking> datas = JsonConvert.DeserializeObject<List<BELeaderBoardCategoryRanking>>(apiString);
        // The previous category list is dropped rather than merged.
        categoryRanking = datas;

        Singleton<LoadingManager>.Instance.Hide();

        OnLoadedLeaderBoardCategory?.Invoke();
    }
}
