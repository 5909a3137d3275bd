/*
 * Confirmation dialog for sending a friend request, with an optional message, to a given user.
 * InitPopup must run before confirming, because it stores the target user and builds the prompt
 * with their name in bold. Enabling the dialog focuses the message field. On success the
 * relationship is set to 1 on the stranger profile and, when present, on the profile manager, and
 * their buttons refresh. Success and failure both close the dialog through the cancel path.
 */
using System.Linq;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AddFriendPopup : MonoBehaviour
{
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;
    [SerializeField] private Button btnClose;
    [SerializeField] private InputField inputContent;
    [SerializeField] private TextMeshProUGUI txtQuestion;
    [SerializeField] private ProfileStranger profileStranger;

    private UserInfo _userInfo;

    private void OnEnable()
    {
        // Select followed by ActivateInputField places the caret in the field each time the dialog
        // opens.
        inputContent.Select();
        inputContent.ActivateInputField();
    }

    private void Start()
    {
        btnCancel.onClick.AddListener(OnClicCancel);
        btnConfirm.onClick.AddListener(OnClickConfirmAddFriend);
        // The close button may be unassigned; the null check skips wiring it in that case.
        btnClose?.onClick.AddListener(OnClickClose);
    }

    public void InitPopup(UserInfo userInfo)
    {
        // Marks UI as active while the dialog is open; cancel, close and either request callback
        // clear it.
        Singleton<Config>.Instance.IsUIActive = true;
        inputContent.text = string.Empty;
        this._userInfo = userInfo;
        txtQuestion.text = "Bạn muốn gửi yêu cầu kết bạn với <b>" + userInfo.displayName + "</b>";
    }

    private void OnClicCancel()
    {
        Singleton<Config>.Instance.IsUIActive = false;
        gameObject.SetActive(false);
    }

    private void OnClickConfirmAddFriend()
    {
        API.SendFriendRequest(_userInfo.id, inputContent.text, () =>
        {
            if (profileStranger != null)
            {
                profileStranger.Relationship = 1;
                profileStranger.InitButton();
            }

            // Both the manager and the profile UI must exist; otherwise only the stranger card is
            // updated.
            if (Singleton<ProfileManager>.Instance != null && UIProfile.Instance != null)
            {
                Singleton<ProfileManager>.Instance.Relationship = 1;
                UIProfile.Instance.SetUpButtonFriend();
            }

            OnClicCancel();
        }, () =>
        {
            OnClicCancel();
        });
    }

    private void OnClickClose()
    {
        Singleton<Config>.Instance.IsUIActive = false;
        gameObject.SetActive(false);
    }
}
