/*
 * Places the map's NPC objects once the shared NPC list has arrived, then triggers an API call.
 * Start polls each frame until NPCData holds a list. It then sorts the list by name and assigns
 * entries to fixed slots by their place in that order: typing online, typing offline, ranking,
 * library, sailing, math battle. Each placement sets the object's local position, Y rotation and
 * id, and copies the resulting world position and id into that slot's NpcInmapInfo asset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NPCSpawn : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static NPCSpawn Instance;

    [Header("Typing Game")]
    [SerializeField]
    private NPC objTypingOnline;
    [SerializeField]
    private NpcInmapInfo soTypingOnline;
    [SerializeField]
    private NPC objTypingOffline;
    [SerializeField]
    private NpcInmapInfo soTypingOffline;


    [Header("Sailing Game")]
    [SerializeField]
    private NPC objSailingGame;
    [SerializeField]
    private NpcInmapInfo soSailingGame;

    [Header("Math Battle Game")]
    [SerializeField]
    private NPC objMathBattle;
    [SerializeField]
    private NpcInmapInfo soMathBattle;

    [Header("Ranking Typing")]
    [SerializeField]
    private NPC objRankTyping;
    [SerializeField]
    private NpcInmapInfo soRankTyping;

    [Header("Library")]
    [SerializeField]
    private NPC objLibrary;
    [SerializeField]
    private NpcInmapInfo soLibrary;

    private void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        while (Singleton<NPCData>.Instance.ListNPCInfo == null)
        {
            yield return null;
        }
        LoadNPC();
        API.GetNPCsTrigger();
    }

    public void LoadNPC()
    {
        List<NPCInfo> listNPC = Singleton<NPCData>.Instance.ListNPCInfo.listNPCs;
        // Slot order depends on name order, so the entry with the lowest name goes to typing
        // online. Entries past the sixth are ignored, and a shorter list leaves the later slots
        // untouched.
        listNPC = listNPC.OrderBy(x => x.name).ToList();
        for (int i = 0; i < listNPC.Count; i++)
        {
            NPCInfo npc = listNPC[i];
            switch (i)
            {
                case 0:
                    SetPosNPC(objTypingOnline, npc, soTypingOnline);
                    break;
                case 1:
                    SetPosNPC(objTypingOffline, npc, soTypingOffline);
                    break;
                case 2:
                    SetPosNPC(objRankTyping, npc, soRankTyping);
                    break;
                case 3:
                    SetPosNPC(objLibrary, npc, soLibrary);
                    break;
                case 4:
                    if (objSailingGame)
                        SetPosNPC(objSailingGame, npc, soSailingGame);
                    break;
                case 5:
                    SetPosNPC(objMathBattle, npc, soMathBattle);
                    break;
            }
        }
    }

    void SetPosNPC(NPC npc, NPCInfo npcInfo, NpcInmapInfo info)
    {
        if (npc != null)
        {
            npc.transform.localPosition = new Vector3((float)npcInfo.positionX, (float)npcInfo.positionY, (float)npcInfo.positionZ);
            npc.transform.localEulerAngles = new Vector3(0, (float)npcInfo.rotateR,0);
            npc.Id = npcInfo.id;
            // Read after the local position is set, so it holds the new world position.
            info.posInMap = npc.transform.position;
            info.IdNpc = npcInfo.id;
        }
    }

}
