/*
 * A button handler that sends the local player walking to the position of one inspector-assigned
 * NPC.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMoveToNpcRanking : MonoBehaviour
{
    [SerializeField] private NpcInmapInfo npcRanking;
    [SerializeField] private Button btn;

    private void Start()
    {
        btn.onClick.AddListener( () => {
            // The target id is set before the move because NPC trigger handlers compare a
            // navmesh-moving player's IdNpcTarget with their own Id.
            Singleton<Config>.Instance.MyPlayer.IdNpcTarget = npcRanking.IdNpc;
            Singleton<Config>.Instance.MyPlayer.MoveToPos(npcRanking.posInMap);
        });
    }
}
