/*
 * Asset holding one map area's display name, avatar sprite and the position the player is moved
 * to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AreaInMapItem", menuName = "Item/Area", order = 3)]
public class AreaInMapInfo : ScriptableObject
{
    public string nameArea;
    public Vector3 posInMap;
    public Sprite imgAvatar;
}
