/*
 * Holds the NPC list in a singleton, plus serializable types for each NPC's id, name, map,
 * position and Y rotation.
 */
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

public class NPCData : Singleton<NPCData>
{
    public ListNPCInfo ListNPCInfo { get; set; }
}

[System.Serializable]
public class ListNPCInfo
{
	public List<NPCInfo> listNPCs;
}

[System.Serializable]
public class NPCInfo
{
	public string id;
	public string name;
	public string mapId;
	public double positionX;
	public double positionY;
	public double positionZ;
	public double rotateR;
}
