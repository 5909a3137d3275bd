// The scene table's content for the settings area: the reward popups that the servers push (Resources prefabs), as
// their prefab files would hold them.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    // The login gift's popup and the level-up popup: a reward's backgrounds (one for each item tier) and item art; the
    // level-up popup's four part changers (head, upper body, lower body, foot) with the clothes' art.
    static void RewardPopupsContent()
    {
        RewardItemContent((Component)Field(Resources.Load<UIPopupReward>("UIPopupReward"), "itemReward"));
        var levelUp = Resources.Load<UIPopupLevelUP>("UIPopupLevelUp");
        RewardItemContent((Component)Field(levelUp, "itemReward"));
        var parts = (List<PartChange>)Field(levelUp, "partChanges");
        for (int i = 0; i < 4; i++)
        {
            parts.Add(NewChild(levelUp).GetComponent<PartChange>());
            ModelArt(parts[i]);
        }
    }

    // A new blank child of a prefab (a placeholder asset), as GetChild past its children makes.
    static GameObject NewChild(Component prefab) => prefab.transform.GetChild(prefab.transform.childCount).gameObject;

    static void RewardItemContent(Component item)
    {
        var backgrounds = (List<GameObject>)Field(item, "backgrounds");
        if (backgrounds.Count > 0) return;
        for (int tier = 0; tier < 6; tier++) backgrounds.Add(NewChild(item));
        ItemArt((Common.ListImage)Field(item, "listImage"));
    }
}
