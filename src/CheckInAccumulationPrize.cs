/*
 * Shows one cumulative check-in reward slot and lets the player claim it. Init takes a prize
 * record and sets the claimed marker, dimmed icon and highlight from its isReceived flag and the
 * check-in total held by DailyBenefitManager. A click sends the claim by id, and on success the
 * slot switches to the claimed look and the reward popup opens.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using EduGame.APIDataType;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;

public class CheckInAccumulationPrize : MonoBehaviour
{
    [SerializeField] Button btnClaim;
    [SerializeField] Image imgPrize;
    [SerializeField] Image imgBg;
    [SerializeField] Image imgClaim;

    private int _id;
    public int Id { get { return _id; } }
    private UserAccumulationDailyAttendanceCheckDTO _prize;

    public void Start()
    {
        btnClaim.onClick.AddListener(OnClickClaim);
    }

    private void OnClickClaim()
    {
        // Only the success callback changes the slot; the failure callback only logs.
        API.ClaimCheckInAccumulation(_id, () =>
        {
            ShowImgClaim();
            imgPrize.color = new Color(1, 1, 1, 0.5f);
            HideImgBg();
            var item = new SslSocket.ResponseDTO.RewardItemDTO
            {
                RewardType = _prize.rewardType,
                ItemId = _prize.itemId,
                Amount = _prize.amount
            };
            List<SslSocket.ResponseDTO.RewardItemDTO> list = new List<SslSocket.ResponseDTO.RewardItemDTO>();
            list.Add(item);
            btnClaim.interactable = false;
            PopupRewardManager.Instance.ShowReward(list);
        }, () =>
        {
            UnityEngine.Debug.Log("DO_NOT_ENOUGH_CONDITION");

        });
    }

    public void Init(UserAccumulationDailyAttendanceCheckDTO prize)
    {
        _id = prize.id;
        _prize = prize;
        if (prize.isReceived == true)
        {
            ShowImgClaim();

            imgPrize.color = new Color(1, 1, 1, 0.5f);
        }
        // Slot N becomes claimable after N*7 check-ins: for id 2 the highlight appears once
        // CheckInAccumulation reaches 14, unless the prize is already received.
        if (DailyBenefitManager.Instance.CheckInAccumulation >= _id * 7 && prize.isReceived != true)
        {
            ShowImgBg();
        }

    }

    public bool GetIsReceive()
    {
        return _prize.isReceived;
    }
    public void ShowImgBg()
    {
        imgBg.gameObject.SetActive(true);
    }
    private void HideImgBg()
    {
        imgBg.gameObject.SetActive(false);
    }
    private void ShowImgClaim()
    {
        imgClaim.gameObject.SetActive(true);
    }
}
