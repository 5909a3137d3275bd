/*
 * Shows one day of the daily check-in calendar and handles its claim. Init copies the day record,
 * fills in the amount and day number, and makes the slot glow when it is today and unclaimed. It
 * also marks the slot received and shows the gold, exp or item icon by reward type. Clicking posts
 * a check-in; on success the reward popup opens, the shared record in DailyBenefitManager is
 * updated, and UIDailyBenefit refreshes its current day and progress bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EduGame.APIDataType;


public class DateItem : MonoBehaviour
{
    [SerializeField] Button btnClaim;
    [SerializeField] Image imgItem;
    [SerializeField] Image imgExp;
    [SerializeField] Image imgGold;
    [SerializeField] Image imgGlow;
    [SerializeField] Text txtItemNum;
    [SerializeField] Text txtDate;
    [SerializeField] Text txtAmount;
    [SerializeField] GameObject objRecheck;
    [SerializeField] GameObject objReceived;
    UserDailyAttendanceCheckDTO _curDate;
    public UserDailyAttendanceCheckDTO DateData { get { return _curDate; } }

    private void Start()
    {
        btnClaim.onClick.AddListener(OnclickCheckIn);
    }
    private void OnclickCheckIn()
    {
        // The request carries no day id; only the success callback updates this slot, while the
        // failure callback just logs.
        API.PostCheckIn(() =>
        {
            var item = new SslSocket.ResponseDTO.RewardItemDTO
            {
                RewardType = _curDate.rewardType,
                ItemId = _curDate.itemId,
                Amount = _curDate.amount
            };
            List<SslSocket.ResponseDTO.RewardItemDTO> list = new List<SslSocket.ResponseDTO.RewardItemDTO>();
            list.Add(item);
            PopupRewardManager.Instance.ShowReward(list);
            UpdateDataCheckIn(_curDate.id);
        }, () =>
        {
            UnityEngine.Debug.Log("USER_IS_CHECKED_IN_BEFORE");
        });
    }
    /// <summary>
    /// Looks the day up by id in DailyBenefitManager.DailyAttendance, so the id must be in that
    /// list or Find returns null.
    /// </summary>
    private void UpdateDataCheckIn(int id)
    {
        UserDailyAttendanceCheckDTO dateUser = DailyBenefitManager.Instance.DailyAttendance.Find(x => x.id == id);
        // The guard makes the counters move at most once per day: a second success for an already
        // received day skips both increments but still refreshes the view.
        if (dateUser.isReceived == false)
        {
            dateUser.isReceived = true;
            dateUser.isCurrentDate = false;
            DailyBenefitManager.Instance.CurrentCheckInIndex++;
            DailyBenefitManager.Instance.CheckInAccumulation++;
        }
        ShowObjReceived();
        UnSetGlowing();
        btnClaim.interactable = false;
        UIDailyBenefit.Instance.UpdateCurrentDate();
        UIDailyBenefit.Instance.UpdateProgressBar();
    }
    public void Init(UserDailyAttendanceCheckDTO userDailyAttendanceCheckDTO)
    {
        _curDate = userDailyAttendanceCheckDTO;
        txtItemNum.text = _curDate.id.ToString();
        SetAmount(_curDate.amount);
        SetBackGround();
        // A day already received never glows; only today's unclaimed slot enables the claim
        // button, through SetGlowing.
        if (_curDate.isCurrentDate == true && _curDate.isReceived == false)
        {
            SetGlowing();
        }
        if (_curDate.isReceived == true)
        {
            ShowObjReceived();
        }
        // Reward types other than GOLD, EXP and ITEM leave every icon unchanged.
        switch (_curDate.rewardType)
        {
            case SslSocket.Enum.RewardTypeEnum.GOLD:
                ShowGold();
                HideExp();
                break;
            case SslSocket.Enum.RewardTypeEnum.EXP:
                ShowExp();
                HideGold();
                break;
            case SslSocket.Enum.RewardTypeEnum.ITEM:
                ShowItem(userDailyAttendanceCheckDTO.itemId);
                HideGold();
                HideExp();
                break;
        }
    }
    /// <summary>
    /// With isReceived true it only shows the received marker; otherwise it enables claiming and
    /// turns on the glow image.
    /// </summary>
    public void SetGlowing(bool isReceived = false, bool isInit = false)
    {
        if (isReceived)
        {
            ShowObjReceived();
        }
        else
        {
            btnClaim.interactable = true;
            imgGlow.gameObject.SetActive(true);
        }
    }
    public void UnSetGlowing()
    {
        btnClaim.interactable = false;
        imgGlow.gameObject.SetActive(false);
    }
    private void SetBackGround()
    {
    }
    private void SetAmount(long amount)
    {
        txtAmount.text = amount.ToString();
    }
    private void ShowItem(string itemId)
    {
        // Shop items index the sprite table by item type and item.index. Anything not found in the
        // shop is looked up as a ticket in InventoryManager, whose index goes through
        // ConvertTiketToIndex first.
        ItemInfo item = ShopManager.Instance.GetItemInfo(itemId);
        if (item != null)
        {
            int typeIndex = ShopManager.Instance.ConvertItemTypeToIndex(item.itemType);
            imgItem.sprite = UIDailyBenefit.Instance.listImageItem.ImgShopItems[typeIndex].img[item.index];
        }
        else
        {
            item = InventoryManager.Instance.GetInfoTicket(itemId);
            int typeIndex = ShopManager.Instance.ConvertItemTypeToIndex(item.itemType);
            imgItem.sprite = UIDailyBenefit.Instance.listImageItem.ImgShopItems[typeIndex].img[InventoryManager.Instance.ConvertTiketToIndex(item.index)];
        }
        imgItem.gameObject.SetActive(true);
    }
    private void ShowExp()
    {
        imgExp.gameObject.SetActive(true);
    }
    private void HideExp()
    {
        imgExp.gameObject.SetActive(false);
    }
    private void ShowGold()
    {
        imgGold.gameObject.SetActive(true);

    }
    private void HideGold()
    {
        imgGold.gameObject.SetActive(false);

    }
    public void ShowObjReceived()
    {
        objReceived.SetActive(true);
    }
}
