// The TypingGame scene's content: the balloon and archer prefabs with their art, the archer's shot (its clip's event),
// the result panels' stars and rank icons, and the parts of the screen that the game shows when their mode starts.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    static void TypingContent(UnityEngine.SceneManagement.Scene scene)
    {
        var game = Live<TypingGame>();
        // The prefabs are the placeholders that the scene gave (active, as a prefab asset is, so that their copies are).
        var balloon = (Component)Field(game, "typingBalloonPrefab");
        Assets<Sprite>(balloon, "sprAvatars", 4);
        var player = (Component)Field(game, "typingPlayerPrefab");
        foreach (var part in Place<PartChange>(player, "shopPartChange", 4)) ModelArt(part);
        // The shooting clip lets the arrow go (PlayerSkin.Shoot) a moment after it starts.
        Animator.ClipEvents[AnimationName.SHOOT.ToString()] = (0.3f, "Shoot");

        // The practice result panel's stars are a field of its base class, MathBattleResultOffline.
        var result = (Component)Field(game, "resultPanelOffline");
        var stars = (List<Image>)typeof(MathBattleResultOffline).GetField("listImgStar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result);
        for (int i = 0; i < 4; i++) stars.Add((Image)Engine.Place(typeof(Image), result));
        // Its heading (the words still missing) sits in a frame of its own, which the panel hides on a pass.
        var title = (Component)typeof(MathBattleResultOffline).GetField("txtTittle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result);
        title.transform.SetParent(Engine.Place(typeof(Image), result).transform, false);
        var certificate = (Component)Field(game, "resultCertificate");
        var ranks = (List<GameObject>)Field(certificate, "iconRanks");
        for (int i = 0; i < 7; i++) ranks.Add(Engine.Place(typeof(Image), certificate).gameObject);

        Hide(game, "btnStartCertificate", "userInfo", "gameTitle", "timer", "btnBack", "ipfContent", "btnShoot",
            "waitingPanel", "confirmPopup", "objIntro", "objKeyboard", "objReward", "btnReplay", "resultPanelOffline", "resultCertificate");
    }
}
