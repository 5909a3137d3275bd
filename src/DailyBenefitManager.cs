/*
 * Holds the daily-benefit state shared by the check-in and lucky-wheel screens. Each Handle method
 * deserializes a JSON response string and overwrites the matching lists and counters.
 * HandleWheelInfo also reorders the wheel items and refreshes UILuckySpin if one exists.
 * HandleWheelSpin stores the spin result and starts the FortuneWheel animation, which later reads
 * ItemRewards and IdReward back from here.
 */
using System.Collections.Generic;
using UnityEngine;
using EduGame.APIDataType;
using System.Linq;
using Newtonsoft.Json;

public class DailyBenefitManager : Singleton<DailyBenefitManager>
{
    public List<UserDailyAttendanceCheckDTO> DailyAttendance { get; set; } = new List<UserDailyAttendanceCheckDTO>();
    public List<UserAccumulationDailyAttendanceCheckDTO> AccummulationsAttendance { get; set; } = new List<UserAccumulationDailyAttendanceCheckDTO>();
    public List<WheelItem> WheelItems { get; set; } = new List<WheelItem>();
    public List<WheelAccummulation> WheelAccummulations { get; set; } = new List<WheelAccummulation>();
    public int WheelTicket;
    public int TimesOfSpinned;
    public int TimesOfArchied;
    public int IdWheelPart;
    public int NumberReward;
    public List<WheelItem> ItemRewards { get; set; } = new List<WheelItem>();
    public int IdReward = -1;
    public int CurrentCheckInIndex { get; set; }
    public int CheckInAccumulation { get; set; }
    public string userNameClickedToggle = string.Empty;
    public void HandleAttendanceData(string res)
    {
        var responseData = JsonConvert.DeserializeObject<DataAPI<UserDailyAttendanceCheckResponseDTO>>(res);
        DailyAttendance = responseData.data.listDataDailyAttendanceCheck;
        AccummulationsAttendance = responseData.data.listDataAccumulation;
    }

    public void HandleWheelInfo(string res)
    {
        var responseData = JsonConvert.DeserializeObject<DataAPI<WheelInfo>>(res);
        WheelItems = responseData.data.WheelItems;
        SetListWheelPart(WheelItems);
        WheelAccummulations = responseData.data.WheelAccummulations;
        NumberReward = 0;
        // NumberReward ends up as the count of accumulation rewards not yet received.
        foreach (var item in WheelAccummulations)
        {
            if (!item.isReceived) NumberReward++;
        }
        WheelTicket = responseData.data.NumberOfWheelTicket;
        TimesOfArchied = responseData.data.TimesOfArchived;
        // Stores spins minus archived; for example, 23 spun and 20 archived leaves 3.
        TimesOfSpinned = responseData.data.TimesOfSpinned - TimesOfArchied;
        if (UILuckySpin.Instance != null)
            UILuckySpin.Instance.Init();
    }

    public void HandleWheelSpin(string res)
    {
        var responseData = JsonConvert.DeserializeObject<DataListAPI<WheelItem>>(res);
        var rewards = responseData.data;
        ItemRewards = responseData.data;
        // The wheel stops on the last reward in the response, so a five-spin result lands on its
        // fifth item; the list must be non-empty.
        IdReward = rewards[rewards.Count - 1].Id;
        FortuneWheel.Instance.StartSpin();
    }

    // Sắp xếp trả phần thưởng trước phần thưởng sau
    private void SetListWheelPart(List<WheelItem> list)
    {
        // Sorting in place keeps the same WheelItems instance, so FortuneWheel.GetListItem gives
        // wheelParts[i] the item with the i-th smallest Id.
        var sorted = list.OrderBy(x => x.Id).ToList();
        list.Clear();
        list.AddRange(sorted);
    }

}
