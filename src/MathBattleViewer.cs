/*
 * Shows one player in the viewer list: the name, a distinct background for the local player, and
 * the equipped head, upper body, lower body and foot items. ChangeSkin matches the equipped item
 * ids against the shop's item data and passes each match to the PartChange slot for its body
 * position.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;

public class MathBattleViewer : MonoBehaviour
{
    [SerializeField] private GameObject bgDefault;
    [SerializeField] private GameObject bgMine;
    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private GameObject key;
    [SerializeField] private List<PartChange> shopPartChange;

    public void Init(Dictionary<BodyPositionEnum, string> characterEquipments, string playerName, bool isMine)
    {
        txtName.text = playerName;
        ChangeSkin(characterEquipments);
        bgDefault.gameObject.SetActive(!isMine);
        bgMine.gameObject.SetActive(isMine);
        key.gameObject.SetActive(true);
    }

    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        // A missing slot leaves its variable null, and no shop key equals null, so that body part
        // is left unchanged.
        characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out var HEAD);
        characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out var UPPER_BODY);
        characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out var LOWER_BODY);
        characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out var FOOT);
        foreach (var item in Singleton<ShopManager>.Instance.DicItemDatas)
        {
            if (item.Key.Equals(HEAD) || item.Key.Equals(UPPER_BODY) || item.Key.Equals(LOWER_BODY) ||
                item.Key.Equals(FOOT))
            {
                var position = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(item.Value.itemType);
                ChangePart(position, item.Value);
            }
        }
    }
    
    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo)
    {
        // The slot index assumes body positions start at 1; for example, a position with value 1
        // maps to shopPartChange[0].
        var ind = (int) position - 1;

        var iteminfo = itemInfo;

        shopPartChange[ind].LoadPart(iteminfo.index, position, iteminfo.itemId);
    }
}
