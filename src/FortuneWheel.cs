/*
 * Runs the lucky-wheel spin. Awake lays out the twelve parts at even angles and wires the single
 * and five-spin buttons. A click checks tickets, starts a long placeholder rotation and calls
 * API.GetWheelSpin. When the result reaches DailyBenefitManager.HandleWheelSpin, StartSpin cancels
 * the placeholder and a coroutine turns the wheel onto the reward. Half a second later it shows
 * the reward popup from ItemRewards, clears that list and resets the spin flags.
 */
using UnityEngine;
using UnityEngine.UI;
using EduGame.APIDataType;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Collections;

public class FortuneWheel : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] Button spinButton;
    [SerializeField] Button spinButton2;
    [SerializeField] Button spinTapButton;
    [SerializeField] Transform wheelRotate;
    [SerializeField] Transform wheelPartsParent;
    [SerializeField] List<WheelPart> wheelParts = new List<WheelPart>();
    [SerializeField] WheelPart wheelPart;
    [SerializeField] Image mask;
    [Header("Fortune Wheel Properties")]
    bool _spinning;
    float _anglePerReward;
    int _selectReward;

    public static FortuneWheel Instance;
    public int RewardCount;


    private void Awake()
    {
        Instance = this;
        spinButton.onClick.AddListener(OnClickSpin);
        spinTapButton.onClick.AddListener(OnClickSpin);
        spinButton2.onClick.AddListener(OnClickSpinFive);

        _spinning = false;
        RewardCount = 12;
        // This is integer division: 360 / 12 gives 30 degrees per slot.
        _anglePerReward = 360/RewardCount;
        // Requires at least RewardCount entries in wheelParts.
        for (int i = 0; i < RewardCount; i++)
        {
           wheelParts[i].transform.localEulerAngles = new Vector3(0, 0, i * _anglePerReward);
        }
    }

    void Start()
    {
        GetListItem();
    }

    public int SelectedReward
    {
        get { return _selectReward; }
        // Clamps to the range 0..prizes.Length inclusive.
        set { _selectReward = Mathf.Clamp(value, 0, FortuneWheelConfig.Instance.prizes.Length); }
    }

    public void GetListItem()
    {
        for (int i = 0; i < wheelParts.Count ; i++)
        {
            // Needs WheelItems to hold at least as many items as wheelParts.
            wheelParts[i].Init(DailyBenefitManager.Instance.WheelItems[i]);
        }
    }

    public void OnClickSpin()
    {
        if (UILuckySpin.Instance.Ticket <= 0)
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Bạn không đủ vé", "", "Đóng");
            return;
        }
        // _spinning blocks a new request while a spin or its animation is running.
        if (_spinning)
        {
            return;
        }
        _spinning = true;
        SpinWhileAwaitApi();
        API.GetWheelSpin( 1, () => { _spinning = false; });
    }
    public void OnClickSpinFive()
    {
        if (UILuckySpin.Instance.Ticket <5)
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Bạn không đủ vé", "", "Đóng");
            return;
        }
        if (_spinning)
        {
            return;
        }
        SpinWhileAwaitApi();
        _spinning = true;
        API.GetWheelSpin( 5, () => { _spinning = false; });
    }

    public int TargetToStopOn
    {
        get
        {
            return DailyBenefitManager.Instance.IdReward -1;
        }
    }

    public void StartSpin()
    {
        mask.gameObject.SetActive(true);
        wheelRotate.transform.DOKill();
         // The angle is whole turns plus the slot offset. For example, SpeedMultiplier 3 and
         // IdReward 4 give 1080 + 3 × 30 = 1170, which is applied as −1170 so the wheel turns
         // clockwise.
         var angle = 360 * FortuneWheelConfig.Instance.SpeedMultiplier + ((DailyBenefitManager.Instance.IdReward - 1) * _anglePerReward);

        StartCoroutine(RotateWheel(FortuneWheelConfig.Instance.Duration, -angle));
        
        UILuckySpin.Instance.UpdateBackGround();
    }

    private void SpinWhileAwaitApi()
    {
        wheelRotate.transform.DOKill();
        // This 10-second turn is only a wait animation. StartSpin's DOKill cancels it before
        // OnComplete, so the timeout notice appears only if no spin result arrives within 10
        // seconds.
        wheelRotate.transform.DORotate(new Vector3(0, 0, -1800), 10, RotateMode.FastBeyond360).
            SetEase(Ease.OutCubic).
            OnComplete(() => {
                _spinning = false; Singleton<Notice>.Instance.Show("request_time_out");
            });
    }



    IEnumerator RotateWheel(float time, float maxAngle)
    {
        _spinning = true;

        float timer = 0.0f;
        float startAngle = wheelRotate.transform.eulerAngles.z;
        // Subtracting the start angle makes the final z equal the target itself, whatever angle
        // the wheel started at: start 90 and target −1170 animate over −1260 and end at −1170.
        maxAngle = maxAngle - startAngle;

        while (timer < time)
        {
            float angle = maxAngle * FortuneWheelConfig.Instance.AnimationCurve.Evaluate(timer / time);
            wheelRotate.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        wheelRotate.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        StartCoroutine(ShowHideParticles());
    }

    // Method to call after wheel stops spinning to give out prize
    public void GivePrize()
    {
        _spinning = false;
        _selectReward =0;
    }

    private IEnumerator ShowHideParticles()
    {
        yield return new WaitForSeconds(.5f);
        mask.gameObject.SetActive(false);
        List<WheelItem> list = DailyBenefitManager.Instance.ItemRewards;
        PopupRewardManager.Instance.ShowReward(PopupRewardManager.Instance.GetListRewardItem(list));
        DailyBenefitManager.Instance.ItemRewards.Clear();
        GivePrize();
    }

}
