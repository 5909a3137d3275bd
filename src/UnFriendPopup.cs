/*
 * Asks the user to confirm removing a friend and sends the request when they confirm. InitPopup
 * must run first to store the user and set the question text, and it sets
 * Config.Instance.IsUIActive, which closing the popup clears.
 */
using EduGame;
using EduGame.APIDataType;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnFriendPopup : MonoBehaviour
{
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;
    [SerializeField] private TextMeshProUGUI txtQuestion;
    [SerializeField] private ProfileStranger profileStranger;
    private UserInfo _userInfo;
    private void Start()
    {
        btnCancel.onClick.AddListener(OnClicCancel);
        btnConfirm.onClick.AddListener(OnClickConfirmUnFriend);
    }

    public void InitPopup(UserInfo userInfo)
    {
        Config.Instance.IsUIActive = true;
        _userInfo = userInfo;
        txtQuestion.text = $"Bạn muốn xoá {userInfo.displayName} khỏi danh sách bạn bè?";
    }

    private void OnClicCancel()
    {
        Config.Instance.IsUIActive = false;
        this.gameObject.SetActive(false);
    }

    private void OnClickConfirmUnFriend()
    {
        // The popup closes right after sending, without waiting for a reply. On success the
        // stranger profile's Relationship is set to 0, its buttons are rebuilt and a SelfUnfriend
        // event is raised.
        API.UnFriend(_userInfo.id, onDone:() =>
            {
                profileStranger.Relationship = 0;
                profileStranger.InitButton();
                EventManager.Instance.Notify(EventName.SelfUnfriend);
            }
            ,onFail:null);
        OnClicCancel();
    }
}
