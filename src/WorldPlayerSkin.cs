using System.Collections.Generic;
using Brirovel.Common.Enum;
using UnityEngine;

/// <summary>
/// The model of a player in the world; it wears one item per body slot.
/// </summary>
public class WorldPlayerSkin : MonoBehaviour
{
    public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; private set; } = new Dictionary<BodyPositionEnum, string>();

    public void SetSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        CharacterEquipments = characterEquipments != null
            ? new Dictionary<BodyPositionEnum, string>(characterEquipments)
            : new Dictionary<BodyPositionEnum, string>();
    }
}
