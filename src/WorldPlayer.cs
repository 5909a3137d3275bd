using System.Collections.Generic;
using Brirovel.Common.Enum;
using Invector.vCharacterController;
using TMPro;
using UnityEngine;

/// <summary>
/// A player in the world, the own one (Config.MyPlayer) or another one seen through the sync
/// socket: its identity, outfit, camera, target arrow and nav mesh walking. A click on another
/// player (BaseSelectable) adds that player to the stranger card, up to three.
/// </summary>
public class WorldPlayer : BaseSelectable
{
    [SerializeField] private GameObject arrow;
    [SerializeField] private TMP_Text txtName;
    [SerializeField] private vThirdPersonCamera tpCamera;
    [SerializeField] private WorldPlayerSkin skin;

    private vThirdPersonController _controller;
    private PlayerNavMesh _navMesh;

    public string UserId { get; private set; } = string.Empty;
    public string PlayerName { get; private set; } = string.Empty;
    public bool IsMine { get; private set; }
    public string IdNpcTarget { get; set; }

    public vThirdPersonController VThirdPersonController => _controller ? _controller : (_controller = GetComponent<vThirdPersonController>());
    public vThirdPersonCamera VThirdPersonCamera => tpCamera;
    public PlayerNavMesh NavMesh => _navMesh ? _navMesh : (_navMesh = GetComponent<PlayerNavMesh>());

    public override void OnSelectDown()
    {
        ProfileManager.Instance.LstIdOtherInfo.Add(UserId);
        API.GetUserInfoOther(UserId, () => UIGlobal.Instance.ShowProfileOther(true, Mathf.Min(ProfileManager.Instance.LstOtherInfo.Count, 3)));
    }

    public void Init(UserInGame user)
    {
        UserId = user.Id;
        PlayerName = user.DisplayName;
        VThirdPersonController.UserId = user.Id;
        txtName.text = user.DisplayName;
        ChangeSkin(user.CharacterEquipments, user.Id);
    }

    /// <summary>
    /// Marks the player as the one this client drives; the controller steers by this camera.
    /// </summary>
    public void SetSelfControl()
    {
        IsMine = true;
        VThirdPersonController.IsSelfControl = true;
        VThirdPersonController.CameraMain = VThirdPersonCamera.transform;
    }

    public void ShowCamera()
    {
        VThirdPersonCamera.gameObject.SetActive(true);
    }

    public void HideCamera()
    {
        VThirdPersonCamera.gameObject.SetActive(false);
    }

    public void HideArrow()
    {
        arrow.SetActive(false);
    }

    public void SetLayer(int layer)
    {
        foreach (var child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }

    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments, string userId)
    {
        if (userId != UserId)
        {
            return;
        }
        skin.SetSkin(characterEquipments);
    }

    public Dictionary<BodyPositionEnum, string> GetCharacterEquipments()
    {
        return new Dictionary<BodyPositionEnum, string>(skin.CharacterEquipments);
    }

    /// <summary>
    /// Walks by nav mesh to the position; the arrow marks it unless isShowArrow is false.
    /// </summary>
    public void MoveToPos(Vector3 position, bool isShowArrow = true)
    {
        arrow.transform.position = position;
        arrow.SetActive(isShowArrow);
        NavMesh.MoveToPos(position);
    }

    /// <summary>
    /// Leaving the nav mesh walk hides the arrow; isResetTarget also forgets the NPC walked to.
    /// </summary>
    public void ChangeState(StateMove state, bool isResetTarget = true)
    {
        NavMesh.ChangeState(state);
        if (state == StateMove.Normal)
        {
            HideArrow();
            if (isResetTarget)
            {
                IdNpcTarget = null;
            }
        }
    }
}
