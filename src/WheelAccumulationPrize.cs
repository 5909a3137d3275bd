/*
 * One spin-count milestone prize. Init shows it either as claimed and dimmed, or as locked until
 * UpdateBg finds that the shared spin count has reached its threshold, which highlights it and
 * enables the claim button. Claiming posts the milestone id; on success it decrements the
 * manager's pending reward count, refetches wheel info when that count reaches zero, and marks the
 * prize claimed locally.
 */
using EduGame;
using EduGame.APIDataType;
using UnityEngine;
using UnityEngine.UI;

public class WheelAccumulationPrize : MonoBehaviour
{
    [SerializeField] private Button btnClaim;
    [SerializeField] private Image imgPrize;

    [SerializeField] private Image imgBg;
    [SerializeField] private Image imgClaim;
    
    [SerializeField] private Text numberToArchive;
    
    private int _id;
    private WheelAccummulation _wheelAccummulation;
    private int _numberToArchive;

    public void Start()
    {
        btnClaim.onClick.AddListener(OnClickClaim);
    }

    void OnClickClaim()
    {
        API.PostBuyWheelTicket(_id, () =>
        {
            // Local state changes only inside the success callback, so a failed request leaves the
            // prize claimable.
            DailyBenefitManager.Instance.NumberReward--;
            if (DailyBenefitManager.Instance.NumberReward == 0)
            {
                API.GetWheelInfo();
            }
            HideImgBg();
            ShowImgClaim();
            imgPrize.color = new Color(1f, 1f, 1f, 0.5f);
            _wheelAccummulation.isReceived = true;
            btnClaim.interactable = false;
        });
    }

    public void Init(WheelAccummulation prize)
    {
        _id = prize.Id;
        _wheelAccummulation = prize;
        _numberToArchive = prize.NumberToArchive;
        numberToArchive.text = _numberToArchive.ToString();
        if (prize.isReceived)
        {
            ShowImgClaim();
            HideImgBg();
            btnClaim.interactable = false;
            imgPrize.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            // Disabled by default; UpdateBg re-enables it when the threshold is met.
            btnClaim.interactable = false;
            HideImgClaim();
            UpdateBg();
            imgPrize.color = Color.white;
        }
    }

    public void UpdateBg()
    {
        // E.g. with a threshold of 30, 32 spins and the prize unclaimed, it is highlighted and
        // enabled; below 30 nothing changes.
        if (UILuckySpin.Instance.NumberToArchive >= _wheelAccummulation.NumberToArchive && !_wheelAccummulation.isReceived)
        {
            ShowImgBg();
            btnClaim.interactable = true;
        }
    }

    void ShowImgBg()
    {
        imgBg.gameObject.SetActive(true);
    }

    void ShowImgClaim()
    {
        imgClaim.gameObject.SetActive(true);
    }

    void HideImgClaim()
    {
        imgClaim.gameObject.SetActive(false);
    }

    void HideImgBg()
    {
        imgBg.gameObject.SetActive(false);
    }
}
