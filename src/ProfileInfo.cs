/*
 * Drives the profile panel: Init fills the avatar, description, account details, a horizontally
 * scrolled inventory strip and the trophy slots from ProfileManager's current data, and button
 * handlers then edit the description and email, copy the id, step the inventory scroll and handle
 * friend actions. When the viewed profile is not the player's own, SetUpIU asks the friend search
 * API for that player and keeps the match in _friendData, which the cancel-request and chat
 * handlers reuse later. Description edits are checked against, and written back to, Config's
 * cached user info, so Cancel restores the last saved text. Update closes an open description edit
 * when a click lands on no object in layer 15.
 */
using Common;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProfileInfo : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI txtLevel;
    [SerializeField] private TMPro.TextMeshProUGUI txtDisplayName;
    [SerializeField] private TMPro.TextMeshProUGUI txtUserName;
    [SerializeField] private TMPro.TextMeshProUGUI txtId;
    [SerializeField] private TMPro.TextMeshProUGUI txtTitleItemInventory;
    [SerializeField] private InputField ipfDes;
    [SerializeField] private TMPro.TMP_InputField ipfPass;
    [SerializeField] private TMPro.TMP_InputField ipfMail;
    [SerializeField] private ProfileInventoryItem profileInventoryItem;
    [SerializeField] private Transform contentItemInventory;
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private RectTransform transItemInventory;
    [HeaderAttribute("List")]
    [SerializeField] private List<TrophySelectItem> tropySelectItems;
    [HeaderAttribute("GameObjet")]
    [SerializeField] private GameObject objDetaiInfo;
    [SerializeField] private GameObject objTrophies;
    [SerializeField] private GameObject objInventoryItem;
    [SerializeField] private GameObject objLike;
    [HeaderAttribute("Image")]
    [SerializeField] private Image imgHeadAvatar;
    [SerializeField] private Image imgBodyAvatar;
    [SerializeField] private Image imgWingsAvatar;
    [SerializeField] private Image imgBannerAvatar;
    [HeaderAttribute("Button")]
    [SerializeField] private Button btnCancelDes;
    [SerializeField] private Button btnCancelChangeFrame;
    [SerializeField] private Button btnSaveDes;
    [SerializeField] private Button btnEditDes;
    [SerializeField] private Button btnChat;
    [SerializeField] private Button btnAddFriend;
    [SerializeField] private Button btnCancelAddFriend;
    [SerializeField] private Button btnEditMail;
    [SerializeField] private Button btnSaveMail;
    [SerializeField] private Button btnCancelMail;
    [SerializeField] private Button btnEditPass;
    [SerializeField] private Button btnCopyId;
    [SerializeField] private Button btnNextItem;
    [SerializeField] private Button btnPrevItem;
    [SerializeField] private Button btnChangeFrame;
    [SerializeField] private UITrophySelect trophySelect;
    [SerializeField] private ListImgFrame imageFrames;
    [SerializeField] private PopupFrame popup;
    [SerializeField] private AvatarDisplay avatar;
    [SerializeField] private GraphicRaycaster m_Raycaster;
    private PointerEventData m_PointerEventData;
    private EventSystem m_EventSystem;
    /// <summary>
    /// Scrollbar step for one Prev/Next click, set by SetDistanceEachItem; stays 0 when every item
    /// fits in the view.
    /// </summary>
    private float _distanceEachItem;
    /// <summary>
    /// Counts scrollbar value changes so that OnChangeScroll ignores the first two.
    /// </summary>
    private int _countChanged;
    /// <summary>
    /// Search result for the viewed player; stays null on the player's own profile or when the
    /// search finds no matching id.
    /// </summary>
    private FriendData _friendData;
    private int Relationship;
    public int IndexFrame { get; set; }

    /// <summary>
    /// The description handler is cleared before it is added, so a repeated Start cannot attach it
    /// twice.
    /// </summary>
    private void Start()
    {
        _countChanged = 0;
        btnEditDes.onClick.AddListener(OnClickEditDes);
        btnSaveDes.onClick.AddListener(OnClickSaveDes);
        btnCancelDes.onClick.AddListener(OnClickCancelDes);
        btnEditMail.onClick.AddListener(OnClickEditMail);
        btnSaveMail.onClick.AddListener(OnClickSaveMail);
        btnCancelMail.onClick.AddListener(OnClickCancelEditMail);
        btnCancelChangeFrame.onClick.AddListener(OnClickCancelChangeFrame);
        btnCopyId.onClick.AddListener(OnClickCopyId);
        btnNextItem.onClick.AddListener(OnClickNextItem);
        btnPrevItem.onClick.AddListener(OnClickPrevItem);
        btnChat.onClick.AddListener(OnClickPrivateChat);
        btnAddFriend.onClick.AddListener(OnclickAddfriend);
        btnCancelAddFriend.onClick.AddListener(OnclickCancelAddfriend);

        scrollbar.onValueChanged.AddListener(delegate (float x) {
            OnChangeScroll(x);
        });

        ipfDes.onValueChange.RemoveAllListeners();
        ipfDes.onValueChange.AddListener(OnChaneValueIpfDes);
    }

    /// <summary>
    /// Strips HTML tags on each edit; SetTextWithoutNotify writes the cleaned text back without
    /// firing this handler again.
    /// </summary>
    private void OnChaneValueIpfDes(string des)
    {
        ipfDes.SetTextWithoutNotify(Utils.RemoveHtmlTags(des));
    }

    /// <summary>
    /// Runs only while the description cancel button is visible, which is the edit state that
    /// OnClickEditDes sets up.
    /// </summary>
    public void Update()
    {
        if (Input.GetMouseButtonDown(0) && btnCancelDes.gameObject.activeInHierarchy)
        {
            //Set up the new Pointer Event
            m_PointerEventData = new PointerEventData(m_EventSystem);
            //Set the Pointer Event Position to that of the mouse position
            m_PointerEventData.position = Input.mousePosition;

            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();

            //Raycast using the Graphics Raycaster and mouse click position
            m_Raycaster.Raycast(m_PointerEventData, results);

            // A click counts as inside the edit area only when at least one UI hit is on layer 15;
            // any other click cancels the edit and restores the saved text.
            bool isPopup = results.Select(x => x.gameObject.layer).Contains(15);

            if (!isPopup)
            {
                OnClickCancelDes();
            }
        }
    }

    /// <summary>
    /// SetUpIU runs before ResetData, so ResetInputField hides the cancel button again even on the
    /// player's own profile. SetItemShow runs before the steps that read ProfileManager's item
    /// list.
    /// </summary>
    public void Init()
    {
        SetUpIU();
        ResetData();
        ProfileManager.Instance.SetItemShow();

        SetCommonInfo();
        SetDetaislInfo();
        SetItemInfoShow();
        SetDistanceEachItem();
        SetButton();
        ShowTrophyItems();
    }


    #region UIData

    /// <summary>
    /// Only the player's own profile gets the inventory and description editing. For another player
    /// the friend buttons wait on the asynchronous search and keep their previous state until the
    /// callback runs.
    /// </summary>
    private void SetUpIU()
    {
        HidePopupFrame();
        if (ProfileManager.Instance.IsMyProfile)
        {
            objInventoryItem.SetActive(true);
            btnEditDes.gameObject.SetActive(true);
            btnCancelDes.gameObject.SetActive(true);
        }
        else
        {
            objInventoryItem.SetActive(false);
            btnEditDes.gameObject.SetActive(false);
            btnCancelDes.gameObject.SetActive(false);
            API.GetFriendSearchList(ProfileManager.Instance.OtherInfo.displayName, data =>
            {
                // The search is by display name, so the viewed player is picked out by id; without
                // it the buttons stay as they were.
                _friendData = data.data.Find(f => f.userId == ProfileManager.Instance.OtherInfo.id);
                if (_friendData == null) return;
                Relationship = _friendData.relationship;
                ProfileManager.Instance.Relationship = Relationship;
                SetUpButtonFriend();
            });
        }
    }

    /// <summary>
    /// Relationship 0 shows Add Friend, 1 shows Cancel Request and 3 shows Chat. Any other value
    /// leaves all three buttons as they were.
    /// </summary>
    public void SetUpButtonFriend()
    {
        if (ProfileManager.Instance.Relationship == 0)
        {
            btnAddFriend.gameObject.SetActive(true);
            btnCancelAddFriend.gameObject.SetActive(false);
            btnChat.gameObject.SetActive(false);
        }
        else if (ProfileManager.Instance.Relationship == 1)
        {
            btnAddFriend.gameObject.SetActive(false);
            btnCancelAddFriend.gameObject.SetActive(true);
            btnChat.gameObject.SetActive(false);
        }
        else if (ProfileManager.Instance.Relationship == 3)
        {
            btnAddFriend.gameObject.SetActive(false);
            btnCancelAddFriend.gameObject.SetActive(false);
            btnChat.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old inventory cells are still children
    /// while Init adds the new ones in the same frame.
    /// </summary>
    public void ResetData()
    {
        ResetInputField();
        var ItemInventory = contentItemInventory.GetComponentsInChildren<ProfileInventoryItem>();
        if (ItemInventory != null)
        {
            foreach (var item in ItemInventory)
            {
                Destroy(item.gameObject);
            }
        }
    }

    void ResetInputField()
    {
        btnEditPass.gameObject.SetActive(false);
        btnEditMail.gameObject.SetActive(false);
        btnSaveMail.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);
        ipfDes.interactable = false;
        ipfMail.interactable = false;
        ipfPass.interactable = false;
    }

    void SetCommonInfo()
    {
        SetAvatar();
        SetDes();
    }

    void SetDetaislInfo()
    {
        SetUserName();
        SetEmail();
        SetId();
        SetPass();
    }

    /// <summary>
    /// An empty email is swapped for placeholder text and the edit button is shown so the player
    /// can fill it in.
    /// </summary>
    void SetIconEditMail()
    {
        if (ipfMail.text.IsNullOrEmpty())
        {
            ipfMail.text = "Chưa cập nhật";
            btnEditMail.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pads the strip with blank cells up to NUMBERITEMVIEW. With a view size of 5 and 2 items, it
    /// makes 2 filled cells and 3 blanks. With 5 or more items, it makes one cell per item and no
    /// blanks.
    /// </summary>
    void SetItemInfoShow()
    {
        List<ItemInfo> itemsInventory = ProfileManager.Instance.ItemInfoShows;

        txtTitleItemInventory.text = $"Vật phẩm ({itemsInventory.Count})";

        if (itemsInventory.Count < ProfileManager.NUMBERITEMVIEW)
        {
            for (int i = 0; i < ProfileManager.NUMBERITEMVIEW; i++)
            {
                if (i < itemsInventory.Count)
                {
                    InitProfileInventoryItem(itemsInventory[i]);
                }
                else
                {
                    InitProfileInventoryItemBlank();
                }
            }
        }
        else
        {
            for (int i = 0; i < itemsInventory.Count; i++)
            {
                InitProfileInventoryItem(itemsInventory[i]);
            }
        }
    }

    void InitProfileInventoryItem(ItemInfo data)
    {
        var Item = Instantiate(profileInventoryItem, contentItemInventory);
        Item.Init(data);
    }

    void InitProfileInventoryItemBlank()
    {
        var Item = Instantiate(profileInventoryItem, contentItemInventory);
        Item.Init();
    }

    /// <summary>
    /// Trophy slots past the end of the trophy list are set up with null and the flag true; extra
    /// trophies beyond the slot count are not shown.
    /// </summary>
    public void ShowTrophyItems()
    {
        List<BEAchievementDto> trophies = ProfileManager.Instance.ListTrophy;

        for (int i = 0; i < tropySelectItems.Count; i++)
        {
            var Item = tropySelectItems[i];

            if (i >= trophies.Count)
            {

                Item.Init(null, true);
                continue;
            }

            Item.Init(trophies[i]);
        }
    }

    /// <summary>
    /// The expression reduces to 1 / (count − NUMBERITEMVIEW), so each click moves one item's share
    /// of the normalized 0–1 scrollbar. With 8 items and a view of 5, the step is 1/3, and three
    /// Next clicks take the value from 0 to 1.
    /// </summary>
    void SetDistanceEachItem()
    {
        int count = ProfileManager.Instance.ItemInfoShows.Count;
        float NumberOfitem = ProfileManager.NUMBERITEMVIEW;
        float width = transItemInventory.rect.width;

        if (count > NumberOfitem)
        {
            _distanceEachItem = width / ((count - NumberOfitem) * width);
        }
        else
        {
            _distanceEachItem = 0;
        }
    }

    /// <summary>
    /// The strip always starts at the left, so Prev starts hidden. Next is shown only when items
    /// overflow the view.
    /// </summary>
    void SetButton()
    {
        if (ProfileManager.Instance.ItemInfoShows.Count > ProfileManager.NUMBERITEMVIEW)
        {
            HideButtonPrev();
            ShowButtonNext();
        }
        else
        {
            HideButtonPrev();
            HideButtonNext();
        }
    }

    void ShowButtonNext()
    {
        btnNextItem.gameObject.SetActive(true);
    }

    void HideButtonNext()
    {
        btnNextItem.gameObject.SetActive(false);
    }

    void ShowButtonPrev()
    {
        btnPrevItem.gameObject.SetActive(true);
    }

    void HideButtonPrev()
    {
        btnPrevItem.gameObject.SetActive(false);
    }

    void ShowPopupFrame()
    {
        popup.gameObject.SetActive(true);
    }

    void HidePopupFrame()
    {
        popup.gameObject.SetActive(false);
    }



    /// <summary>
    /// ValueChangeCheck removes newlines before the text is sent, so the stored description is a
    /// single line.
    /// </summary>
    public void ChangeDescription()
    {
        var userStatistic = new UserStatistic();
        userStatistic.description = ipfDes.text;

        ValueChangeCheck();

        API.ChangeUserStatistic(userStatistic);
    }

    /// <summary>
    /// Builds a UserStatistic holding only the email field.
    /// </summary>
    public void ChangeMail()
    {
        var userStatistic = new UserStatistic();
        userStatistic.email = ipfMail.text;
    }

    public void ValueChangeCheck()
    {
        if (ipfDes.text.Contains("\n"))
        {
            ipfDes.text = ipfDes.text.Replace("\n", "");
        }
    }
    #endregion

    #region ShowPopup
    public void ShowTrophySelect()
    {
        trophySelect.Init();
    }
    #endregion;

    #region UIPopupTrophySelect
    /// <summary>
    /// A selected trophy offers Cancel, and an unselected one offers Select, never both.
    /// </summary>
    public void CheckUIButtonTrophy(bool isSelected)
    {
        if (isSelected)
        {
            trophySelect.SetActionButtonbtnCancel(true);
            trophySelect.SetActionButtonbtnSelect(false);
        }
        else
        {
            trophySelect.SetActionButtonbtnCancel(false);
            trophySelect.SetActionButtonbtnSelect(true);
        }
    }

    public void HideUIButtonTrophy()
    {
        trophySelect.SetActionButtonbtnCancel(false);
        trophySelect.SetActionButtonbtnSelect(false);
    }

    public TropyItem GetTropyItem(string id)
    {
        return trophySelect.GetTropyItem(id);
    }
    #endregion

    #region InitData
    void SetDisplayName()
    {
        txtDisplayName.text = ProfileManager.Instance.ProfileInfo.displayName;
    }

    void SetLevel()
    {
        txtLevel.text = "Lv " + ProfileManager.Instance.ProfileInfo.level.ToString();
    }

    void SetAvatar()
    {
        var userInfo = ProfileManager.Instance.ProfileInfo;
        avatar.Initialized(false, userInfo.id, userInfo.displayName, userInfo.level, ProfileManager.Instance.SkinCurrentUser);
    }

    /// <summary>
    /// An empty stored description is shown as default greeting text instead of an empty field.
    /// </summary>
    void SetDes()
    {
        if (string.IsNullOrEmpty(ProfileManager.Instance.ProfileInfo.description))
        {
            ipfDes.text = "Xin chào mọi người!!!";
        }
        else
        {
            ipfDes.text = ProfileManager.Instance.ProfileInfo.description;
        }

    }

    void SetUserName()
    {
        txtUserName.text = ProfileManager.Instance.ProfileInfo.userName;
    }

    /// <summary>
    /// Another player's profile gets FakeEmail, masked as a password field. Text longer than 12
    /// characters is cut to its first 9 plus "...", so a 16-character address becomes 12
    /// characters.
    /// </summary>
    void SetEmail()
    {
        if (!ProfileManager.Instance.IsMyProfile)
        {
            ipfMail.text = ProfileManager.Instance.FakeEmail;
            ipfMail.contentType = TMPro.TMP_InputField.ContentType.Password;
        }
        else
        {
            ipfMail.contentType = TMPro.TMP_InputField.ContentType.Standard;
            ipfMail.text = ProfileManager.Instance.ProfileInfo.email;
        }

        if (ipfMail.text.Length > 12)
        {
            ipfMail.text = ipfMail.text.Substring(0, 9) + "...";
        }
        SetIconEditMail();
    }

    void SetId()
    {
        txtId.text = ProfileManager.Instance.ProfileInfo.id;
    }

    void SetPass()
    {
        ipfPass.text = ProfileManager.Instance.FakePassword;
    }
    #endregion

    #region UIEvent
    /// <summary>
    /// Value changes before the third one are only counted and do not touch the buttons. After
    /// that, Prev hides near 0 (≤ 0.01) and Next hides near 1 (≥ 0.99), with both shown in between.
    /// </summary>
    void OnChangeScroll(float value)
    {
        if (ProfileManager.Instance.ItemInfoShows.Count > ProfileManager.NUMBERITEMVIEW)
        {
            if (_countChanged >= 2)
            {
                if (value <= 0.01)
                {
                    HideButtonPrev();
                }
                else
                {
                    ShowButtonPrev();
                }

                if (value >= 0.99)
                {
                    HideButtonNext();
                }
                else
                {
                    ShowButtonNext();
                }
            }
        }
        _countChanged++;
    }

    /// <summary>
    /// IndexFrame keeps the chosen frame's index for other code to read; only the wing and banner
    /// images change here.
    /// </summary>
    public void ChangeFrameAvatar(Sprite wing, Sprite banner, int index)
    {
        imgWingsAvatar.sprite = wing;
        imgBannerAvatar.sprite = banner;
        IndexFrame = index;
    }

    /// <summary>
    /// Compares against Config's cached description, which OnClickSaveDes updates, so the result is
    /// true only for unsaved edits.
    /// </summary>
    public bool IsChangeDescription()
    {
        if (Config.Instance.UserInfo.description != ipfDes.text)
        {
            return true;
        }
        return false;
    }

    public bool ValidateEmail(string email)
    {
        string pattern = "^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,}$";
        return Regex.Match(email, pattern).Success;
    }

    void OnClickEditDes()
    {
        ipfDes.interactable = true;
        ipfDes.image.enabled = true;
        btnEditDes.gameObject.SetActive(false);
        btnSaveDes.gameObject.SetActive(true);
        btnCancelDes.gameObject.SetActive(true);
        ipfDes.Select();
    }

    /// <summary>
    /// The text is sent before the empty check. An empty save therefore sends an empty description,
    /// while the field and the Config cache get the default greeting.
    /// </summary>
    void OnClickSaveDes()
    {
        ipfDes.interactable = false;
        ipfDes.image.enabled = false;
        btnEditDes.gameObject.SetActive(true);
        btnSaveDes.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);
        ChangeDescription();
        if (string.IsNullOrEmpty(ipfDes.text))
        {
            ipfDes.text = "Xin chào mọi người!!!";
        }

        Config.Instance.UserInfo.description = ipfDes.text;
    }

    void OnClickCancelDes()
    {
        ipfDes.interactable = false;
        ipfDes.image.enabled = false;
        btnEditDes.gameObject.SetActive(true);
        btnSaveDes.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(Config.Instance.UserInfo.description))
        {
            ipfDes.text = Config.Instance.UserInfo.description;
        }
        else
        {
            ipfDes.text = "Xin chào mọi người!!!";
        }
    }

    void OnClickEditMail()
    {
        ipfMail.interactable = true;
        ipfMail.image.enabled = true;
        btnEditMail.gameObject.SetActive(true);
        btnSaveMail.gameObject.SetActive(true);
        btnCancelMail.gameObject.SetActive(true);
        ipfMail.Select();
    }

    /// <summary>
    /// Validation runs on the full text before it is shortened. An invalid address empties the
    /// field, and a valid one longer than 12 characters is shortened for display.
    /// </summary>
    void OnClickSaveMail()
    {
        ipfMail.interactable = false;
        btnEditMail.gameObject.SetActive(true);
        btnSaveMail.gameObject.SetActive(false);
        btnCancelMail.gameObject.SetActive(false);

        ChangeMail();

        if (ValidateEmail(ipfMail.text))
        {
            Debug.Log("Email hợp lệ");
        }
        else
        {
            ipfMail.text = "";
            Debug.Log("Email không hợp lệ");
        }

        if (ipfMail.text.Length > 12)
        {
            ipfMail.text = ipfMail.text.Substring(0, 9) + "...";
        }
    }

    /// <summary>
    /// Restores the email cached in Config, not a shortened or placeholder value.
    /// </summary>
    void OnClickCancelEditMail()
    {
        ipfMail.interactable = false;
        btnEditMail.gameObject.SetActive(true);
        btnSaveMail.gameObject.SetActive(false);
        btnCancelMail.gameObject.SetActive(false);
        ipfMail.text = Config.Instance.UserInfo.email;
        Debug.Log("Cancel Mail");
    }

    void OnClickCancelChangeFrame()
    {
        HidePopupFrame();

        btnCancelChangeFrame.gameObject.SetActive(false);
        btnCancelChangeFrame.interactable = false;
        btnChangeFrame.interactable = true;
    }

    /// <summary>
    /// Shows the frame popup and enables its cancel button; OnClickCancelChangeFrame reverses both.
    /// </summary>
    void OnClickChangeFrame()
    {
        ShowPopupFrame();

        btnCancelChangeFrame.gameObject.SetActive(true);
        btnCancelChangeFrame.interactable = true;
    }

    /// <summary>
    /// TextEditor.Copy puts the selected text, here the whole id, on the system clipboard.
    /// </summary>
    void OnClickCopyId()
    {
        TextEditor textEditor = new TextEditor
        {
            text = txtId.text
        };
        textEditor.SelectAll();
        textEditor.Copy();
    }


    #endregion;
    /// <summary>
    /// The popup works from OtherInfo. Redrawing the buttons here uses the relationship value
    /// already stored, because nothing changes it first.
    /// </summary>
    void OnclickAddfriend()
    {
        UIProfile.Instance.addFriendPopup.gameObject.SetActive(true);
        UIProfile.Instance.addFriendPopup.InitPopup(ProfileManager.Instance.OtherInfo);
        SetUpButtonFriend();
    }

    /// <summary>
    /// Depends on _friendData from the search in SetUpIU; a successful cancel resets the
    /// relationship to 0 and shows Add Friend again.
    /// </summary>
    void OnclickCancelAddfriend()
    {
        API.CancelFriendRequest(_friendData, OnDisplayCancelFriendRequest);
    }
    void OnDisplayCancelFriendRequest()
    {
        Relationship = 0;
        ProfileManager.Instance.Relationship = Relationship;
        SetUpButtonFriend();
    }

    /// <summary>
    /// The chat screen is given _friendData from the search in SetUpIU, so chat opens for the same
    /// player this profile shows.
    /// </summary>
    void OnClickPrivateChat()
    {
        LoadingManager.Instance.Show(true, null, null, 5f);
        Chat.ChatData.Instance.IsOpenFromFriend = true;
        Chat.ChatData.Instance.PrivateFriendData = _friendData;
        PopupRoot.Instance.ShowChatPrivateSavedData();
    }

    /// <summary>
    /// Changing the value fires onValueChanged, so OnChangeScroll updates which arrow buttons are
    /// visible after each step.
    /// </summary>
    void OnClickPrevItem()
    {
        scrollbar.value -= _distanceEachItem;
    }

    void OnClickNextItem()
    {
        scrollbar.value += _distanceEachItem;
    }
}
