/*
 * Runs the character-creation screen shown after login, where the player picks one item per body
 * part and types a display name. Init resets all state, fills the LoginSelectItem slots from the
 * shop's default items and preselects the first slot of each body part. Each slot writes its
 * choice into SkinManager.SkinUsers, and Login is told to enable the go-to-map button once
 * SkinUsers holds at least four entries and the name has at least three characters.
 * OnClickGotoSelectMap sends the skin and name to the server, then a coroutine waits for Login
 * flags set by the reply before opening map selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Brirovel.Common.Enum;
using EduGame.APIDataType;
using TMPro;

public class LoginSelectCharacter : MonoBehaviour
{
    [SerializeField] private Button btnGotoSelectMap;
    [SerializeField] private Button btnQuit;
    [SerializeField] private Button btnReset;

    /// <summary>
    /// Gates the Enter-key handling in Update; OnEnable sets it back to true each time the screen
    /// is shown.
    /// </summary>
    public bool ReceiveKeyCode { get; set; } = true;
    [SerializeField] private Transform content;
    [SerializeField] private List<PartChange> shopPartChanges;
    /// <summary>
    /// Slots are filled by position in Init, so this list needs at least as many entries as the
    /// shop returns default items.
    /// </summary>
    [SerializeField] private List<LoginSelectItem> selectItems;

    [SerializeField] private TMP_InputField ipfName;
    [SerializeField] private TMP_Text txtDesInputName;
    [SerializeField] private NoticeRegisterResult notice;
    /// <summary>
    /// Replaced by the ShopManager list on every Init.
    /// </summary>
    List<ItemInfo> defaultItems = new List<ItemInfo>();

    void Awake()
    {
        btnGotoSelectMap.onClick.AddListener(OnClickGotoSelectMap);
        btnQuit.onClick.AddListener(OnClickQuit);
        btnReset.onClick.AddListener(OnClickReset);
        ipfName.onValueChanged.AddListener(OnCreateName);
    }

    void OnEnable()
    {
        ReceiveKeyCode = true;

        btnGotoSelectMap.interactable = true;
    }

    void Update()
    {
        if (ReceiveKeyCode is false)
            return;

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter submits only with at least four skin entries; if the name is shorter than
            // three characters it still calls OnClickGotoSelectMap, which then shows the length
            // hint instead of sending anything.
            if (Singleton<SkinManager>.Instance.SkinUsers.Count >= 4 && (btnGotoSelectMap.interactable || ipfName.text.Length < 3))
                OnClickGotoSelectMap();
        }
    }

    public void Init()
    {        
        ResetData();

        defaultItems.Clear();
        defaultItems = Singleton<ShopManager>.Instance.GetDefaultItemDatas();

        SetActiveBtnSelectMap(false);

        for (int i = 0; i < defaultItems.Count; i++)
        {
            var item = defaultItems[i];
            // Item types are offset by 2 from the PartChange list, so an item type whose enum
            // value is 2 uses shopPartChanges[0].
            var itemTypeIndex = (int)item.itemType - 2;
            // Each slot also receives the full slot list so it can clear the highlight of sibling
            // slots of the same body part.
            selectItems[i].Init(shopPartChanges[itemTypeIndex], item.index, item, selectItems);            
        }

        // Runs after every slot is initialised, because selecting reads each slot's BodyPosition
        // from the item data set in Init.
        SetDefaultSelectItems();
    }

    

    /// <summary>
    /// Selects the first slot of each of the four body parts in list order and leaves later slots
    /// and other types untouched. SelectItem toggles, so this depends on Selected having been
    /// cleared beforehand, as ResetData and OnClickReset do.
    /// </summary>
    private void SetDefaultSelectItems()
    {
        bool defaultHead = true;
        bool defaultUpperBody = true;
        bool defaultLowerBody = true;
        bool defaultFoot = true;
        
        foreach (var item in selectItems)
        {
            if (item.BodyPosition == ItemType.HEAD && defaultHead)
            {
                item.SelectItem();
                defaultHead = false;
            }
            else if (item.BodyPosition == ItemType.UPPER_BODY && defaultUpperBody)
            {
                item.SelectItem();
                defaultUpperBody = false;
            }
            else if (item.BodyPosition == ItemType.LOWER_BODY && defaultLowerBody)
            {
                item.SelectItem();
                defaultLowerBody = false;
            }
            else if (item.BodyPosition == ItemType.FOOT && defaultFoot)
            {
                item.SelectItem();
                defaultFoot = false;
            }
        }
    }

    void ResetData()
    {
        ipfName.text = string.Empty;
                
        Singleton<SkinManager>.Instance.SkinUsers.Clear();
        SetActiveBtnSelectMap(false);
        foreach (var item in selectItems)
        {
            item.HideSelected();
            item.Selected = false;
        }

        foreach (var item in shopPartChanges)
        {
            item.ResetPart();
            item.ResetIndex();
        }
    }

    public void SetActiveBtnSelectMap(bool isActive)
    {
        btnGotoSelectMap.interactable = isActive;
    }

    void LoadGame()
    {
        btnGotoSelectMap.interactable = true;
    }

    void OnClickGotoSelectMap()
    {
        // Names of 0 to 2 characters are rejected locally: the hint turns red and the button is
        // disabled.
        if (ipfName.text.Length < 3)
        {
            txtDesInputName.text = "Tên nhân vật phải lớn hơn 3 ký tự";
            txtDesInputName.color = Color.red;
            SetActiveBtnSelectMap(false);
            return;
        }

        // Sends the current SkinUsers and the name stored in Login by OnCreateName. On success the
        // server's answer goes to IsSetDisplayName and IsReceiveDataName is raised for the
        // coroutine below.
        API.SendUpdateSkinRequest(new EduGame.APIDataType.SkinEquipment()
        {
            equimentItems = Singleton<SkinManager>.Instance.SkinUsers,
            displayName = Login.Instance.DisplayNameInput
        }, (r) =>
        {
            Login.Instance.IsSetDisplayName = r;
            Login.Instance.IsReceiveDataName = true;
        }, (err) =>
        {
            txtDesInputName.text = "Tên nhân vật đã tồn tại";
            txtDesInputName.color = Color.red;
        });
        // Disabled right away so neither the button nor the Enter path in Update sends again while
        // the reply is pending.
        SetActiveBtnSelectMap(false);

        StartCoroutine(IE_LoadDataAfterLogin());
    }

    IEnumerator IE_LoadDataAfterLogin()
    {
        // Polls once per frame until the success callback raises the flag.
        while (Login.Instance.IsReceiveDataName is false)
            yield return null;

        // Lowered again so a later attempt waits for its own reply.
        Login.Instance.IsReceiveDataName = false;

        // A false answer means the server refused the name; the screen stays open for another try.
        if (Login.Instance.IsSetDisplayName is false)
        {
            txtDesInputName.text = "Tên nhân vật đã tồn tại";
            txtDesInputName.color = Color.red;
            yield break;
        }

        Singleton<Config>.Instance.SaveAvatarLogout();

        Login.Instance.ShowMapSelection();

        LoadGame();
        // Deactivating the object stops its coroutines, but the remaining lines still run because
        // nothing below yields.
        gameObject.SetActive(false);
        UpdateClothesItemReceived();
        Singleton<Config>.Instance.UserInfo.displayName = Login.Instance.DisplayNameInput;
        Singleton<Config>.Instance.UserData.data.displayName = Login.Instance.DisplayNameInput;
    }
    
    /// <summary>
    /// For every equipped entry, marks the item with the same id as received in all five shop
    /// lists.
    /// </summary>
    void UpdateClothesItemReceived()
    {
        foreach (var item in Singleton<SkinManager>.Instance.SkinUsers)
        {
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopClothesDatas, item.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopHeadDatas, item.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopUpperBodyDatas, item.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopLowerBodyDatas, item.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopFootDatas, item.Value);
        }
    }

    /// <summary>
    /// Marks every entry whose itemId equals id, not just the first one.
    /// </summary>
    void UpdateValueReceived(List<ItemInfo> shopDatas, string id)
    {
        foreach (var shopDataItem in shopDatas)
        {
            if (shopDataItem.itemId.Equals(id))
            {
                shopDataItem.received = true;
            }
        }
    }

    /// <summary>
    /// Does the same clearing as ResetData, then re-selects the defaults so the player again sees
    /// one item per body part.
    /// </summary>
    void OnClickReset()
    {
        ipfName.text = string.Empty;

        Singleton<SkinManager>.Instance.SkinUsers.Clear();
        SetActiveBtnSelectMap(false);
        foreach (var item in selectItems)
        {
            item.HideSelected();
            item.Selected = false;
        }

        foreach (var item in shopPartChanges)
        {
            item.ResetPart();
            item.ResetIndex();
        }

        SetDefaultSelectItems();
    }

    void OnClickQuit()
    {
        OnClickReset();
        gameObject.SetActive(false);

        Login.Instance.ShowLoginForm();
    }
    
    /// <summary>
    /// Every edit sets the hint back to neutral white, copies the text into Login and rechecks
    /// whether the map button may be enabled.
    /// </summary>
    void OnCreateName(string text)
    {
        txtDesInputName.text = "Tên nhân vật nên từ 3-12 ký tự";
        txtDesInputName.color = Color.white;
        Login.Instance.DisplayNameInput = ipfName.text;
        CheckActiveBtnSelectMap();
    }

    /// <summary>
    /// Uses the same thresholds as Update and OnClickGotoSelectMap: four skin entries and a name of
    /// at least three characters.
    /// </summary>
    public void CheckActiveBtnSelectMap()
    {
        if (Singleton<SkinManager>.Instance.SkinUsers.Count >= 4 && Login.Instance.DisplayNameInput.Length >= 3)
        {
            Login.Instance.SetActiveButtonSelectMap(true);
        }
        else
        {
            Login.Instance.SetActiveButtonSelectMap(false);
        }
    }
}
