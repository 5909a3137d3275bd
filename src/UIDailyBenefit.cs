/*
 * Runs the daily benefit screen, switching between a check-in tab and a lucky-spin tab. Start
 * wires the buttons and toggle, then waits in a coroutine until the manager's attendance list has
 * data before opening the check-in tab with freshly created date items. The notice toggle records
 * the current user's name in the shared manager, and showing the spin tab hides the wheel popup
 * only when that recorded name matches the current user. The static Instance lets other code
 * refresh the check-in date and progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using EduGame;
using EduGame.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyBenefit : MonoBehaviour
{
    [Header("Script")]
    [SerializeField] private UiCheckIn uiCheckIn;
    [SerializeField] private UILuckySpin uiLuckySpin;

    [Header("Button")]
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnTabCheckIn;
    [SerializeField] private Button btnTabLuckySpin;

    [Header("Button")] [SerializeField] private GameObject objSelectedCheckIn;
    [SerializeField] private GameObject objSelectedWheel;

    [Header("Text")] 
    [SerializeField] private TextMeshProUGUI txtScene;

    [Header("WheelSpin")]
    [SerializeField]
    public GameObject popupWheelSpin;
    [SerializeField] private Image icModel;

    [SerializeField]
    private Toggle notice;
    

    [Header("CheckIn")]
    [SerializeField]
    private GameObject checkIn;
    
    [Header("Script")]
    [SerializeField]
    public ListImage listImageItem;

    private string DAILY_BENEFIT = "PHÚC LỢI";
    
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened screen.
    /// </summary>
    public static UIDailyBenefit Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Init()
    {
    }

    void Start()
    {
        notice.onValueChanged.AddListener(OnClickTgNotice);
        
        // The spin panel starts hidden so only check-in shows once data arrives.
        HideWheelSpin();
        txtScene.text = DAILY_BENEFIT;
        btnBack.onClick.AddListener(OnClickBack);
        btnTabCheckIn.onClick.AddListener(OnClickTabCheckIn);
        btnTabLuckySpin.onClick.AddListener(OnClickTabLuckySpin);
        SetUpData();
        LoadingManager.Instance.Hide();
    }

    void OnClickTgNotice(bool isOn)
    {
        if (isOn)
        {
            DailyBenefitManager.Instance.userNameClickedToggle = Config.Instance.UserInfo.userName;
        }
        else
        {
            DailyBenefitManager.Instance.userNameClickedToggle = String.Empty;
        }
    }

    void SetUpData()
    {
        StartCoroutine(IE_GetAttendanceData());
    }

    public IEnumerator IE_GetAttendanceData()
    {
        // Polls once per frame; if the list never fills, the tab never opens.
        while (DailyBenefitManager.Instance.DailyAttendance.Count == 0)
        {
            yield return null;
        }

        btnTabCheckIn.interactable = false;
        btnTabLuckySpin.interactable = true;
        ShowCheckIn();
        // Passing true here makes the check-in view create its date items; later tab switches pass
        // false and reuse them.
        uiCheckIn.ShowActivity(true);
        HideWheelSpin();
    }

    void OnClickTabLuckySpin()
    {
        // The active tab's button is made non-interactable so it can't be reselected.
        btnTabCheckIn.interactable = true;
        btnTabLuckySpin.interactable = false;
        ShowWheelSpin();
        HideCheckIn();
    }

    void OnClickTabCheckIn()
    {
        btnTabCheckIn.interactable = false;
        btnTabLuckySpin.interactable = true;
        ShowCheckIn();
        uiCheckIn.ShowActivity();
        HideWheelSpin();
    }

    void OnClickBack()
    {
        SceneBase.Instance.RemoveScene("DailyBenefit");
    }

    void HideWheelSpin()
    {
        popupWheelSpin.SetActive(false);
        uiLuckySpin.gameObject.SetActive(false);
        icModel.gameObject.SetActive(false);
    }

    void ShowWheelSpin()
    {
        objSelectedCheckIn.gameObject.SetActive(false);
        objSelectedWheel.gameObject.SetActive(true);
        // Toggling notice on stores this user's name, which suppresses the popup for the same user
        // when this tab is shown again.
        if (DailyBenefitManager.Instance.userNameClickedToggle
            .Equals(Config.Instance.UserInfo.userName))
        {
            popupWheelSpin.SetActive(false);
        }
        else
        {
            popupWheelSpin.SetActive(true);
        }

        uiLuckySpin.gameObject.SetActive(true);
        icModel.gameObject.SetActive(true);
        uiLuckySpin.SetActive();
    }

    void HideCheckIn()
    {
        uiCheckIn.gameObject.SetActive(false);
    }

    void ShowCheckIn()
    {
        objSelectedCheckIn.gameObject.SetActive(true);
        objSelectedWheel.gameObject.SetActive(false);
        uiCheckIn.gameObject.SetActive(true);
    }

    public void SetCheck(bool val)
    {
        // Stores 1 or 0 in PlayerPrefs under the user id as the key.
        PlayerPrefs.SetInt(Config.Instance.UserInfo.id, val ? 1 : 0);
    }
    
    public void UpdateCurrentDate()
    {
        uiCheckIn.SetCurrentDate(DailyBenefitManager.Instance.CurrentCheckInIndex);
    }

    public void UpdateProgressBar()
    {
        // Moves the progress marker by the change in fill rather than placing it from zero.
        uiCheckIn.SetProgress(false, true);
    }
}
