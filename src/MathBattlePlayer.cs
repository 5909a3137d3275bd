/*
 * Controls one player's avatar in the battle scene: name and score text, a background that marks
 * the local player, ready and not-ready markers, the owner key and skin parts. Init stores the
 * player's identity and applies the skin. ChangeSkin matches equipped item ids against the
 * ShopManager catalog and sends each match to a PartChange slot. The score is kept in _score and
 * mirrored to the text, and shooting is handed to PlayerSkin.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattlePlayer : MonoBehaviour
{
    [SerializeField] private Transform transSpawnArrow; //spawn arrow

    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private TextMeshPro txtScore;

    [SerializeField] private GameObject bgDefault;
    [SerializeField] private GameObject bgMine;

    [SerializeField] private GameObject goNotReady;
    [SerializeField] private GameObject goReady;

    [SerializeField] private GameObject key;

    /// <summary>
    /// Indexed by the BodyPositionEnum value minus one, so the inspector order must follow the enum
    /// order.
    /// </summary>
    [SerializeField] private List<PartChange> shopPartChange;

    [SerializeField] private List<GameObject> parts;

    [SerializeField] private PlayerSkin curSkin;

    /// <summary>
    /// Changed only through SetScore, AddScore and SetTotalTime.
    /// </summary>
    private int _score = 0;
    private int _totalTime = 0;

    public int Score => _score;
    public int Totaltime => _totalTime;
    public bool IsReady { get; set; }
    public string PlayerName { get; private set; }
    public int Index { get; set; }

    public string UserId { get; set; }

    /// <summary>
    /// Init player
    /// </summary>
    public void Init(int index, Dictionary<BodyPositionEnum, string> characterEquipments, string playerName,
        bool isRoomOwner, string userId)
    {
        Index = index;
        PlayerName = playerName;
        UserId = userId;
        SetName(playerName);
        // The skin is applied after the name, from the same equipment map.
        ChangeSkin(characterEquipments);
    }

    public void SetScore(int score)
    {
        _score = score;
        txtScore.text = score.ToString();
    }

    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        // A null map leaves the current skin unchanged.
        if (characterEquipments != null)
        {
            // A position missing from the map yields a null id, and no catalog key equals null, so
            // that slot keeps its current part.
            characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out var headId);
            characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out var upperId);
            characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out var lowerId);
            characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out var footId);
            // Scans the whole catalog once. The slot for each match comes from the item's own type
            // through SkinManager, not from the map key it was found under.
            foreach (var itemData in Singleton<ShopManager>.Instance.DicItemDatas)
            {
                if (itemData.Key.Equals(headId) || itemData.Key.Equals(upperId) || itemData.Key.Equals(lowerId) ||
                    itemData.Key.Equals(footId))
                {
                    BodyPositionEnum position =
                        Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemData.Value.itemType);
                    ChangePart(position, itemData.Value);
                }
            }
        }
    }

    /// <summary>
    /// Change part of player
    /// </summary>
    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo)
    {
        // Example: a position whose enum value is 1 maps to slot 0; values below 1 are out of
        // range.
        var itemIndex = (int)position - 1;
        var part = itemInfo;
        shopPartChange[itemIndex].LoadPart(part.index, position, part.itemId);
    }

    public void SetShootAnimation(Transform target, Action  onShootDone = null)
    {
        // onShootDone is passed through to PlayerSkin unchanged.
        curSkin.SetTypingAnimation(AnimationName.SHOOT, transSpawnArrow, target, onShootDone: onShootDone);
    }

    private void SetName(string name)
    {
        txtName.text = name;
    }

    /// <summary>
    /// Also reveals the score text. Example: score 3, then AddScore() gives 4.
    /// </summary>
    public void AddScore(int scoreAdd = 1)
    {
        txtScore.gameObject.SetActive(true);
        _score += scoreAdd;
        txtScore.text = _score.ToString();
    }

    public void SetTotalTime(int time)
    {
        _totalTime = time;
    }

    public void SetMineIcon()
    {
        // Swaps the default background for the local player's background.
        bgMine.SetActive(true);
        bgDefault.SetActive(false);
    }

    public void SetReady()
    {
        // The ready and not-ready markers are always set opposite each other here; HideStatus
        // hides both.
        goReady.SetActive(true);
        goNotReady.SetActive(false);
    }

    public void ShowScore()
    {
        txtScore.gameObject.SetActive(true);
    }

    public void SetNotReady()
    {
        goReady.SetActive(false);
        goNotReady.SetActive(true);
    }
    
    /// <summary>
    /// Shows the owner key; HideOwner removes it.
    /// </summary>
    public void SetOwner()
    {
        key.SetActive(true);
    }

    public void HideOwner()
    {
        key.SetActive(false);
    }

    public void HideStatus()
    {
        goNotReady.SetActive(false);
        goReady.SetActive(false);
    }
}
