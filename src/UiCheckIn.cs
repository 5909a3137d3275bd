/*
 * Builds and updates the check-in calendar and its milestone prizes. ShowActivity waits until both
 * attendance lists in the shared manager have data, then Init creates or refreshes one date item
 * per day, recounts claimed days, finds today's index, sets up milestone views, fills the progress
 * bar and highlights the current day. Claiming posts a check-in and, on success, marks the first
 * unclaimed day received and shows the received state on every claimed day. The manager holds the
 * claimed count and current index, which other views read.
 */
using System.Collections;
using System.Collections.Generic;
using EduGame;
using EduGame.APIDataType;
using UnityEngine;
using UnityEngine.UI;

public class UiCheckIn : MonoBehaviour
{
    public List<CheckInAccumulationPrize> listAccumuationPrize = new List<CheckInAccumulationPrize>();
    private List<DateItem> _listDate = new List<DateItem>();

    [Header("Button")] [SerializeField] private Button btnReCheck;
    [SerializeField] private Button btnCheckIn;

    [SerializeField] private Image progressSlider;
    [SerializeField] private Image imgFigureLoading;
    
    [SerializeField] private DateItem dateItem;
    [SerializeField] private Transform dateItemContainer;
    
    private void Start()
    {
        btnReCheck.onClick.AddListener(OnClickReCheck);
        btnCheckIn.onClick.AddListener(OnClickCheckIn);
    }

    /// <summary>
    /// Pass true on first display to create the date items; false reuses the items already built.
    /// </summary>
    public void ShowActivity(bool isInstantiate = false)
    {
        StartCoroutine(IE_SetupData(isInstantiate));
    }

    private IEnumerator IE_SetupData(bool isInstantiate = false)
    {
        // Waits while either the daily list or the milestone list is empty, so it goes ahead
        // once both have data.
        while (DailyBenefitManager.Instance.DailyAttendance.Count == 0 ||
               DailyBenefitManager.Instance.AccummulationsAttendance.Count == 0)
        {
            ClearListItem();
            yield return null;
        }

        Init(isInstantiate);
    }

    public void Init(bool isInstantiate = false)
    {
        // Order matters: date items must exist before SetCurrentDate indexes them, and the claimed
        // count and current index must be computed before the progress bar and highlight use them.
        dateItemContainer.gameObject.SetActive(true);
        GetListAttendance(isInstantiate);
        GetAccumulationNum();
        GetCurrentDateIndex();
        GetListAccumulate();
        SetProgress(isInstantiate, false);
        SetCurrentDate(DailyBenefitManager.Instance.CurrentCheckInIndex);
    }

    public void SetCurrentDate(int curIndex)
    {
        // A 21-day calendar is assumed: an index of 21 or more highlights nothing.
        if (curIndex >= 21)
        {
            return;
        }

        // If today's day has already been claimed, the highlight moves to the next day. On the
        // last day it stays where it is.
        if (DailyBenefitManager.Instance.DailyAttendance[curIndex].isReceived &&
            curIndex + 1 < DailyBenefitManager.Instance.DailyAttendance.Count)
        {
            DailyBenefitManager.Instance.DailyAttendance[curIndex].isCurrentDate = false;
            curIndex++;
        }

        DailyBenefitManager.Instance.DailyAttendance[curIndex].isCurrentDate = true;
        _listDate[curIndex].SetGlowing(_listDate[curIndex].DateData.isReceived);
    }

