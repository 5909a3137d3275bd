/*
 * Shows a popup profile of another player and keeps its friend-action buttons in step with the
 * friendship state the server reports. Data comes in two ways: InitData copies ProfileManager's
 * list of other players into up to countPlayer avatar slots whose clicks open the popup for that
 * player, while Initialized loads one player by id, runs a friend search and a user-info request,
 * and shows the popup from a coroutine once both finish or 15 seconds pass. Each lookup stores the
 * relationship in Relationship and ProfileManager, and InitButton then shows the matching status
 * button. Friend events from EventManager, subscribed only while enabled, trigger a fresh lookup
 * through CheckStatusBtns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ProfileStranger : MonoBehaviour
{
    [SerializeField]
    private SOAvatar soAvatar;
    [SerializeField]
    private Image avatarSub;
    [SerializeField]
    private List<Button> lstBtnStranger;
    [SerializeField]
    private List<GameObject> gameObjects;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnChat;
    [SerializeField]
    private Button btnInfo;
    [SerializeField]
    private Button btnAddFriend;
    [SerializeField]
    private Button btnAccepFriend;
    [SerializeField]
    private Button btnRemoveFriend;
    [SerializeField]
    private Button btnUndoReceive;
    [SerializeField]
    private List<Button> lstBtnSttFr;
    [SerializeField]
    private Button btnGift;
    [SerializeField]
    private GameObject strangerInfoPopup;
    [SerializeField]
    private AddFriendPopup addFriendPopup;
    [SerializeField]
    private UnFriendPopup unFriendPopup;
    [SerializeField]
    private List<AvatarDisplay> lstAvatar;
    [SerializeField]
    private TextMeshProUGUI txtDes;
    [SerializeField]
    private AvatarDisplay avatarDisplay;
    [SerializeField]
    private GameObject bgMain;
    [SerializeField]
    private List<GameObject> lstLevelOb;

    /// <summary>
    /// The player the popup is showing, always read back from ProfileManager.OtherInfo after that
    /// is set, so both stay the same object.
    /// </summary>
    UserInfo _otherInfo;
    /// <summary>
    /// A copy of LstOtherInfo taken in InitData, so clearing the shared list in OnClickCloseMain
    /// leaves these entries in place.
    /// </summary>
    List<UserInfo> lstUserInfo;
    UIGlobal _uIGlobal;
    /// <summary>
    /// The friend-search entry matched by user id; chat, accept, cancel and the gift button's
    /// canSendGift all read it.
    /// </summary>
    FriendData _friendData;

    /// <summary>
    /// Index into lstBtnSttFr; the value 3 is the only one that enables chat and gift.
    /// </summary>
    public int Relationship;

    /// <summary>
    /// These subscriptions mirror the removals in OnDisable, so the handlers only run while the
    /// object is active.
    /// </summary>
    void OnEnable()
    {
        Singleton<EventManager>.Instance.AddEvent(EventName.OtherAcceptAddFriend, HandleOtherAcceptAddFriend);
        Singleton<EventManager>.Instance.AddEvent(EventName.OtherAddFriend, HandleAddFriend);
        Singleton<EventManager>.Instance.AddEvent(EventName.OtherCancelAddFriend, HandleCancelAddFriend);
        Singleton<EventManager>.Instance.AddEvent(EventName.OtherDeclineAddFriend, HandleOtherDeclineAddFriend);
        Singleton<EventManager>.Instance.AddEvent(EventName.OtherUnfriend, HandleUnfriend);
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.RemoveEvent(EventName.OtherAcceptAddFriend, HandleOtherAcceptAddFriend);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.OtherAddFriend, HandleAddFriend);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.OtherCancelAddFriend, HandleCancelAddFriend);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.OtherDeclineAddFriend, HandleOtherDeclineAddFriend);
        Singleton<EventManager>.Instance.RemoveEvent(EventName.OtherUnfriend, HandleUnfriend);
    }

    /// <summary>
    /// All five handlers ignore the payload: the event only signals that the relationship may have
    /// changed, and CheckStatusBtns asks the server again.
    /// </summary>
    void HandleAddFriend(object data)
    {
        CheckStatusBtns();
    }

    void HandleCancelAddFriend(object data)
    {
        CheckStatusBtns();
    }

    void HandleUnfriend(object data)
    {
        CheckStatusBtns();
    }

    void HandleOtherAcceptAddFriend(object data)
    {
        CheckStatusBtns();
    }

    void HandleOtherDeclineAddFriend(object data)
    {
        CheckStatusBtns();
    }

    /// <summary>
    /// True only in the scene named "UIGlobal"; there alone are the three slot buttons wired and
    /// DisableAllAvatar acts.
    /// </summary>
    bool CheckUiGlobal()
    {
        return gameObject.scene.name.Equals("UIGlobal");
    }

    void Start()
    {
        _uIGlobal = GetComponentInParent<UIGlobal>();
        // The slot buttons are indexed directly, so lstBtnStranger needs at least three entries in
        // that scene.
        if (CheckUiGlobal())
        {
            lstBtnStranger[0].onClick.AddListener(OnClickStrangerInfo);
            lstBtnStranger[1].onClick.AddListener(OnClickStrangerInfo2);
            lstBtnStranger[2].onClick.AddListener(OnClickStrangerInfo3);
        }
        btnClose?.onClick.AddListener(OnClickCloseMain);
        btnChat?.onClick.AddListener(OnClickChat);
        btnInfo?.onClick.AddListener(OnClickProfile);
        btnAddFriend?.onClick.AddListener(OnClickAddFriend);
        btnAccepFriend?.onClick.AddListener(OnClickAccepFriend);
        btnRemoveFriend?.onClick.AddListener(OnClickRemoveFriend);
        btnUndoReceive?.onClick.AddListener(OnClickUndoReceive);
        btnGift?.onClick.AddListener(OnClickGift);
    }

    /// <summary>
    /// With isInit true the slots are filled; with false the popups are hidden when no players are
    /// listed.
    /// </summary>
    public void InitData(bool isInit, int indexPlayer)
    {
        _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
        lstUserInfo = new List<UserInfo>(Singleton<ProfileManager>.Instance.LstOtherInfo);
        ShowInfo(isInit, indexPlayer);
    }

    /// <summary>
    /// Awaits the player's in-game data first because the friend search below needs the display
    /// name.
    /// </summary>
    public async void Initialized(string idOther, Action onClickInfo)
    {
        UserInGame user = await Singleton<SocketDataManager>.Instance.GetDataUser(idOther);
        avatarDisplay.SetData(false, idOther);
        Singleton<ProfileManager>.Instance.OtherUserId = idOther;
        // Set by the two request callbacks and polled by WaitForData.
        bool flagDoneGetFriendSearchList = false;
        bool flagDoneGetUserInfoOther = false;
        // Replaces the OnClickProfile listener added in Start, so the info button runs the
        // caller's callback instead.
        btnInfo.onClick.RemoveAllListeners();
        btnInfo.onClick.AddListener(() => onClickInfo?.Invoke());
        // If no entry matches the id, the flag stays false and the coroutine waits out the full
        // timeout.
        API.GetFriendSearchList(user.DisplayName, res =>
        {
            // The search is by display name, so the player is picked out by id.
            _friendData = res.data.Find(f => f.userId == idOther);
            if (_friendData == null) return;
            Relationship = _friendData.relationship;
            Singleton<ProfileManager>.Instance.Relationship = Relationship;
            flagDoneGetFriendSearchList = true;
        });
        API.GetUserInfoOther(idOther, () =>
        {
            _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
            flagDoneGetUserInfoOther = true;
        });

        // Polls once per frame and stops when the object goes inactive, both flags are set, or
        // more than 15 seconds pass; the popup is shown in every case, so on a timeout InitButton
        // uses whatever Relationship was set before.
        IEnumerator WaitForData()
        {
            float time = 0f;
            while (gameObject.activeInHierarchy)
            {
                yield return null;
                time += Time.deltaTime;
                if (time > 15f || flagDoneGetUserInfoOther && flagDoneGetFriendSearchList) break;
            }
            strangerInfoPopup.SetActive(true);
            addFriendPopup.gameObject.SetActive(false);
            unFriendPopup.gameObject.SetActive(false);
            SetDescripton();
            InitButton();
            gameObjects[0].gameObject.SetActive(true);
        }

        StartCoroutine(WaitForData());
    }

    /// <summary>
    /// Reorders the slots first, even when there is no list to read from.
    /// </summary>
    void SetUpInfo(int indexUserInfo)
    {
        SetIndexBtn(indexUserInfo);
        if (lstUserInfo == null) return;
        if (lstUserInfo.Count == 0) return;

        var info = lstUserInfo[indexUserInfo];
        Singleton<ProfileManager>.Instance.OtherInfo = info;
        _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
        try
        {
            // Head and body default to the first two equipment entries, then any HEAD or
            // UPPER_BODY item overrides them, the last match winning; e.g. [hat A, shirt B, hat C]
            // gives head C, body B. Fewer than two entries throws and falls back to an avatar
            // built from the id alone.
            string headId = info.equipment[0].itemId;
            string bodyId = info.equipment[1].itemId;
            for (int i = 0; i < info.equipment.Count; i++)
            {
                if (info.equipment[i].item.itemType == ItemType.HEAD)
                {
                    headId = info.equipment[i].itemId;
                }
                if (info.equipment[i].item.itemType == ItemType.UPPER_BODY)
                {
                    bodyId = info.equipment[i].itemId;
                }
            }
            avatarDisplay.Initialized(false, _otherInfo.id, _otherInfo.displayName, _otherInfo.level, headId, bodyId, -1);
        }
        catch
        {
            avatarDisplay.SetData(false, _otherInfo.id);
        }

        if (string.IsNullOrEmpty(lstUserInfo[indexUserInfo].description))
        {
            txtDes.text = "Xin chào mọi người!!!";
        }
        else
        {
            txtDes.text = _otherInfo.description.ToString();
        }
        // Raises Config's movement-lock count; each close handler lowers it again.
        Singleton<Config>.Instance.AddNumberLockMovement();
    }

    /// <summary>
    /// Same default-text rule as SetUpInfo, for the single-player path from Initialized.
    /// </summary>
    void SetDescripton()
    {
        if (string.IsNullOrEmpty(_otherInfo.description))
        {
            txtDes.text = "Xin chào mọi người!!!";
            return;
        }
        txtDes.text = _otherInfo.description.ToString();
    }

    /// <summary>
    /// OtherInfo is updated even when the popup is already open; only the lookup and redraw are
    /// skipped. CheckIsFriend opens the popup when its request returns, while SetUpInfo draws at
    /// once.
    /// </summary>
    void OnClickStrangerInfo()
    {
        Singleton<ProfileManager>.Instance.OtherInfo = lstUserInfo[0];
        _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
        if (strangerInfoPopup.activeInHierarchy) return;
        CheckIsFriend();
        SetUpInfo(0);
    }

    void OnClickStrangerInfo2()
    {
        Singleton<ProfileManager>.Instance.OtherInfo = lstUserInfo[1];
        _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
        if (strangerInfoPopup.activeInHierarchy) return;
        CheckIsFriend();
        SetUpInfo(1);
    }

    void OnClickStrangerInfo3()
    {
        Singleton<ProfileManager>.Instance.OtherInfo = lstUserInfo[2];
        _otherInfo = Singleton<ProfileManager>.Instance.OtherInfo;
        if (strangerInfoPopup.activeInHierarchy) return;
        CheckIsFriend();
        SetUpInfo(2);
    }

    /// <summary>
    /// Also empties the shared LstOtherInfo; OnClickClose below keeps it and is used before chat,
    /// profile and gift.
    /// </summary>
    void OnClickCloseMain()
    {
        Singleton<ProfileManager>.Instance.LstOtherInfo.Clear();
        addFriendPopup.gameObject.SetActive(false);
        if (bgMain) bgMain.SetActive(false);
        strangerInfoPopup.SetActive(false);
        Singleton<Config>.Instance.MinusNumberLockMovement();
    }

    void OnClickClose()
    {
        addFriendPopup.gameObject.SetActive(false);
        if (bgMain) bgMain.SetActive(false);
        strangerInfoPopup.SetActive(false);
        Singleton<Config>.Instance.MinusNumberLockMovement();
    }

    /// <summary>
    /// Chat reads _friendData, so it relies on a prior friend search having matched this player.
    /// </summary>
    void OnClickChat()
    {
        OnClickClose();
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        Singleton<Chat.ChatData>.Instance.IsOpenFromFriend = true;
        Singleton<Chat.ChatData>.Instance.PrivateFriendData = _friendData;
        Singleton<PopupRoot>.Instance.ShowChatPrivateSavedData();
    }

    void OnClickProfile()
    {
        OnClickClose();
        UIGlobal.Instance.OnClickProfile();
    }

    void OnClickAddFriend()
    {
        addFriendPopup.gameObject.SetActive(true);
        addFriendPopup.InitPopup(_otherInfo);
    }

    void OnClickAccepFriend()
    {
        // On success the relationship is fetched again instead of being set locally.
        API.AcceptFriend(_friendData, () => CheckStatusBtns(), null);
    }

    /// <summary>
    /// Returns early when no player is shown; when no search entry matches, the buttons and the
    /// loading overlay stay as they are.
    /// </summary>
    void CheckStatusBtns()
    {
        if (_otherInfo == null) return;

        API.GetFriendSearchList(_otherInfo.displayName, res =>
        {
            _friendData = res.data.Find(f => f.userId == _otherInfo.id);
            if (_friendData == null) return;
            Relationship = _friendData.relationship;
            Singleton<ProfileManager>.Instance.Relationship = Relationship;
            InitButton();
            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    void OnClickRemoveFriend()
    {
        unFriendPopup.gameObject.SetActive(true);
        unFriendPopup.InitPopup(_otherInfo);
    }

    void OnClickUndoReceive()
    {
        // Success resets Relationship to 0 without a query; the failure callback asks the server
        // again.
        API.CancelFriendRequest(_friendData, () =>
        {
            Relationship = 0;
            Singleton<ProfileManager>.Instance.Relationship = Relationship;
            InitButton();
        }, () => CheckStatusBtns());
    }

    void OnClickGift()
    {
        OnClickClose();
        HandleSendGiftToAFriend();
    }

    /// <summary>
    /// Each i indexes gameObjects, lstUserInfo, lstAvatar and lstLevelOb, so countPlayer cannot
    /// exceed the shortest of them; avatar ids are picked as in SetUpInfo.
    /// </summary>
    void ShowInfo(bool isActive, int countPlayer)
    {
        if (isActive)
        {
            DisableAllAvatar();
            for (int i = 0; i < countPlayer; i++)
            {
                try
                {
                    gameObjects[i].gameObject.SetActive(true);
                    var info = lstUserInfo[i];
                    string headId = info.equipment[0].itemId;
                    string bodyId = info.equipment[1].itemId;
                    for (int j = 0; j < info.equipment.Count; j++)
                    {
                        if (info.equipment[j].item.itemType == ItemType.HEAD)
                        {
                            headId = info.equipment[j].itemId;
                        }
                        if (info.equipment[j].item.itemType == ItemType.UPPER_BODY)
                        {
                            bodyId = info.equipment[j].itemId;
                        }
                    }
                    lstAvatar[i].Initialized(false, info.id, info.displayName, info.level, headId, bodyId, -1);
                }
                catch
                {
                    lstAvatar[i].SetData(false, lstUserInfo[i].id);
                }
                lstLevelOb[i].SetActive(true);
            }
            return;
        }

        // IsUIActive is cleared in either case; the popups close only when there are no players.
        if (Singleton<ProfileManager>.Instance.LstOtherInfo.Count == 0 || countPlayer == 0)
        {
            addFriendPopup.gameObject.SetActive(false);
            strangerInfoPopup.SetActive(false);
        }
        Singleton<Config>.Instance.IsUIActive = false;
    }

    /// <summary>
    /// Hides every avatar slot before ShowInfo turns on the first countPlayer of them.
    /// </summary>
    void DisableAllAvatar()
    {
        if (!CheckUiGlobal()) return;

        if (lstAvatar == null)
        {
            Debug.LogError("lstAvatar null");
            return;
        }
        for (int i = 0; i < lstAvatar.Count; i++)
        {
            lstAvatar[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The popup and background open only after the server returns an entry matching this player's
    /// id; with no match they stay closed.
    /// </summary>
    void CheckIsFriend()
    {
        API.GetFriendSearchList(_otherInfo.displayName, res =>
        {
            _friendData = res.data.Find(f => f.userId == _otherInfo.id);
            if (_friendData == null) return;
            Relationship = _friendData.relationship;
            Singleton<ProfileManager>.Instance.Relationship = Relationship;
            strangerInfoPopup.SetActive(true);
            bgMain.SetActive(true);
            InitButton();
        });
    }

    /// <summary>
    /// Loads the SendGift scene additively and polls every 100 ms until its manager exists; the
    /// look uses the first two equipment entries directly, without the type scan used elsewhere.
    /// </summary>
    async void HandleSendGiftToAFriend()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        Singleton<SceneBase>.Instance.LoadScene("SendGift", LoadSceneMode.Additive, true, true);
        while (!SendGiftManager.Instance)
        {
            await Task.Delay(100);
        }
        var equipments = new Dictionary<BodyPositionEnum, string>();
        equipments[BodyPositionEnum.HEAD] = _otherInfo.equipment[0].itemId;
        equipments[BodyPositionEnum.UPPER_BODY] = _otherInfo.equipment[1].itemId;
        SendGiftManager.Instance.SetDataPopupSendGift(equipments, _otherInfo.displayName, _otherInfo.level, _otherInfo.id, null, null);
        SendGiftManager.Instance.ShowPopupSendSingle();
    }

    /// <summary>
    /// Hides every status button, then shows the one at index Relationship, so lstBtnSttFr needs an
    /// entry for each value the server returns.
    /// </summary>
    public void InitButton()
    {
        for (int i = 0; i < lstBtnSttFr.Count; i++)
        {
            lstBtnSttFr[i].gameObject.SetActive(false);
        }
        lstBtnSttFr[Relationship].gameObject.SetActive(true);
        if (Relationship == 3)
        {
            btnChat.interactable = true;
            btnGift.interactable = _friendData.canSendGift;
            return;
        }
        btnGift.interactable = false;
        btnChat.interactable = false;
    }

    /// <summary>
    /// Restores list order, then moves the chosen slot to sibling index 3; in Unity UI later
    /// siblings draw over earlier ones. lstLevelOb must be at least as long as gameObjects.
    /// </summary>
    void SetIndexBtn(int btnIndex)
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            gameObjects[i].transform.SetSiblingIndex(i);
            lstLevelOb[i].SetActive(true);
        }
        gameObjects[btnIndex].transform.SetSiblingIndex(3);
    }
}
