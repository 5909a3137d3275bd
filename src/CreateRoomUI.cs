/*
 * Drives the create-room form, which exists as two panels with matching controls; whichever panel
 * is active in the hierarchy decides which set of fields the handlers and getters read. Toggle and
 * dropdown handlers write the chosen options straight into RoomOptionParam.Instance, while the
 * public getters and checks are read by other scripts when the form is confirmed. Password and
 * item options block each other, and the required and reward item toggles are kept in step.
 * OnDisable clears the item and language selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CreateRoomUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static CreateRoomUI Instance;
    
    [SerializeField] private GameObject firstPanel, secondPanel;
    
    [Header("First Panel Components")]
    [SerializeField] private TMP_InputField firstPanelInput;
    [SerializeField] private Toggle firstPanelPassCheckbox;
    [SerializeField] private TMP_InputField firstPanelPassInputField;
    [SerializeField] private Toggle firstPanelViewerCheckbox;
    [SerializeField] private Toggle firstPanelMaxPlayersCheckbox;
    [SerializeField] private TMP_InputField firstPanelMaxPlayersInputField;
    [SerializeField] private Toggle firstPanelLanguageCheckbox;
    [SerializeField] private TMP_Dropdown firstPanelLanguageSelectionBox;
    
    [Header("Second Panel Components")]
    [SerializeField] private TMP_InputField secondPanelInput;
    [SerializeField] private Toggle secondPanelPassCheckbox;
    [SerializeField] private TMP_InputField secondPanelPassInputField;
    [SerializeField] private Toggle secondPanelViewerCheckbox;
    [SerializeField] private Toggle secondPanelMaxPlayersCheckbox;
    [SerializeField] private TMP_InputField secondPanelMaxPlayersInputField;
    [SerializeField] private Toggle secondPanelLanguageCheckbox;
    [SerializeField] private TMP_Dropdown secondPanelLanguageSelectionBox;

    [Header("Require Item Components")]
    [SerializeField] private Toggle requireItemCheckBox;
    [SerializeField] private GameObject itemSelectContent;
    [SerializeField] private TMP_Dropdown requireItemSelectionBox;
    [SerializeField] private GameObject requireItemPrefab;
    [SerializeField] private GameObject requireItemIcon;

    [Header("Reward Item Components")]
    [SerializeField] private Toggle rewardItemCheckBox;
    [SerializeField] private GameObject rewardSelectContent;
    [SerializeField] private TMP_Dropdown rewardItemSelectionBox;
    [SerializeField] private GameObject playersReward;
    [SerializeField] private GameObject amountReward;
    [SerializeField] private TMP_InputField playersRewardInput;
    [SerializeField] private TMP_InputField amountRewardInput;
    [SerializeField] private GameObject rewardItemPrefab;
    [SerializeField] private GameObject rewardItemIcon;

    private List<EduGame.APIDataType.Ticket> ticketList = null;

    private void Awake()
    {
        Instance = this;

        // Each control's listeners are cleared before the handlers below are added, so each
        // handler is registered once per Awake.
        firstPanelPassCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelPassCheckbox.onValueChanged.RemoveAllListeners();
        firstPanelMaxPlayersCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelMaxPlayersCheckbox.onValueChanged.RemoveAllListeners();
        requireItemCheckBox.onValueChanged.RemoveAllListeners();
        rewardItemCheckBox.onValueChanged.RemoveAllListeners();
        requireItemSelectionBox.onValueChanged.RemoveAllListeners();
        rewardItemSelectionBox.onValueChanged.RemoveAllListeners();

        firstPanelLanguageCheckbox.onValueChanged.RemoveAllListeners();
        firstPanelLanguageSelectionBox.onValueChanged.RemoveAllListeners();
        secondPanelLanguageCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelLanguageSelectionBox.onValueChanged.RemoveAllListeners();

        //  Callback for password checkboxes
        firstPanelPassCheckbox?.onValueChanged.AddListener(OnPasswordToggleValueChanged);
        secondPanelPassCheckbox?.onValueChanged.AddListener(OnPasswordToggleValueChanged);

        //  Callback for max players checkboxes
        firstPanelMaxPlayersCheckbox?.onValueChanged.AddListener(OnMaxPlayersToggleValueChanged);
        secondPanelMaxPlayersCheckbox?.onValueChanged.AddListener(OnMaxPlayersToggleValueChanged);

        // Callback for required item and reward item checkboxes.
        requireItemCheckBox?.onValueChanged.AddListener(OnItemToggleValueChanged);
        rewardItemCheckBox?.onValueChanged.AddListener(OnRewardToggleValueChanged);

        // Callback for required item and reward item selection
        requireItemSelectionBox?.onValueChanged.AddListener(OnItemSelectionValueChanged);
        rewardItemSelectionBox?.onValueChanged.AddListener(OnRewardSelectionValueChanged);

        // Callback for viewer mode
        firstPanelViewerCheckbox?.onValueChanged.AddListener(OnViewerToggleValueChanged);
        secondPanelViewerCheckbox?.onValueChanged.AddListener(OnViewerToggleValueChanged);

        //  Callback for speak language toggle
        firstPanelLanguageCheckbox?.onValueChanged.AddListener(OnLanguageToggleValueChanged);
        firstPanelLanguageSelectionBox?.onValueChanged.AddListener(OnLanguageSelectionValueChanged);

        secondPanelLanguageCheckbox?.onValueChanged.AddListener(OnLanguageToggleValueChanged);
        secondPanelLanguageSelectionBox?.onValueChanged.AddListener(OnLanguageSelectionValueChanged);

        //  If the room is not a ticket room, the second panel is shown to configure it
        if (!RoomData.Instance.Mode.Equals(RoomMode.TICKET))
        {
            CustomLogger.LogErrorOfOther($"RoomMode 2 {RoomData.Instance.Mode.ToString()}");
            // Instance was assigned at the start of Awake, so this opens the second panel on this
            // same object.
            Instance.OpenSecondPanel();
        }
    }

    private void Update()
    {
        // Turns each dropdown's arrow icon every frame: the upward rotation while its option list
        // is expanded, the downward one otherwise.
        requireItemIcon.transform.rotation = requireItemSelectionBox.IsExpanded ? upward : downward;
        rewardItemIcon.transform.rotation = rewardItemSelectionBox.IsExpanded ? upward : downward;
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        // Switching the item toggles off through isOn also runs their value-changed handlers when
        // the value actually changes, which re-enables the password controls and hides the reward
        // amount fields.
        requireItemCheckBox.isOn = rewardItemCheckBox.isOn = false;
        // Every dropdown goes back to option index 0, so the next time the form opens it starts
        // from the first option.
        requireItemSelectionBox.value = rewardItemSelectionBox.value = firstPanelLanguageSelectionBox.value = secondPanelLanguageSelectionBox.value = 0;
        playersRewardInput.text = amountRewardInput.text = "";
    }

    #region Event Handler Methods

    private void OnPasswordToggleValueChanged(bool toggle)
    {
        // A password room cannot also require or reward items, so all item controls lock while the
        // password toggle is on and unlock when it turns off.
        requireItemCheckBox.interactable = rewardItemCheckBox.interactable = !toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = !toggle;

        // Only the panel currently shown is updated; the matching field on the hidden panel keeps
        // its state.
        if (firstPanel.activeInHierarchy)
        {
            firstPanelPassInputField.gameObject.SetActive(toggle);
            firstPanelPassInputField.interactable = toggle;

            // When the field is hidden its text is wiped, so a password typed before unchecking is
            // not kept for later.
            if (!firstPanelPassInputField.gameObject.activeSelf)
            {
                firstPanelPassInputField.text = "";
            }

        } else
        {
            secondPanelPassInputField.gameObject.SetActive(toggle);
            secondPanelPassInputField.interactable = toggle;

            if (!secondPanelPassInputField.gameObject.activeSelf)
            {
                secondPanelPassInputField.text = "";
            }
        }
    }

    private void OnMaxPlayersToggleValueChanged(bool toggle)
    {
        // Same pattern as the password toggle: the count field on the active panel is shown or
        // hidden, and emptied when hidden, so GetMaxPlayers and the checks see no leftover number.
        if (firstPanel.activeInHierarchy)
        {
            firstPanelMaxPlayersInputField.gameObject.SetActive(toggle);
            firstPanelMaxPlayersInputField.interactable = toggle;

            if (!firstPanelMaxPlayersInputField.gameObject.activeSelf)
            {
                firstPanelMaxPlayersInputField.text = "";
            }

        }
        else
        {
            secondPanelMaxPlayersInputField.gameObject.SetActive(toggle);
            secondPanelMaxPlayersInputField.interactable = toggle;

            if (!secondPanelMaxPlayersInputField.gameObject.activeSelf)
            {
                secondPanelMaxPlayersInputField.text = "";
            }
        }
    }

    private void OnViewerToggleValueChanged(bool toggle)
    {
        Brirovel.Room.RoomOptionParam.Instance.IsViewer = toggle;
    }

    private void OnLanguageToggleValueChanged(bool toggle)
    {
        if (firstPanel.activeInHierarchy)
        {
            firstPanelLanguageSelectionBox.interactable = toggle;
            // The dropdown's option index is cast straight to LanguageType, so the option order
            // must match the enum order; option 2 becomes the enum member whose value is 2.
            Brirovel.Room.RoomOptionParam.Instance.languageType = (Brirovel.Room.LanguageType)firstPanelLanguageSelectionBox.value;
        } else
        {
            secondPanelLanguageSelectionBox.interactable = toggle;
            Brirovel.Room.RoomOptionParam.Instance.languageType = (Brirovel.Room.LanguageType)secondPanelLanguageSelectionBox.value;
        }

        Brirovel.Room.RoomOptionParam.Instance.IsLanguageSelection = toggle;
    }

    private void OnLanguageSelectionValueChanged(int value)
    {
        Brirovel.Room.RoomOptionParam.Instance.languageType = (Brirovel.Room.LanguageType)value;
    }

    private void OnItemToggleValueChanged(bool toggle)
    {
        // Item options lock only the first panel's password controls; this handler leaves the
        // second panel's password controls as they are.
        firstPanelPassCheckbox.interactable = !toggle;
        firstPanelPassInputField.interactable = !toggle;

        // Setting the reward toggle runs OnRewardToggleValueChanged, which sets this toggle back
        // to the same value; a Toggle only fires when isOn actually changes, so the chain stops
        // there with both toggles equal.
        rewardItemCheckBox.isOn = toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = toggle;

        // Stores the ticket id for the option selected now, or an empty string when no ticket name
        // matches.
        Brirovel.Room.RoomOptionParam.Instance.requiredTicketId = GetTicketId(requireItemSelectionBox.value, requireItemSelectionBox);
    }

    private void OnRewardToggleValueChanged(bool toggle)
    {
        firstPanelPassCheckbox.interactable = !toggle;
        firstPanelPassInputField.interactable = !toggle;

        requireItemCheckBox.isOn = toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = toggle;
        // Shows or hides the players and amount reward labels and inputs along with the reward
        // toggle.
        DisplayAmountItems(toggle);

        Brirovel.Room.RoomOptionParam.Instance.rewardTicketId = GetTicketId(rewardItemSelectionBox.value, rewardItemSelectionBox);
    }

    private void OnPlayersRewardToggleValueChanged(bool toggle)
    {
        playersRewardInput.gameObject.SetActive(toggle);
    }

    private void OnAmountRewardToggleValueChanged(bool toggle)
    {
        amountRewardInput.gameObject.SetActive(toggle);
    }

    private void OnItemSelectionValueChanged(int value)
    {
        // Closes the open option list after a pick, then stores the id of the ticket that matches
        // the chosen option.
        if (requireItemSelectionBox.IsExpanded)
        {
            requireItemSelectionBox.Hide();
        }
        Brirovel.Room.RoomOptionParam.Instance.requiredTicketId = GetTicketId(value, requireItemSelectionBox);
    }

    private void OnRewardSelectionValueChanged(int value)
    {
        if (rewardItemSelectionBox.IsExpanded)
        {
            rewardItemSelectionBox.Hide();
        }
        Brirovel.Room.RoomOptionParam.Instance.rewardTicketId = GetTicketId(value, rewardItemSelectionBox);
    }

    #endregion

    #region Miscellaneous Methods

    private void DisplayAmountItems(bool isOn)
    {
        playersReward.SetActive(isOn);
        amountReward.SetActive(isOn);
        playersRewardInput.gameObject.SetActive(isOn);
        amountRewardInput.gameObject.SetActive(isOn);
    }

    private string GetTicketId(int value, TMP_Dropdown dropdown)
    {
        
        // Matches the option's display text to a ticket name ignoring letter case through ToUpper,
        // so option "Gold" matches a ticket named "GOLD"; the first match's id is returned, or ""
        // when none matches. value must be a valid option index.
        string optionName = dropdown.options[value].text;
        EduGame.APIDataType.Ticket selectedTicket = ticketList.Find((EduGame.APIDataType.Ticket ticket)
            => ticket.name.ToUpper().Equals(optionName.ToUpper()));

        if (selectedTicket is null)
        {
            return "";
        }
        else { return selectedTicket.id; }
    }

    #endregion

    #region For Script Caller

    /// <summary>
    /// With the first panel hidden, every active-panel check in this class reads the second panel's
    /// controls.
    /// </summary>
    public void OpenSecondPanel()
    {
        firstPanel.SetActive(false);
        secondPanel.SetActive(true);
    }

    //For script "CreateRoomConfirm" to check valid conditional input
    public bool IsPassFieldToggle()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassCheckbox.isOn;
        }
        else
        {
            return secondPanelPassCheckbox.isOn;
        }
    }

    public bool IsMaxPlayersFieldToggle()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelMaxPlayersCheckbox.isOn;
        }
        else
        {
            return secondPanelMaxPlayersCheckbox.isOn;
        }
    }

    /// <summary>
    /// An empty field or any minus sign counts as missing, so "-3" is reported here rather than
    /// reaching IsMaxPlayersValid.
    /// </summary>
    public bool IsMaxPlayersNull()
    {
        if (firstPanel.activeInHierarchy)
        {
            return string.IsNullOrEmpty(firstPanelMaxPlayersInputField.text) ||
                firstPanelMaxPlayersInputField.text.Contains("-");
        }
        else
        {
            return string.IsNullOrEmpty(secondPanelMaxPlayersInputField.text) ||
                secondPanelMaxPlayersInputField.text.Contains("-");
        }
    }

    public bool IsMaxPlayersValid()
    {
        // Parses the active panel's text and accepts 2 to 6 inclusive: "4" passes, while "1" or
        // "7" fail. The text must parse as a whole number.
        int maxPlayers = firstPanel.activeInHierarchy ? int.Parse(firstPanelMaxPlayersInputField.text) : int.Parse(secondPanelMaxPlayersInputField.text);

        return (maxPlayers >= 2 && maxPlayers <= 6);
    }

    public bool IsRequiredItemActive()
    {
        return requireItemCheckBox.isOn;
    }

    public bool IsRewardItemActive()
    {
        return rewardItemCheckBox.isOn;
    }

    public bool IsPlayersRewardNull()
    {
        return string.IsNullOrEmpty(playersRewardInput.text);
    }

    public bool IsAmountRewardNull()
    {
        return string.IsNullOrEmpty(amountRewardInput.text);
    }

    /// <summary>
    /// True only when the reward toggle is on and the field holds text that parses to zero or less;
    /// an empty field gives false here and is reported by IsPlayersRewardNull instead.
    /// </summary>
    public bool IsPlayersRewardNotPositive()
    {
        return IsRewardItemActive() && !IsPlayersRewardNull() && int.Parse(playersRewardInput.text) <= 0;
    }

    public bool IsAmountRewardNotPositive()
    {
        return IsRewardItemActive() && !IsAmountRewardNull() && int.Parse(amountRewardInput.text) <= 0;
    }

    /// <summary>
    /// Both properties parse the text on every read, so the matching input must hold an integer.
    /// </summary>
    public int PlayersReward { get { return int.Parse(playersRewardInput.text); } }
    public int AmountReward { get { return int.Parse(amountRewardInput.text); } }

    //  For script "CreateAndJoinRoomUIController"
    public string Standardize(string text)
    {
        // Removes everything from a '<' to the nearest following '>', so rich-text tags are
        // stripped: "<b>My</b> Room" becomes "My Room".
        return Regex.Replace(text, "<.*?>", string.Empty);
    }

    //For script "CreateRoomConfirm" to check valid conditional input
    public string GetRoomName()
    {
        // Both panels' inputs are cleaned and written back before one is returned, so the text
        // shown in the fields loses its tags too.
        firstPanelInput.text = Standardize(firstPanelInput.text);
        secondPanelInput.text = Standardize(secondPanelInput.text);

        if (firstPanel.activeInHierarchy)
        {
            return firstPanelInput.text;
        }
        else
        {
            return secondPanelInput.text;
        }
    }

    public bool CheckRoomName()
    {
        if (firstPanel.activeInHierarchy)
        {
            // True when the name contains any whitespace character, spaces included, so "My Room"
            // is reported.
            return firstPanelInput.text.Any(char.IsWhiteSpace);
        }
        else
        {
            return secondPanelInput.text.Any(char.IsWhiteSpace);
        }
    }

    //For script "CreateRoomConfirm" to check valid conditional input
    public string GetPassword()
    {
        // With the password toggle off the room gets no password, whatever text is left in the
        // field.
        if (!IsPassFieldToggle())
        {
            return "";
        }

        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassInputField.text;
        }
        else
        {
            return secondPanelPassInputField.text;
        }
    }

    public bool CheckRoomPass()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassInputField.text.Any(char.IsWhiteSpace);
        }
        else
        {
            return secondPanelPassInputField.text.Any(char.IsWhiteSpace);
        }
    }

    public int GetMaxPlayers()
    {
        // 6 is used when no limit is set, the same as the highest count IsMaxPlayersValid accepts.
        if (!IsMaxPlayersFieldToggle())
        {
            return 6;
        }

        if (firstPanel.activeInHierarchy)
        {
            return int.Parse(firstPanelMaxPlayersInputField.text);
        }
        else
        {
            return int.Parse(secondPanelMaxPlayersInputField.text);
        }
    }

    /// <summary>
    /// Rotations that Update assigns to the dropdown arrow icons.
    /// </summary>
    Quaternion upward = new Quaternion(180, 0, 0, 0);
    Quaternion downward = new Quaternion(0, 0, 0, 0);

    #endregion
}
