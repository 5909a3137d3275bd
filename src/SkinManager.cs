using System.Collections.Generic;
using Brirovel.Common.Enum;
using EduGame.APIDataType;
using SslSocket.Enum;

/// <summary>
/// The player's outfit: the equipment list the server sent and the item id worn on each body slot.
/// </summary>
public class SkinManager : Singleton<SkinManager>
{
    public List<FittingUser> EquipmentUsers { get; set; } = new List<FittingUser>();

    public Dictionary<BodyPositionEnum, string> SkinUsers { get; set; } = new Dictionary<BodyPositionEnum, string>();

    /// <summary>
    /// Wearable item types follow TICKET in ItemType and start at HEAD, so HEAD (2) maps to body
    /// slot HEAD (1).
    /// </summary>
    public BodyPositionEnum ConvertItemTypeToBodyPos(ItemType itemType)
    {
        return (BodyPositionEnum)((int)itemType - 1);
    }

    public Dictionary<BodyPositionEnum, string> GetSkinPlayer(List<FittingUser> equipment)
    {
        var skin = new Dictionary<BodyPositionEnum, string>();
        if (equipment == null)
        {
            return skin;
        }
        foreach (var fitting in equipment)
        {
            if (fitting?.item == null)
            {
                continue;
            }
            skin[ConvertItemTypeToBodyPos(fitting.item.itemType)] = fitting.itemId;
        }
        return skin;
    }

    public void InitSkinUser()
    {
        SkinUsers = GetSkinPlayer(EquipmentUsers);
    }

    public void SetPartSkin(BodyPositionEnum bodyPos, string itemId)
    {
        SkinUsers[bodyPos] = itemId;
    }

    /// <summary>
    /// Makes target a copy of source; target keeps its identity, so holders of it see the change.
    /// </summary>
    public void SetDicSkin(Dictionary<BodyPositionEnum, string> source, Dictionary<BodyPositionEnum, string> target)
    {
        if (ReferenceEquals(source, target))
        {
            return;
        }
        target.Clear();
        foreach (var part in source)
        {
            target[part.Key] = part.Value;
        }
    }

    public void SendUpdateSkin(Dictionary<BodyPositionEnum, string> skin)
    {
        API.SendUpdateSkinRequest(new SkinEquipment
        {
            equimentItems = skin,
            displayName = Singleton<Config>.Instance.UserInfo.displayName,
            mapId = Singleton<Config>.Instance.MapId
        }, null);
    }
}
