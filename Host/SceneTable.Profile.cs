// The scene table's content of the Profile scene: its lists, prefabs, initial states and blank art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    // The profile's stats (lucky, strength, intelligence), the preview of the four worn parts with a background for
    // each item tier, the character's four part changers, the five badge slots, the activity icons (one for each
    // ActionReportTypeEnum) and the item lists' prefabs. The popups and the save button start hidden.
    static void ProfileContent(UnityEngine.SceneManagement.Scene scene)
    {
        var profile = Live<UIProfile>();
        Place<TMPro.TextMeshProUGUI>(profile, "listTxtStats", 3);
        foreach (var preview in Place<ProfilePreviewItem>(profile, "previewItems", 4))
            for (int i = 0; i < 6; i++) ((List<GameObject>)Field(preview, "bgEffects")).Add(Engine.Place(typeof(Image), preview).gameObject);
        Place<PartChange>(profile, "partChanges", 4);
        var info = Live<ProfileInfo>();
        Place<TrophySelectItem>(info, "tropySelectItems", 5);
        PrefabAsset<ProfileInventoryItem>(info, "profileInventoryItem");
        ((Component)Field(info, "btnSaveDes")).gameObject.SetActive(false);
        var trophies = Live<UITrophySelect>();
        PrefabAsset<TropyItem>(trophies, "tropyItem");
        trophies.gameObject.SetActive(false);
        PrefabAsset<ProfileAchievementItem>(Live<ProfileAchievement>(), "profileAchievementItem");
        var achievementInfo = Live<ProfileAchievementInfo>();
        // A level's claim button sits in its reward part, which a claimed level hides.
        var level = PrefabAsset<ProfileAchievementItemInfo>(achievementInfo, "achievementItemInfo");
        ((Component)Field(level, "btnClaim")).transform.SetParent(((GameObject)Field(level, "objReward")).transform, false);
        achievementInfo.gameObject.SetActive(false);
        var history = Live<ProfileActionHistory>();
        PrefabAsset<ActionPost>(history, "actionPost");
        Assets<Sprite>(history, "listPostIcon", 15);
        foreach (Common.ListImage art in Object.FindObjectsOfType(typeof(Common.ListImage), true))
            if (art.gameObject.scene.name == scene.name) ItemArt(art);
        foreach (PartChange part in Object.FindObjectsOfType(typeof(PartChange), true))
            if (part.gameObject.scene.name == scene.name) ModelArt(part);
    }

    // A prefab asset in place of the blank child that the field was given: instantiated, it becomes part of the scene.
    static T PrefabAsset<T>(Component owner, string field) where T : Component
    {
        Object.Destroy(((Component)Field(owner, field)).gameObject);
        var prefab = Resources.Load<T>(typeof(T).Name);
        Set(owner, field, prefab);
        return prefab;
    }
}
