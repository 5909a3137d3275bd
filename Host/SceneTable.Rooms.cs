// The scene table's content for the online rooms (RoomUI's room list, MathBattleGame): list items, prefabs and the
// screens that start hidden, as the scene files held them.
using UnityEngine;

public static partial class SceneTable
{
    // The list and the room forms start hidden (the list's Start marks it as opened once, which makes the next opening
    // of the dialog go straight to it). The room list's item is a prefab with six player slots.
    static void RoomUIContent(UnityEngine.SceneManagement.Scene scene)
    {
        var ui = Live<RoomUI>();
        foreach (var hidden in new[] { "list", "create", "find", "joinWithPass", "notify" })
            ((Component)Field(ui, hidden)).gameObject.SetActive(false);
        Place<RoomPlayerUIManager>(ScenePrefab(Live<RoomList>(), "itemPrefab"), "playerUIManagers", 6);
        // The ticket room form's reward and required items hold a blank sprite for each ticket index (from 101).
        foreach (RoomCreateTicket form in Object.FindObjectsOfType(typeof(RoomCreateTicket), true))
        {
            Assets<Sprite>(((GameObject)Field(form, "rewardItemPrefab")).GetComponent<RewardItemUI>(), "ticketImages", 8);
            Assets<Sprite>(((GameObject)Field(form, "requireItemPrefab")).GetComponent<RequireItem>(), "ticketImages", 8);
        }
    }

    // The match scene's prefabs: a player, with its four part changers (head, upper body, lower body, foot; the viewer's
    // preview has them too), the balloons (the single one and the multi one), and the ranking's row with its four rank
    // icons; the result has four rank icons too. The result (and its words a minute, which a typing battle shows), the
    // waiting panel and the viewer's panels start hidden.
    static void MathBattleGameContent(UnityEngine.SceneManagement.Scene scene)
    {
        var game = Live<MathBattleGame>();
        var result = (Component)Field(game, "resultPanel");
        Place<UnityEngine.UI.Image>(result, "imgRanks", 4);
        Place<UnityEngine.UI.Image>(ScenePrefab((Component)Field(game, "ranking"), "itemPrefab"), "iconsRank", 4);
        var status = (Component)Field(game, "mathBattleStatus");
        foreach (var hidden in new[] { result.gameObject, ((Component)Field(result, "txtWpm")).gameObject, (GameObject)Field(game, "waitingPanel"), (GameObject)Field(status, "goViewer"),
            (GameObject)Field(status, "goViewerEndGame") })
            hidden.SetActive(false);
        foreach (var prefab in new[] { "mathBattleBalloonPrefab", "arrowPrefab" })
            ScenePrefab(game, prefab);
        // The multi balloon: a holder for each number of players (0-6), with a small balloon a player and blank faces.
        var holders = Place<BalloonHolder>(ScenePrefab(game, "mathBattleMultiBalloonPrefab"), "listBalloonHolder", 7);
        for (int i = 0; i < holders.Count; i++)
        {
            Place<SubBalloon>(holders[i], "subBalloons", i);
            Assets<Sprite>(holders[i], "sprAvatars", 6);
        }
        foreach (var part in Place<PartChange>(ScenePrefab(game, "mathBattlePlayerPrefab"), "shopPartChange", 4)) ModelArt(part);
        foreach (var part in Place<PartChange>((Component)Field(game, "viewer"), "shopPartChange", 4)) ModelArt(part);
        // The archer's shooting clip lets the arrow go (PlayerSkin.Shoot), as in TypingGame; the shot's end scores.
        Animator.ClipEvents[AnimationName.SHOOT.ToString()] = (0.3f, "Shoot");
    }

    // The placeholder that a prefab field holds, moved out of the live scene as a prefab is: under an inactive holder,
    // itself active, so that its copies are active where they are put.
    static Component ScenePrefab(Component owner, string field)
    {
        var prefab = Field(owner, field);
        var holder = new GameObject("prefabs");
        holder.transform.SetParent(owner.transform, false);
        holder.SetActive(false);
        ((prefab as Component)?.gameObject ?? (GameObject)prefab).transform.SetParent(holder.transform, false);
        return prefab as Component;
    }
}