    public void SetProgress(bool isInstantiate = false, bool isUpdate = false)
    {
        var width = progressSlider.rectTransform.rect.width - 35;
        var xPosFigureLoading = imgFigureLoading.transform.localPosition.x;
        var yPosFigureLoading = imgFigureLoading.transform.localPosition.y;
        var oldAmount = progressSlider.fillAmount;
        var accumulation = DailyBenefitManager.Instance.CheckInAccumulation;
        // Piecewise fill with breaks at 7 and 14 days, reaching 1.0 at 21; e.g. 10 days gives
        // 0.269 + 3*0.352/7 ≈ 0.42.
        if (accumulation <= 7)
        {
            progressSlider.fillAmount = accumulation * 0.269f / 7;
        }
        else if (accumulation <= 14)
        {
            progressSlider.fillAmount = 0.269f + ((accumulation - 7) * 0.352f / 7);
        }
        else if (accumulation > 14)
        {
            progressSlider.fillAmount = 0.621f + ((accumulation - 14) * 0.379f / 7);
        }

        if (isInstantiate)
        {
            // On first build the marker moves from its current x by the whole fill, rounded to a
            // whole percent, times the bar width less 35.
            var number = Mathf.Round((progressSlider.fillAmount / 1f) * 100);
            imgFigureLoading.transform.localPosition = new Vector3(xPosFigureLoading + ((number / 100f) * width), yPosFigureLoading, 0f);
        }

        if (isUpdate)
        {
            // On update it moves only by the change since the previous fill, so repeated updates
            // add up instead of restarting from zero.
            var number = Mathf.Round(((progressSlider.fillAmount - oldAmount) / 1f) * 100);
            imgFigureLoading.transform.localPosition = new Vector3(xPosFigureLoading + ((number / 100f)  * width), yPosFigureLoading, 0f);
        }
        
        for (int i = 0; i < listAccumuationPrize.Count; i++)
        {
            // The prize with Id n unlocks at n*7 claimed days, e.g. Id 2 at 14, and is highlighted
            // only while unclaimed.
            if (accumulation >= listAccumuationPrize[i].Id * 7 && !listAccumuationPrize[i].GetIsReceive())
            {
                listAccumuationPrize[i].ShowImgBg();
            }
        }
    }

    private void GetAccumulationNum()
    {
        // Reset first so repeated Init calls recount rather than add to the old total.
        DailyBenefitManager.Instance.CheckInAccumulation = 0;
        for (int i = 0; i < DailyBenefitManager.Instance.DailyAttendance.Count; i++)
        {
            if (DailyBenefitManager.Instance.DailyAttendance[i].isReceived)
            {
                DailyBenefitManager.Instance.CheckInAccumulation++;
            }
        }
    }

    private void GetCurrentDateIndex()
    {
        // Day ids are 1-based, so a current day with id 8 gives index 7.
        DailyBenefitManager.Instance.CurrentCheckInIndex = DailyBenefitManager.Instance.DailyAttendance
            .Find(t => t.isCurrentDate).id - 1;
    }

    private void GetListAccumulate()
    {
        for (int i = 0; i < DailyBenefitManager.Instance.AccummulationsAttendance.Count; i++)
        {
            listAccumuationPrize[i].Init(DailyBenefitManager.Instance.AccummulationsAttendance[i]);
        }
    }

    private void GetListAttendance(bool isInstantiate = false)
    {
        if (isInstantiate)
        {
            // Old date objects are destroyed and the list emptied before new ones are created, so
            // a rebuild doesn't duplicate days.
            ClearListItem();
            _listDate.Clear();
            for (int i = 0; i < DailyBenefitManager.Instance.DailyAttendance.Count; i++)
            {
                var newItem = Instantiate(dateItem, dateItemContainer);
                newItem.Init(DailyBenefitManager.Instance.DailyAttendance[i]);
                _listDate.Add(newItem);
            }
        }
        else
        {
            // The reuse path expects _listDate to already hold one item per attendance entry from
            // an earlier build.
            for (int i = 0; i < DailyBenefitManager.Instance.DailyAttendance.Count; i++)
            {
                _listDate[i].Init(DailyBenefitManager.Instance.DailyAttendance[i]);
            }
        }
    }

    void ClearListItem()
    {
        var items = dateItemContainer.GetComponentsInChildren<DateItem>();
        if (items != null)
        {
            foreach (var g in items)
            {
                Destroy(g.gameObject);
            }
        }
    }

    void OnClickCheckIn()
    {
        // The first callback runs on a successful check-in and updates the local state; the second
        // only logs.
        API.PostCheckIn(() =>
        {
            Debug.Log("CheckedIn");
            UpdateDataCheckIn();
        }, () =>
        {
            Debug.Log("USER_IS_CHECKED_IN_BEFORE");
        });
    }

    void UpdateDataCheckIn()
    {
        foreach (var t in DailyBenefitManager.Instance.DailyAttendance)
        {
            DailyBenefitManager.Instance.CurrentCheckInIndex++;
            if (t.isReceived == false)
            {
                t.isReceived = true;
                break;
            }
        }

        // Every claimed day gets the received display, not just the one marked now.
        for (int i = 0; i < DailyBenefitManager.Instance.DailyAttendance.Count; i++)
        {
            if (DailyBenefitManager.Instance.DailyAttendance[i].isReceived == true)
            {
                _listDate[i].ShowObjReceived();
            }
        }
    }

    void OnClickReCheck()
    {
    }
}
