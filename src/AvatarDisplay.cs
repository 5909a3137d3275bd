/*
 * Shows a user's avatar pieces, name and level on optional UI elements, each switched on by its
 * own has-flag. Initialized either takes the current user's path or registers another user's
 * details with SocketDataManager. SetData then fetches the user record asynchronously and passes
 * it to FillData, which maps the head and upper-body ids to sprites and the level to wing and
 * banner art from soAvatar. The id last shown is kept in _id, so a RealtimeAvatar event carrying
 * that same id re-runs SetData while the component is enabled.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AvatarDisplay : MonoBehaviour
{
    /// <summary>
    /// Id of the user last requested by SetData; HandleUpdateAvatar compares event payloads against
    /// it.
    /// </summary>
    private string _id = "id";
    [SerializeField] SOAvatar soAvatar;
    [Header("Image")] [SerializeField] private bool hasHead;
    [ShowIf(nameof(hasHead), true)] [SerializeField] private Image imgHeadAvatar;
    [SerializeField] private bool hasBody;

    [ShowIf(nameof(hasBody), true)] [SerializeField]
    private Image imgBodyAvatar;

    [SerializeField] private bool hasWing;
    [ShowIf(nameof(hasWing), true)] [SerializeField] private Image imgWingsAvatar;
    [SerializeField] private bool hasBanner;

    [ShowIf(nameof(hasBanner), true)] [SerializeField]
    private Image imgBannerAvatar;

    [SerializeField] private bool hasTxtName;
    [ShowIf(nameof(hasTxtName), true)] [SerializeField]
    private bool isSubName;
    [ShowIf(nameof(hasTxtName), true)] [SerializeField]
    private TMP_Text txtName;
    [ShowIf(nameof(hasTxtName), true)] [SerializeField]
    private Text tmpName;

    [SerializeField] private bool hasTxtLevel;

    [ShowIf(nameof(hasTxtLevel), true)] [SerializeField]
    private TMP_Text txtLevel;
    [ShowIf(nameof(hasTxtLevel), true)] [SerializeField]
    private Text textLevel;
    [ShowIf(nameof(hasTxtLevel), true)] [SerializeField]
    private string levelFormat;

    private UserInGame _UserInGame;
    /// <summary>
    /// For another user, the given equipment map is passed to AddUserOffline before SetData looks
    /// that user up by id. For the current user the other arguments are ignored and the own id is
    /// used.
    /// </summary>
    public void Initialized(bool isMine, string userId, string displayName, int level, Dictionary<BodyPositionEnum, string> characterEquiment, int indexAvatarFrame = -1)
    {
        if (isMine)
        {
            SetData(true, "");
            return;
        }
        SocketDataManager.Instance.AddUserOffline(userId, displayName, level, characterEquiment, indexAvatarFrame);
        SetData(false, userId);
    }

    /// <summary>
    /// Same flow as the other overload, but it builds the equipment map from only a head id and an
    /// upper-body id.
    /// </summary>
    public void Initialized(bool isMine, string userId, string displayName, int level, string idHead, string idUpperBody, int indexAvatarFrame = -1)
    {
        if (isMine)
        {
            SetData(true, "");
            return;
        }
        
        var characterEquiment = new Dictionary<BodyPositionEnum, string>();
        characterEquiment[BodyPositionEnum.HEAD] = idHead;
        characterEquiment[BodyPositionEnum.UPPER_BODY] = idUpperBody;
        SocketDataManager.Instance.AddUserOffline(userId, displayName, level, characterEquiment, indexAvatarFrame);
        SetData(false, userId);
    }

    /// <summary>
    /// The fetched record always goes to FillData with isMine false, so the shown values come from
    /// that record, even for the current user.
    /// </summary>
    public async void SetData(bool isMine, string id = "")
    {
        if (isMine) id = Config.Instance.UserInfo.id;
        _id = id;
        var data = await SocketDataManager.Instance.GetDataUser(id);
        _UserInGame = data;
        FillData(false, data.DisplayName, data.Level, data.CharacterEquipments);
    }
    
    /// <summary>
    /// With isMine true, the given name, level and equipment are replaced by the current user's
    /// skins and profile values.
    /// </summary>
    public void FillData(bool isMine, string displayName, int level, Dictionary<BodyPositionEnum, string> characterEquiment)
    {
        if (isMine)
        {
            characterEquiment = new Dictionary<BodyPositionEnum, string>();
            characterEquiment[BodyPositionEnum.HEAD] = SkinManager.Instance.SkinUsers[BodyPositionEnum.HEAD];
            characterEquiment[BodyPositionEnum.UPPER_BODY] = SkinManager.Instance.SkinUsers[BodyPositionEnum.UPPER_BODY];
            
            displayName = Config.Instance.UserData.data.displayName;
            level = Config.Instance.UserInfo.level;
        }

        var avatarLevel = soAvatar.Get(level);

        // A null or empty map gets both HEAD and UPPER_BODY filled with a fixed id, so the indexer
        // lookups below find an entry.
        if (characterEquiment == null) characterEquiment = new Dictionary<BodyPositionEnum, string>();

        if (characterEquiment.Count == 0)
        {
            characterEquiment[BodyPositionEnum.HEAD] = "aa";
            characterEquiment[BodyPositionEnum.UPPER_BODY] = "aa";
        }

        if (hasHead)
        {
            imgHeadAvatar.sprite = Config.Instance.GetImageAvatarHead(characterEquiment[BodyPositionEnum.HEAD]);
        }

        if (hasBody)
        {
            imgBodyAvatar.sprite = Config.Instance.GetImageAvatarUppberBody(characterEquiment[BodyPositionEnum.UPPER_BODY]);
        }
        if (hasWing)
        {
            imgWingsAvatar.sprite = avatarLevel.Wing;
        }
        if (hasBanner)
        {
            imgBannerAvatar.sprite = avatarLevel.Banner;
        }
        if (hasTxtName)
        {
            // isSubName shows the name in upper case, so "Ana" becomes "ANA".
            var name = isSubName ? displayName.ToUpper() : displayName;
            // Both a TextMeshPro label and a legacy Text label are supported, and each one that is
            // assigned gets set.
            if (txtName)
            {
                txtName.text = name;
            }
            if (tmpName)
            {
                tmpName.text = name;
            }
        }
        if (hasTxtLevel)
        {
            if (txtLevel)
            {
                // levelFormat is a composite format with {0} for the level, so "Lv.{0}" with level
                // 7 gives "Lv.7".
                txtLevel.text = string.Format(levelFormat, level);
            }
            if (textLevel)
            {
                textLevel.text = string.Format(levelFormat, level);
            }
        }
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the component is enabled, so disabled avatars skip
        // realtime refreshes.
        EventManager.Instance.AddEvent(EventName.RealtimeAvatar, HandleUpdateAvatar);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveEvent(EventName.RealtimeAvatar, HandleUpdateAvatar);
    }

    private void HandleUpdateAvatar(object data)
    {
        // The payload must be a string user id, and null or empty payloads are ignored.
        var d = (string)data;
        if (string.IsNullOrEmpty(d)) return;
        if (_id == d)
        {
            SetData(false, _id);
        }
    }
}
