// The scene table's content for the settings area: the popups of the rewards that the servers push (Resources
// prefabs), as their prefab files would hold them.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    // The login gift's popup (the reward popup) and the level-up popup: the reward slot prefab, and the level-up
    // popup's four part changers (head, upper body, lower body, foot) with the clothes' art.
    static void RewardPopupsContent()
    {
        RewardPopupContent();
        var levelUp = Resources.Load<UIPopupLevelUP>("UIPopupLevelUp");
        if (Field(levelUp, "itemReward") is Component blank) Object.Destroy(blank.gameObject);
        Set(levelUp, "itemReward", Resources.Load<ItemReward>("ItemReward"));
        var parts = (List<PartChange>)Field(levelUp, "partChanges");
        for (int i = 0; i < 4; i++)
        {
            parts.Add(levelUp.transform.GetChild(levelUp.transform.childCount).gameObject.GetComponent<PartChange>());
            ModelArt(parts[i]);
        }
    }
}
