/*
 * Asset that groups a list of AreaInMapInfo entries into one asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "AreaInfoMain", menuName = "Item/AreaMain", order = 2)]
public class AreaInmapInfoMain : ScriptableObject
{
    public List<AreaInMapInfo> LstAreaMapInfo;
}
