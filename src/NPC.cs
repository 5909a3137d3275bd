/*
 * A trigger zone around an NPC that reacts only to the local player. On entry, or while a navmesh
 * walk toward this NPC is still running, it switches the player back to normal movement, raises
 * OnMovedTargetByNavMesh with the room detail, opens the room popup and picks the game type. It
 * may then post a daily-quest trigger to the API. A static timestamp shared by every NPC instance
 * limits how often that post can be sent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using EduGame;
using UnityEngine;

public class NPC : MonoBehaviour
{
    [SerializeField] private RoomDetail detail;
    public string Id {set; get;}
    /// <summary>
    /// Because this is static, a post from any NPC blocks posts from all NPCs for the next 10
    /// seconds; it starts at 0, so the first post needs Time.time above 10.
    /// </summary>
    private static float lastTimeSendTrigger = 0f;

    private void OnTriggerEnter(Collider other)
    {
        var player = other.GetComponent<WorldPlayer>();
        if (!player || !player.IsMine){
            return;
        }

        // A player on a navmesh walk reacts only with the NPC it is walking to; a player moving
        // normally reacts with any NPC it enters.
        if (player.NavMesh.StateMove == StateMove.NavMesh && player.IdNpcTarget != Id) {
            return;
        }
        
        ShowInteracPopup();

        Singleton<EventManager>.Instance.Notify(EventName.OnMovedTargetByNavMesh, detail);
        player.ChangeState(StateMove.Normal);

        if (!UIGlobal.Instance) {
            return;
        }
        
        UIGlobal.Instance.HideMobileInput();
        UIGlobal.Instance.ResetMobileInput();
    }

    /// <summary>
    /// Waits one frame at a time until Id is set, then posts once and ends; it stops without
    /// posting if LobbyRoomManager.Instance goes away first.
    /// </summary>
    IEnumerator IEPostAfterInitNPC() {
        float timeout = 3f;
        string mapId = Singleton<Config>.Instance.MapId;
        
        while (LobbyRoomManager.Instance) {
            if (!string.IsNullOrEmpty(Id)){
                if (timeout < 0f) {
                    break;
                }
                
                timeout -= Time.deltaTime;
                
                API.PostTriggerNPC(mapId, Id);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Both typing dialog types map to TypingGame; any dialog type not listed resets the game type
    /// to None.
    /// </summary>
    private void SetGameType(RoomDetail roomDetail)
    {
        switch (roomDetail.dialogType)
        {
            case DialogType.MATH:
                Singleton<RoomData>.Instance.GameType = Brirovel.Room.GameType.MathBattleGame;
                break;
            case DialogType.TYPING_ONLINE:
                Singleton<RoomData>.Instance.GameType = Brirovel.Room.GameType.TypingGame;
                break;
            case DialogType.TYPING_OFFLINE:
                Singleton<RoomData>.Instance.GameType = Brirovel.Room.GameType.TypingGame;
                break;
            default:
                Singleton<RoomData>.Instance.GameType = Brirovel.Room.GameType.None;
                break;
        }
    } 

    private void OnTriggerExit(Collider other)
    {
        WorldPlayer player = other.GetComponent<WorldPlayer>();
        if (player != null && player.IsMine && UIGlobal.Instance)
        {
            UIGlobal.Instance.ShowMobileInput();
        }
        // This runs for any collider that leaves, not only for the local player.
        Singleton<RoomData>.Instance.IsOpenListRoom = false;
    }
    
    private void OnTriggerStay(Collider other)
    {
        var player = other.GetComponent<WorldPlayer>();
        // Continues only while the local player is still on a navmesh walk to this NPC; after
        // ChangeState(Normal) this check fails, so the popup opens once per arrival, not on every
        // physics step.
        if (!player || !player.IsMine || player.IdNpcTarget != Id || player.NavMesh.StateMove != StateMove.NavMesh) {
            return;
        }
                        
        player.ChangeState(StateMove.Normal);
        Singleton<EventManager>.Instance.Notify(EventName.OnMovedTargetByNavMesh, detail);

        ShowInteracPopup();
    }

    private void ShowInteracPopup()
    {
        Singleton<PopupRoot>.Instance.ShowRoomUI(detail);
        SetGameType(detail);

        // A null or empty quest list logs an error and skips the API post, but the popup has
        // already opened.
        if (Singleton<DailyQuestManager>.Instance.NpcTrigger is null) {
            Debug.LogError("List NPC trigger not contain any npc");
            return;
        }

        if (Singleton<DailyQuestManager>.Instance.NpcTrigger.Count == 0) {
            Debug.LogError("List NPC trigger not contain any npc");
            return;
        }
        
        // For example, after a post at 5 s a trigger at 14 s gives 9, which is not above 10, so it
        // returns; a trigger at 15.1 s can post.
        if (!(Time.time - lastTimeSendTrigger > 10f)) {
            return;
        }
        
        // Only a quest entry that matches both this NPC's Id and the current map id allows the
        // post.
        var arrContainIdNpc = Singleton<DailyQuestManager>.Instance.NpcTrigger.Any(x => x.NPCId.Equals(Id) && x.MapId.Equals(Singleton<Config>.Instance.MapId));
        if (!arrContainIdNpc) {
            return;
        }

        // The timestamp is set before the coroutine starts, so further triggers within 10 seconds
        // cannot start a second post.
        lastTimeSendTrigger = Time.time;

        StartCoroutine(IEPostAfterInitNPC());
    }
}
