using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player of a sailing room: model, name tag, seat state and the detail popup (swap captain, invite aboard).
/// </summary>
public class SailingPlayer : MonoBehaviour
{
    [SerializeField] private List<PlayerSkin> characters;
    [SerializeField] private FacingCamera facingCamera;

    [Header("Info")]
    [SerializeField] private GameObject objInfo;
    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private GameObject objMine;
    [SerializeField] private GameObject objKey;

    [Header("Popup detail")]
    [SerializeField] private Button btnShowDetail;
    [SerializeField] private GameObject objPopupDetail;
    [SerializeField] private SailingDetailPlayer detailPlayer;
    [SerializeField] private Button btnSwapCaptain;
    [SerializeField] private Button btnInviteBoat;

    private PlayerSkin _skin;
    private string _userId;

    public string PlayerName { get; private set; }
    public bool IsCaptain { get; private set; }
    public bool IsOnBoat { get; private set; }
    public bool IsRoomOwner { get; private set; }
    public SailingBoat BoatSittingOn { get; set; }

    private void Awake()
    {
        btnShowDetail.onClick.AddListener(() => objPopupDetail.SetActive(!objPopupDetail.activeSelf));
        btnSwapCaptain.onClick.AddListener(() => SailingGame.Instance.OnClickSwapCaptain(_userId));
        btnInviteBoat.onClick.AddListener(() => SailingGame.Instance.OnClickInviteBoat(_userId));
    }

    /// <summary>Shows the model of the character the player picked, with their name.</summary>
    public void Init(int characterIndex, string playerName, string userId)
    {
        PlayerName = playerName;
        _userId = userId;
        txtName.text = playerName;
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].gameObject.SetActive(i == characterIndex);
        }
        _skin = characters[characterIndex];
    }

    public void SetMineIcon()
    {
        objMine.SetActive(true);
    }

    /// <summary>Marks the room owner, who is the key player of the room.</summary>
    public void SetIconKey()
    {
        IsRoomOwner = true;
        objKey.SetActive(true);
    }

    public void ShowInfoPlayer()
    {
        objInfo.SetActive(true);
    }

    public void HideInfoPlayer()
    {
        objInfo.SetActive(false);
    }

    public void SetIsOnBoat(bool isOnBoat)
    {
        IsOnBoat = isOnBoat;
    }

    public void SetCaptian(bool isCaptain)
    {
        IsCaptain = isCaptain;
    }

    /// <summary>Turns the model to the given yaw (270 at the captain's seat, 90 elsewhere).</summary>
    public void SetFacingCamera(float y)
    {
        facingCamera.Y = y;
    }

    public void SetAnimationPlayer(SalingAnimationName animationName)
    {
        _skin.SetSailingAnimation(animationName);
    }

    public void ShowPaddle()
    {
        _skin.ShowPaddle();
    }

    public void HidePaddle()
    {
        _skin.HidePaddle();
    }

    public void ShowFlag()
    {
        _skin.ShowFlag();
    }

    public void HideFlag()
    {
        _skin.HideFlag();
    }

    /// <summary>
    /// Fits the detail popup of that player to the local player: the captain of the same boat may
    /// hand them the flag; anyone on a boat may invite them while they are ashore.
    /// </summary>
    public void UpdatePopupDetail(SailingPlayer player)
    {
        var me = SailingGame.Instance.GetPlayer(Singleton<Config>.Instance.UserInfo.displayName);
        var isMe = me == player;
        var myBoat = me != null ? me.BoatSittingOn : null;

        detailPlayer.Init(player.PlayerName);
        btnSwapCaptain.gameObject.SetActive(!isMe && myBoat != null && me.IsCaptain && player.BoatSittingOn == myBoat);
        btnInviteBoat.gameObject.SetActive(!isMe && myBoat != null && player.BoatSittingOn == null);
    }
}
