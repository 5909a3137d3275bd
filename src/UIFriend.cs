/*
 * Runs a friends screen with four tabs (friend list, received requests, sent requests and player
 * search) that all feed one EnhancedScroller. Each tab handler sets the title, the count prefix
 * and suffix and _tab, resizes the scroller and highlights its tab button. It then calls an API
 * method whose callback registers every returned user with SocketDataManager, keeps the list in
 * _friendDatas, and either shows an empty-state popup or copies the list into _data for the
 * scroller. The scroller reads _data and _cellSize through the IEnhancedScrollerDelegate methods.
 * ReloadData re-runs the handler that matches _tab, and popups, bulk actions and socket events
 * call it after every change.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using EduGame;
using EduGame.APIDataType;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using global::AddFriend;
using Newtonsoft.Json;
using SslSocket.ResponseDTO.Gift;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIFriend : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private GameObject objBg;
    [SerializeField] private GameObject friendNumber;
    [SerializeField] private GameObject friendSearch;
    [SerializeField] private GameObject objSearch;
    [SerializeField] private GameObject popupListNull;
    [SerializeField] private GameObject popupNoResult;
    [SerializeField] private GameObject popupConfirmDelete;
    [SerializeField] private GameObject popupAddFriendMessage;
    [SerializeField] private GameObject popupSendGiftSuccess;
    [SerializeField] private GameObject objShortSearch;
    [SerializeField] private GameObject objBtnReturn;
    [SerializeField] private GameObject objBottom;

    [Header("Buttons on popups")] [Space(10)] [SerializeField]
    private Button btnPopupFindFriend;

    [SerializeField] private TMP_Text txtPopupUnFriendTittle;
    [SerializeField] private Button btnPopupConfirmUnFriend;
    [SerializeField] private Button btnPopupCancelUnFriend;
    [SerializeField] private Button btnPopupCloseAddFriend;
    [SerializeField] private TMP_Text txtPopupAddFriendTittle;
    [SerializeField] private InputField ipfAddFriendMess;
    [SerializeField] private Button btnPopupConfirmAddFriend;
    [SerializeField] private Button btnPopupCancelAddFriend;
    [SerializeField] private Button btnPopupNoResultFindFriend;
    [SerializeField] private Button btnClosePopupSendGiftSuccess;
    [SerializeField] private Button btnClosePopupShortSearch;
    [SerializeField] private TMP_Text txtPopupSendGiftSuccess;
    [SerializeField] private Text title;
    [Header("Properties")] [Space(10)]
    [SerializeField] private UIFriendTabButton btnMyFriend;
    [SerializeField] private UIFriendTabButton btnFriendRequest;
    [SerializeField] private UIFriendTabButton btnSendRequest;
    [SerializeField] private UIFriendTabButton btnAddFriend;
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnSearch;
    [SerializeField] private Button btnCancelSearch;
    [SerializeField] private Button btnRemoveMissFriend;
    [SerializeField] private Button btnQuickSendGift;
    [SerializeField] private Button btnQuickReceiveGift;
    [SerializeField] private Button btnRejectAll;
    [SerializeField] private Button btnAcceptAll;
    [SerializeField] private Button btnCancelAll;
    [SerializeField] private Button btnReturn;
    [SerializeField] private Text txtFriendNumber;
    [SerializeField] private Text txtResultSearch;
    [SerializeField] private Text txtFindResult;
    [SerializeField] private RectTransform scrollerRectTransform;
    [SerializeField] private RectTransform scrollerCollab;
    [SerializeField] private RectTransform scrollerExpand;
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private EnhancedScrollerCellView cellPrefab;
    [SerializeField] private InputField ipfSearch;
    [SerializeField] private RectTransform rectPopupAddFriendMessage;
    
    /// <summary>
    /// Pixel heights handed to SetCellViewSize. The received-request tab switches to bigCellSize,
    /// and every tab switch first resets to defaultCellSize.
    /// </summary>
    [SerializeField] private int defaultCellSize = 168;
    [SerializeField] private int bigCellSize = 288;

    /// <summary>
    /// Backing list for the scroller, rebuilt by LoadDataToScroll and read by GetNumberOfCells and
    /// GetCellView. It is separate from _friendDatas, which holds the raw API response.
    /// </summary>
    private SmallList<FriendData> _data = new SmallList<FriendData>();
    /// <summary>
    /// Rich-text pieces wrapped around the count in UpdateNumberText. Each tab handler sets them
    /// before any count is written.
    /// </summary>
    private string _preFix = "";
    private string _subFix = "";
    private string _txtResultSearch = "Kết quả: ";

    private bool _isFindEmpty = false;
    /// <summary>
    /// Active tab. ReloadData, SetSizeScrollFriend, OnClickSearch and the socket handlers all
    /// branch on it, so it must be set before those run.
    /// </summary>
    private FriendTab _tab;
    /// <summary>
    /// Static, so the flag is shared by every instance and can be read through the property without
    /// holding one.
    /// </summary>
    private static bool _isOpenChatFromFriend = false;
    /// <summary>
    /// Last list returned by the API for the current tab. The bulk accept, reject and cancel loops
    /// iterate it, and SetCurrentFriendData searches it by userId.
    /// </summary>
    private List<FriendData> _friendDatas = new List<FriendData>();

    /// <summary>
    /// Target of the confirm-unfriend and confirm-add-friend popups. It is set by
    /// SendAddFriendRequest or SetCurrentFriendData and is never cleared afterwards.
    /// </summary>
    private FriendData _currentFriendData;
    public static UIFriend Instance;
    private int _cellSize = 168;

    public static bool IsOpenChatFromFriend
    {
        get => _isOpenChatFromFriend;
        set => _isOpenChatFromFriend = value;
    }

    public FriendTab Tab => _tab;

    #region UI Method

    /// <summary>
    /// Instance is assigned in Awake so it is already set before any Start method runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The delegate must be attached before the scroller is reloaded, and OnClickMyFriend at
        // the end of Start does reload it.
        scroller.Delegate = this;
        Singleton<LoadingManager>.Instance.Hide();

        // When the screen was opened from chat, the background is hidden and the chat flag is
        // reset, so the next normal open shows the background again.
        if (UIChat.isOpenFriendFromChat)
        {
            objBg.SetActive(false);
            UIChat.isOpenFriendFromChat = false;
        }
        else
        {
            objBg.SetActive(true);
        }
        
        btnAddFriend.Button.onClick.AddListener(OnClickFindNewFriend);
        btnSearch.onClick.AddListener(OnClickSearch);
        btnCancelSearch.onClick.AddListener(OnClickCancelSearch);
        btnClosePopupShortSearch.onClick.AddListener(OnClickClosePopupShortSearch);

        btnFriendRequest.Button.onClick.AddListener(OnClickFriendRequest);
        btnMyFriend.Button.onClick.AddListener(OnClickMyFriend);
        btnSendRequest.Button.onClick.AddListener(OnClickSendRequest);
        // send gift button 
        btnQuickReceiveGift.onClick.AddListener(OnClickQuickReceiveGift);
        btnRejectAll.onClick.AddListener(OnClickRejectAll);
        btnAcceptAll.onClick.AddListener(OnClickAcceptAll);
        btnCancelAll.onClick.AddListener(OnClickCancelAll);
        btnBack.onClick.AddListener(OnClickBack);
        btnReturn.onClick.AddListener(OnReturnToSearch);

        ipfSearch.onValueChanged.AddListener(OnEditSearch);
        ipfAddFriendMess.onValueChanged.AddListener(OnEditAddFriendMess);

        // Starts with every popup hidden and every bulk-action button disabled. Later tab loads
        // only switch on the buttons that apply to them.
        HideAllPopups();
        SetInteractable();

        // Handle var button popup
        btnPopupFindFriend.onClick.AddListener(OnClickFindFriend);
        btnPopupConfirmUnFriend.onClick.AddListener(OnClickConfirmUnFriend);
        btnPopupCancelUnFriend.onClick.AddListener(OnClickCancelUnFriend);
        btnPopupConfirmAddFriend.onClick.AddListener(OnClickConfirmAddFriend);
        btnPopupCancelAddFriend.onClick.AddListener(OnClickCancelAddFriend);
        // The popup's close button reuses the cancel handler, so closing also restores the
        // scroller and the return button.
        btnPopupCloseAddFriend.onClick.AddListener(OnClickCancelAddFriend);
        btnPopupNoResultFindFriend.onClick.AddListener(OnClickReFindFriend);
        btnClosePopupSendGiftSuccess.onClick.AddListener(OnClickCloseSendGiftSuccess);

        // Start with my friend
        OnClickMyFriend();
    }

    /// <summary>
    /// Example: on the friend tab with 12 friends this writes "Bạn bè:
    /// &lt;color=#158F9A&gt;12&lt;/color&gt;&lt;color=#158F9A&gt;/50&lt;/color&gt;". The
    /// "&lt;/color&gt;" closes the colour tag that _preFix opened.
    /// </summary>
    private void UpdateNumberText(int number)
    {
        txtFriendNumber.text = _preFix + number + "</color>" + _subFix;
    }

    /// <summary>
    /// Writes the same count to two labels: the rich-text search result line and the plain "found"
    /// message.
    /// </summary>
    private void UpdateResultSearch(int number)
    {
        txtResultSearch.text = _txtResultSearch + "<color=#533BED><i>" + number + " bạn</i></color>";
        txtFindResult.text = $"Tìm thấy {number} bạn";
    }

    private void HideAllPopups()
    {
        objSearch.SetActive(false);
        objShortSearch.SetActive(false);
        objBtnReturn.SetActive(false);
        popupListNull.SetActive(false);
        popupNoResult.SetActive(false);
        popupConfirmDelete.SetActive(false);
        popupAddFriendMessage.SetActive(false);
        popupSendGiftSuccess.SetActive(false);
    }

    /// <summary>
    /// Only disables the buttons and leaves them visible. HideAllBtn and the Show methods control
    /// visibility.
    /// </summary>
    private void SetInteractable()
    {
        btnRemoveMissFriend.interactable = false;
        btnQuickSendGift.interactable = false;
        btnQuickReceiveGift.interactable = false;
        btnRejectAll.interactable = false;
        btnAcceptAll.interactable = false;
        btnCancelAll.interactable = false;
    }

    #endregion

    #region Handle button

    private void OnClickFindFriend()
    {
        OnClickFindNewFriend();
    }

    /// <summary>
    /// Does nothing unless a target is set. The popup closes immediately, without waiting for the
    /// call. The current tab reloads on both success and failure, and only success raises
    /// SelfUnfriend.
    /// </summary>
    private void OnClickConfirmUnFriend()
    {
        if (_currentFriendData != null)
        {
            API.UnFriend(_currentFriendData.userId, () =>
            {
                ReloadData();
                Singleton<EventManager>.Instance.Notify(EventName.SelfUnfriend);
            }, ()=>
            {
                ReloadData();
            });
            popupConfirmDelete.SetActive(false);
        }
    }

    private void OnClickCancelUnFriend()
    {
        popupConfirmDelete.SetActive(false);
        ReloadData();
    }

    /// <summary>
    /// Dereferences _currentFriendData without a check, so SendAddFriendRequest must have set it
    /// first. The typed message is passed before the field is cleared, so the request still carries
    /// it.
    /// </summary>
    private void OnClickConfirmAddFriend()
    {
        API.SendFriendRequest(_currentFriendData.userId, ipfAddFriendMess.text, () =>
        {
            ShowScroller();
            ReloadData();
        }, () =>
        {
            ReloadData();
        });
        ipfAddFriendMess.text = string.Empty;
        popupAddFriendMessage.SetActive(false);
        objBtnReturn.SetActive(true);
    }

    /// <summary>
    /// Cancelling puts the search results back on screen with the return button, because the popup
    /// was opened on top of them.
    /// </summary>
    private void OnClickCancelAddFriend()
    {
        ipfAddFriendMess.text = string.Empty;
        popupAddFriendMessage.SetActive(false);
        ShowScroller();
        objBtnReturn.SetActive(true);
    }

    /// <summary>
    /// Hides the scroller before resetting to an empty search, so the cleared list is never shown.
    /// </summary>
    private void OnClickReFindFriend()
    {
        HideScroller();
        OnClickFindNewFriend();
    }

    /// <summary>
    /// Empty-list state shared by the three list tabs. It hides the scroller, the action buttons
    /// and the count, sets the result labels to 0 and hides the search bar.
    /// </summary>
    public void ShowPopupListNull()
    {
        HideAllPopups();
        HideScroller();
        HideAllBtn();
        HideFriendNumber();
        UpdateResultSearch(0);
        popupListNull.SetActive(true);
        friendSearch.SetActive(false);
    }

    /// <summary>
    /// Search returned nothing. The return button stays visible so the user can go back to the
    /// search field.
    /// </summary>
    public void ShowPopupNoResult()
    {
        HideAllPopups();
        HideAllBtn();
        UpdateResultSearch(0);
        popupNoResult.SetActive(true);
        objBtnReturn.SetActive(true);
        HideFriendNumber();
        HideScroller();
    }

    /// <summary>
    /// Shown when a search term is under three characters. The search panel stays open and the
    /// input gets an outline through ShowShortSearch.
    /// </summary>
    public void ShowPopupNotifyShortSearch()
    {
        HideAllPopups();
        objSearch.SetActive(true);
        ShowShortSearch(true);
        HideFriendNumber();
        HideScroller();
    }

    /// <summary>
    /// The warning box and the input's Outline component are toggled together, so the highlight
    /// always matches the warning.
    /// </summary>
    private void ShowShortSearch(bool isActive)
    {
        objShortSearch.SetActive(isActive);
        ipfSearch.GetComponent<Outline>().enabled = isActive;
    }

    /// <summary>
    /// Does not set _currentFriendData. OnClickConfirmUnFriend acts on whatever that field already
    /// holds.
    /// </summary>
    public void ShowPopupUnFriend(FriendData friendData)
    {
        HideAllPopups();
        txtPopupUnFriendTittle.text = $"Bạn có muốn xoá \n<b>{friendData.userName}</b> ?";
        popupConfirmDelete.SetActive(true);
    }

    public void SendAddFriendRequest(FriendData friendData)
    {
        HideAllPopups();
        popupAddFriendMessage.SetActive(true);
        txtPopupAddFriendTittle.text = $"Bạn có muốn gửi yêu cầu kết bạn cho \n{friendData.userName} ?";
        _currentFriendData = friendData;
        // Forces a layout pass so the popup resizes to the new title in the same frame, instead of
        // showing the old size for a frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectPopupAddFriendMessage);
    }

    /// <summary>
    /// Shows the gift type and the receiver's name in a success popup. It only changes the display
    /// and does not reload any list.
    /// </summary>
    public void ShowPopupSendGiftSuccess(Gift gift, FriendData friendData)
    {
        HideAllPopups();
        txtPopupSendGiftSuccess.text = $"Bạn đã tặng <color=#2AF6FF>{gift.GiftType}</color> cho " + $"" +
                                       $"\n<b><color=#2AF6FF>{friendData.userName}</color></b>";
        popupSendGiftSuccess.SetActive(true);
    }
    #endregion

    #region Data Method

    

    /// <summary>
    /// Re-runs the handler for the active tab, so the view always comes back from the server. On
    /// Find it repeats the search with the current input, so a term shorter than three characters
    /// shows the short-search notice instead.
    /// </summary>
    public void ReloadData()
    {
        switch (_tab)
        {
            case FriendTab.MyFriend:
                OnClickMyFriend();
                break;
            case FriendTab.MyReceive:
                OnClickFriendRequest();
                break;
            case FriendTab.MyRequest:
                OnClickSendRequest();
                break;
            case FriendTab.Find:
                OnClickSearch();
                break;
        }
    }

    /// <summary>
    /// Builds a fresh _data from new FriendData objects, one per entry, copying each listed field.
    /// The receive-gift button is only ever switched on here, never off, so OnClickMyFriend
    /// disables it before fetching. The count labels and the scroller update once, after the loop.
    /// </summary>
    private void LoadDataToScroll(List<FriendData> datas)
    {
        _data = new SmallList<FriendData>();
        for (int i = 0; i < datas.Count; i++)
        {
            _data.Add(new FriendData()
            {
                userName = datas[i].userName,
                userId = datas[i].userId,
                relationship = datas[i].relationship,
                nickName = datas[i].nickName,
                sentRequestAddFriendMessage = datas[i].sentRequestAddFriendMessage,
                level = datas[i].level,
                canSendGift = datas[i].canSendGift,
                isNewFriend = datas[i].isNewFriend,
                isNewRequest = datas[i].isNewRequest,
                UpdatedAt = datas[i].UpdatedAt,
                lastSelectedCharacterIndex = datas[i].lastSelectedCharacterIndex,
                fittings = datas[i].fittings,
                hasGiftDoNotReceived = datas[i].hasGiftDoNotReceived,
                
            });
            // One friend with unreceived gifts is enough to enable quick receive for the whole
            // list.
            if (datas[i].hasGiftDoNotReceived)
            {
                btnQuickReceiveGift.interactable = true;
            }
        }

        UpdateNumberText(_data.Count);
        UpdateResultSearch(_data.Count);
        scroller.ReloadData();
    }

    /// <summary>
    /// Resets the cell size to the default, so a tab that needs another size must set it after this
    /// call. On the add-friend tab it also opens the search panel and focuses the input. Every tab
    /// button is deselected before the chosen one is selected, so exactly one stays highlighted.
    /// </summary>
    private void DeActiveTabButtons(UIFriendTabButton btn)
    {
        SetCellViewSize(defaultCellSize);
        HideAllPopups();
        if (btn == btnAddFriend)
        {
            objSearch.SetActive(true);
            friendSearch.SetActive(true);
            ipfSearch.ActivateInputField();
            ipfSearch.Select();
        }
        
        btnMyFriend.OnDeselected();
        btnFriendRequest.OnDeselected();
        btnAddFriend.OnDeselected();
        btnSendRequest.OnDeselected();
        btn.OnSelected();
    }

    /// <summary>
    /// Linear search by userId. If more than one entry matches, the last one wins. If none match,
    /// the previous _currentFriendData is kept.
    /// </summary>
    public void SetCurrentFriendData(FriendData data)
    {
        foreach (var friend in _friendDatas)
        {
            if (friend.userId == data.userId)
            {
                _currentFriendData = friend;
            }
        }
    }

    

    /// <summary>
    /// Hides the action buttons of every tab. Each tab load then shows only its own set.
    /// </summary>
    public void HideAllBtn()
    {
        btnRemoveMissFriend.gameObject.SetActive(false);
        btnQuickSendGift.gameObject.SetActive(false);
        btnQuickReceiveGift.gameObject.SetActive(false);
        btnRejectAll.gameObject.SetActive(false);
        btnAcceptAll.gameObject.SetActive(false);
        btnCancelAll.gameObject.SetActive(false);
    }

    public void ShowBtnMyFriend()
    {
        btnRemoveMissFriend.gameObject.SetActive(true);
        btnQuickSendGift.gameObject.SetActive(true);
        btnQuickReceiveGift.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads _data.Count, so it must run after LoadDataToScroll. It only enables buttons and never
    /// disables them.
    /// </summary>
    public void ShowBtnFriendRequest()
    {
        btnRejectAll.gameObject.SetActive(true);
        btnAcceptAll.gameObject.SetActive(true);
        if (_data.Count > 0)
        {
            btnRejectAll.interactable = true;
            btnAcceptAll.interactable = true;
        }
    }

    /// <summary>
    /// Find uses the taller scrollerExpand height and every other tab uses scrollerCollab, so _tab
    /// must be set before this call.
    /// </summary>
    private void SetSizeScrollFriend()
    {
        if (_tab == FriendTab.Find)
        {
            var height = scrollerExpand.rect.height;
            scrollerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
        else
        {
            var height = scrollerCollab.rect.height;
            scrollerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
    }

    #endregion

    #region Event ui method

    /// <summary>
    /// The stored text is trimmed, but the cancel button follows the untrimmed value. Any edit
    /// hides the short-search warning.
    /// </summary>
    private void OnEditSearch(string s)
    {
        ipfSearch.text = s.Trim();
        if (!string.IsNullOrEmpty(s))
        {
            btnCancelSearch.gameObject.SetActive(true);
        }
        else
        {
            btnCancelSearch.gameObject.SetActive(false);
        }
        ShowShortSearch(false);
    }

    /// <summary>
    /// When the message grows taller than the text area, the last character is removed. Input
    /// therefore stops at the point where it would overflow the box.
    /// </summary>
    private void OnEditAddFriendMess(string s)
    {
        if (ipfAddFriendMess.preferredHeight > ipfAddFriendMess.textComponent.rectTransform.rect.height)
        {
            ipfAddFriendMess.text = s.Substring(0, s.Length-1);
        }
    }

    /// <summary>
    /// Removes the scene named "Friend". If the daily quest asked to be reopened, it opens the
    /// quest panel and clears that flag.
    /// </summary>
    private void OnClickBack()
    {
        Singleton<SceneBase>.Instance.RemoveScene("Friend");
        if (DailyQuest.IsOpenAgain)
        {
            UIGlobal.Instance.OnClickQuest();
            DailyQuest.IsOpenAgain = false;
        }
    }

    /// <summary>
    /// Quick receive is disabled before the fetch, so only LoadDataToScroll can enable it again,
    /// and only when a friend has an unreceived gift.
    /// </summary>
    private void OnClickMyFriend()
    {
        title.text = "Bạn bè";
        _preFix = "Bạn bè: <color=#158F9A>";
        _subFix = "<color=#158F9A>/50</color>";
        _tab = FriendTab.MyFriend;
        SetSizeScrollFriend();
        DeActiveTabButtons(btnMyFriend);
        HideAllPopups();
        btnQuickReceiveGift.interactable = false;
        API.GetFriendList((res) =>
        {
            foreach (var f in res.data)
            {
                Singleton<SocketDataManager>.Instance.AddUserOffline(f.userId,f.userName,f.level, f.fittings, f.indexAvatarFrame);
            }
            // Clear empties the previous list object, and then the field is pointed at the new
            // response list.
            _friendDatas.Clear();
            _friendDatas = res.data;
            // An empty friend list still shows the count, set to 0, which ShowPopupListNull had
            // hidden.
            if (_friendDatas.Count == 0)
            {
                ShowPopupListNull();
                UpdateNumberText(0);
                ShowFriendNumber();
            }
            else
            {
                HideAllBtn();
                ShowBtnMyFriend();
                ShowFriendNumber();
                ShowScroller();
                LoadDataToScroll(_friendDatas);
            }

            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    private void OnClickClosePopupShortSearch()
    {
        objShortSearch.SetActive(false);
        ipfSearch.ActivateInputField();
        ipfSearch.Select();
    }

    /// <summary>
    /// Received-request tab. Its cells are taller, because each row holds accept and reject
    /// actions.
    /// </summary>
    private void OnClickFriendRequest()
    {
        
        title.text = "Lời mời";
        _preFix = "Lời mời: <color=#158F9A>";
        _subFix = "<color=#158F9A>/50</color>";
        _tab = FriendTab.MyReceive;
        SetSizeScrollFriend();
        DeActiveTabButtons(btnFriendRequest);
        // Must come after DeActiveTabButtons, which resets the cell size to the default.
        SetCellViewSize(bigCellSize);
        HideAllPopups();
        
        API.GetFriendReceiveList((res) =>
        {
            foreach (var f in res.data)
            {
                Singleton<SocketDataManager>.Instance.AddUserOffline(f.userId,f.userName,f.level, f.fittings, f.indexAvatarFrame);
            }
            _friendDatas.Clear();
            _friendDatas = res.data;
            if (_friendDatas.Count == 0)
            {
                ShowPopupListNull();
            }
            else
            {
                HideAllBtn();
                LoadDataToScroll(_friendDatas);
                // Runs after LoadDataToScroll so that _data.Count is current when the bulk buttons
                // are enabled.
                ShowBtnFriendRequest();
                ShowFriendNumber();
                ShowScroller();
            }

            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    /// <summary>
    /// Sent-request tab. Its only bulk action is cancelling every outgoing request.
    /// </summary>
    private void OnClickSendRequest()
    {
        title.text = "Đã gửi";
        _preFix = "Đã gửi: <color=#158F9A>";
        _subFix = "<color=#158F9A>/50</color>";
        _tab = FriendTab.MyRequest;
        SetSizeScrollFriend();
        DeActiveTabButtons(btnSendRequest);
        HideAllPopups();
        API.GetFriendRequestList((res) =>
        {
            foreach (var f in res.data)
            {
                Singleton<SocketDataManager>.Instance.AddUserOffline(f.userId,f.userName,f.level, f.fittings, f.indexAvatarFrame);
            }
            _friendDatas.Clear();
            _friendDatas = res.data;
            if (_friendDatas.Count == 0)
            {
                ShowPopupListNull();
            }
            else
            {
                HideAllBtn();
                ShowFriendNumber();
                ShowScroller();
                btnCancelAll.gameObject.SetActive(true);
                LoadDataToScroll(_friendDatas);
                if (_data.Count > 0)
                {
                    btnCancelAll.interactable = true;
                }
            }
            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    /// <summary>
    /// Clears _data and reloads the scroller so no cells from the previous tab remain. The count is
    /// reset to 0 with a /10 suffix, and the scroller stays hidden until a search returns results.
    /// </summary>
    private void OnClickFindNewFriend()
    {
        _tab = FriendTab.Find;
        SetSizeScrollFriend();

        title.text = "Tìm kiếm";
        DeActiveTabButtons(btnAddFriend);
        _data.Clear();
        scroller.ReloadData();
        _preFix = "Tìm bạn: <color=#158F9A>";
        _subFix = "<color=#158F9A>/10</color>";
        UpdateNumberText(0);
        ipfSearch.text = string.Empty;
        friendSearch.SetActive(true);
        HideFriendNumber();
        HideAllBtn();
        HideScroller();
    }

    /// <summary>
    /// The three-character minimum applies only on the Find tab. For example, "ab" shows the notice
    /// and makes no call, while "abc" searches. This path never hides the loading overlay.
    /// </summary>
    private void OnClickSearch()
    {
        if (_tab == FriendTab.Find && ipfSearch.text.Length < 3)
        {
            ShowPopupNotifyShortSearch();
        }
        else
        {
            _preFix = "Tìm bạn: <color=#158F9A>";
            _subFix = "<color=#158F9A>/10</color>";
            API.GetFriendSearchList(ipfSearch.text, (res) =>
            {
                foreach (var f in res.data)
                {
                    Singleton<SocketDataManager>.Instance.AddUserOffline(f.userId, f.userName, f.level, f.fittings, f.indexAvatarFrame);
                }
                // Replaced without Clear, unlike the tab loads, so the old list object is left as
                // it was.
                _friendDatas = res.data;
                if (_friendDatas.Count == 0)
                {
                    ShowPopupNoResult();
                }
                else
                {
                    HideAllPopups();
                    objBtnReturn.SetActive(true);
                    ShowScroller();
                    LoadDataToScroll(_friendDatas);
                }
            });
        }
    }

    /// <summary>
    /// Clears the term and refocuses the input so the user can type again at once.
    /// </summary>
    private void OnClickCancelSearch()
    {
        btnCancelSearch.gameObject.SetActive(false);
        ipfSearch.text = "";
        HideFriendNumber();
        ipfSearch.ActivateInputField();
        ipfSearch.Select();
    }

    /// <summary>
    /// Sends one reject call per entry. Each success callback captures its own copy of the index,
    /// and only the one for the last index reloads the tab. For example, with three requests only
    /// the callback for index 2 reloads, and failures do nothing.
    /// </summary>
    private void OnClickRejectAll()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        for (var i = 0; i < _friendDatas.Count; i++)
        {
            var id = i;
            API.DeleteFriendRequest(_friendDatas[i], () =>
            {
                if (id == _friendDatas.Count-1)
                {
                    ReloadData();
                }
            }, ()=>{});
        }
    }

    /// <summary>
    /// Same pattern as reject-all: one accept call per request, with the success callback for the
    /// last index reloading the tab.
    /// </summary>
    private void OnClickAcceptAll()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        for (var i = 0; i < _friendDatas.Count; i++)
        {
            var id = i;
            API.AcceptFriend(_friendDatas[i], () =>
            {
                if (id == _friendDatas.Count - 1)
                {
                    ReloadData();   
                }
            }, ()=>{});
        }
    }

    /// <summary>
    /// Same pattern for sent requests: one cancel call per entry, with a reload after the last
    /// index succeeds.
    /// </summary>
    private void OnClickCancelAll()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        for (var i = 0; i < _friendDatas.Count; i++)
        {
            var id = i;
            API.CancelFriendRequest(_friendDatas[i], () =>
            {
                if (id == _friendDatas.Count - 1)
                {
                    ReloadData();
                }
            }, ()=>{});
        }
    }

    /// <summary>
    /// Leaves the results or the no-result popup and returns to an empty, focused search field with
    /// the scroller hidden.
    /// </summary>
    private void OnReturnToSearch()
    {
        popupNoResult.SetActive(false);
        objBtnReturn.SetActive(false);
        ipfSearch.text = string.Empty;
        objSearch.SetActive(true);
        ipfSearch.ActivateInputField();
        ipfSearch.Select();
        HideScroller();
    }

    /// <summary>
    /// Shows the loading overlay, and once the gifts are received reloads the friend tab, which
    /// also hides the overlay and re-checks gift flags.
    /// </summary>
    private async void OnClickQuickReceiveGift()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        API.ReceiveGifts(() =>
        {
            OnClickMyFriend();
        });
    }

    private void OnClickCloseSendGiftSuccess()
    {
        popupSendGiftSuccess.SetActive(false);
    }

    /// <summary>
    /// Public entry point that refreshes the friend tab, which resets the quick-receive button from
    /// fresh data.
    /// </summary>
    public void HandleQuickReceiveSuccess()
    {
        OnClickMyFriend();
    }

    private void HideFriendNumber()
    {
        friendNumber.SetActive(false);
    }

    private void ShowFriendNumber()
    {
        friendNumber.SetActive(true);
    }

    private void ShowScroller()
    {
        scroller.gameObject.SetActive(true);
    }

    private void HideScroller()
    {
        scroller.gameObject.SetActive(false);
    }

    #endregion

    #region Impliment EnhancedScroller Handler

    /// <summary>
    /// The cell count always follows _data, so the scroller must be reloaded after _data changes.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    /// <summary>
    /// Every row has the same height, whatever dataIndex is. The size is chosen per tab through
    /// SetCellViewSize.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _cellSize;
    }

    private void SetCellViewSize(int size)
    {
        _cellSize = size;
    }

    /// <summary>
    /// Takes a recycled or new view built from cellPrefab, casts it to UIFriendCellView, names it
    /// by index and binds it to the matching _data entry.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cellView = scroller.GetCellView(cellPrefab) as UIFriendCellView;
        cellView.name = "Friend " + dataIndex;
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }

    #endregion
    
    /// <summary>
    /// Logs the event as JSON. While the search panel is open on the Find tab it returns early, so
    /// live results are not replaced. Otherwise it reloads the current tab. The next four handlers
    /// follow the same rule.
    /// </summary>
    public void AcceptAddFriendHandler(SslSocket.ResponseDTO.FriendResponse friendResponse)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- AcceptAddFriendHandler " + JsonConvert.SerializeObject(friendResponse));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        ReloadData();
    }

    public void AddFriendHandler(SslSocket.ResponseDTO.FriendResponse friendResponse)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- AddFriendHandler " + JsonConvert.SerializeObject(friendResponse));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        ReloadData();
    }

    public void CancelAddFriendHandler(SslSocket.ResponseDTO.FriendResponse friendResponse)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- CancelAddFriendHandler " + JsonConvert.SerializeObject(friendResponse));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        ReloadData();
    }

    public void DeclineAddFriendHandler(SslSocket.ResponseDTO.FriendResponse friendResponse)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- DeclineAddFriendHandler " + JsonConvert.SerializeObject(friendResponse));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        ReloadData();
    }

    public void UnfriendHandler(SslSocket.ResponseDTO.FriendResponse friendResponse)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- UnfriendHandler " + JsonConvert.SerializeObject(friendResponse));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        ReloadData();
    }

    /// <summary>
    /// Same early return during search. Otherwise it passes the sender's id to EventManager
    /// listeners and enables quick receive without reloading the list.
    /// </summary>
    public void NewGift(NewGift newGift)
    {
        CustomLogger.LogErrorOfOther("NEWSOCKET --- NewGift " + JsonConvert.SerializeObject(newGift));
        if (_tab == FriendTab.Find && objSearch.activeInHierarchy)
        {
            return;
        }
        
        Singleton<EventManager>.Instance.Notify(EventName.NewGift, newGift.UserId);
        btnQuickReceiveGift.interactable = true;
    }
}
