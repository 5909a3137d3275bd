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
        // The profile's add-friend popup has no stranger card to update: that card is the UIGlobal scene's.
        var addFriend = (Component)Field(profile, "addFriendPopup");
        var card = ((Component)Field(addFriend, "profileStranger")).gameObject;
        card.SetActive(false);
        Object.Destroy(card);
        Set(addFriend, "profileStranger", null);
        var info = Live<ProfileInfo>();
        // The avatar writes the name and the level (as SetLevel would) in the profile's texts.
        AvatarTexts(Field(info, "avatar"), Field(info, "txtDisplayName"), Field(info, "txtLevel"), "Lv {0}");
        Place<TrophySelectItem>(info, "tropySelectItems", 5);
        // An owned item's cell (an asset, set up once) shows the item's art on a background for each item tier.
        var owned = PrefabAsset<ProfileInventoryItem>(info, "profileInventoryItem");
        var tierBackgrounds = (List<GameObject>)Field(owned, "backgrounds");
        if (tierBackgrounds.Count == 0)
        {
            for (int i = 0; i < Tiers; i++) tierBackgrounds.Add(owned.transform.GetChild(owned.transform.childCount).gameObject);
            ItemArt((Common.ListImage)Field(owned, "listImg"));
        }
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

    // The player prefab's third-person camera is a camera tagged MainCamera: Camera.main, through which a click picks a
    // player in the world.
    static void PlayerCamera(WorldPlayer player)
    {
        var camera = player.VThirdPersonCamera.gameObject;
        camera.GetComponent<Camera>();
        camera.tag = "MainCamera";
    }

    // The UIGlobal scene's stranger card (after its three player buttons are placed): each button is that player's
    // entry, hidden until a click fills it, with the player's avatar in it and a level mark; one friend button for each
    // relationship (0 none, 1 sent, 2 received, 3 friends). Its info popup starts hidden.
    static void StrangerContent()
    {
        var card = Live<ProfileStranger>();
        var entries = (List<GameObject>)Field(card, "gameObjects");
        foreach (var button in (List<Button>)Field(card, "lstBtnStranger"))
        {
            entries.Add(button.gameObject);
            ((List<AvatarDisplay>)Field(card, "lstAvatar")).Add((AvatarDisplay)Engine.Place(typeof(AvatarDisplay), button));
            ((List<GameObject>)Field(card, "lstLevelOb")).Add(Engine.Place(typeof(Image), button).gameObject);
            button.gameObject.SetActive(false);
        }
        Place<Button>(card, "lstBtnSttFr", 4);
        ((GameObject)Field(card, "strangerInfoPopup")).SetActive(false);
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
