using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;

/// <summary>
/// The archer of a single-player typing round: name, owner key, equipped parts and the shot.
/// </summary>
public class TypingPlayer : MonoBehaviour
{
    [SerializeField] private Transform transSpawnArrow;
    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private TextMeshPro txtScore;
    [SerializeField] private GameObject goReady;
    [SerializeField] private GameObject goNotReady;
    [SerializeField] private GameObject key;
    [SerializeField] private List<PartChange> shopPartChange;
    [SerializeField] private PlayerSkin curSkin;

    public void Init(int index, Dictionary<BodyPositionEnum, string> characterEquipments, string playerName, bool isRoomOwner)
    {
        txtName.text = playerName;
        key.SetActive(isRoomOwner);
        ChangeSkin(characterEquipments);
    }

    /// <summary>Hides the room badges (score, ready, owner key) that a round alone has no use for.</summary>
    public void HideUIOffline()
    {
        txtScore.gameObject.SetActive(false);
        goReady.SetActive(false);
        goNotReady.SetActive(false);
        key.SetActive(false);
    }

    public void SetShootAnimation(Transform target, Action onShootDone = null)
    {
        curSkin.SetTypingAnimation(AnimationName.SHOOT, transSpawnArrow, target, onShootDone);
    }

    private void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        if (characterEquipments == null)
        {
            return;
        }

        foreach (var itemData in Singleton<ShopManager>.Instance.DicItemDatas)
        {
            if (characterEquipments.ContainsValue(itemData.Key))
            {
                var position = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemData.Value.itemType);
                // shopPartChange follows BodyPositionEnum, which starts at HEAD = 1.
                shopPartChange[(int)position - 1].LoadPart(itemData.Value.index, position, itemData.Value.itemId);
            }
        }
    }
}
