using UnityEngine;

/// <summary>
/// Asset describing one NPC entry: id, display name and world target.
/// </summary>
[CreateAssetMenu(fileName = "NpcInMapItem",menuName = "Item/Npc",order = 1)]
public class NpcInmapInfo : ScriptableObject
{
    public string nameId;
    public string IdNpc;
    public string nameNpc;
    public Vector3 posInMap;
    public Sprite imgAvatar;
}
