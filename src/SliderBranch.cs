/*
 * Shows daily-quest milestone progress as a slider split into equal segments between the
 * thresholds 0, 10, 30, 50 and 100, with one gift button per threshold above zero. Initialize sets
 * up the slider once, rewires the receive-all button, pushes the current total through
 * TotalMilestones, and refreshes the labels and gift buttons. Gift state comes from
 * DailyQuestManager: a gift is claimable when the total has reached its threshold and it has not
 * yet been received. The claimable indexes are collected in the manager for the receive-all
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using EduGame;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SliderBranch : MonoBehaviour
{
    [SerializeField] TMP_Text txtAchieStar;
    [SerializeField] private List<TMP_Text> txtLimitGifts;

    [SerializeField] private List<SelectableElement> btn_Gifts;
    [SerializeField] private Button btnAchieReciveAll;
    List<int> limitGifts = new List<int> { 0, 10, 30, 50, 100};

    [SerializeField] private ImageSlider slider;

    private bool isInitialized = false;

    public int TotalMilestones
    {
        set
        {
            float targetValue=0;
            // Each of the four segments takes a quarter of the bar. For example, value 20 lies in
            // 10..30 (i = 1), giving 0.25 + 0.25 × 10/20 = 0.375, which is sent to the slider as
            // 37.5. Values above 100 or below 0 match no segment and yield 0.
            float maxPerRange = 1f / (limitGifts.Count - 1);
            for (int i = 0; i < limitGifts.Count - 1; i++)
            {
                int minMilestone = limitGifts[i];
                int maxMilestone = limitGifts[i + 1];

                if (value >= minMilestone && value <= maxMilestone)
                {
                    targetValue = (i * maxPerRange) + (maxPerRange * (value - minMilestone) / (maxMilestone - minMilestone));
                    break;
                }
            }

            txtAchieStar.text = value.ToString();

            slider.SetTargetValue(targetValue * 100);
        }
    }

    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        // The slider is initialized only on the first call, so later calls move it from its
        // current value instead of resetting it.
        if (!isInitialized)
        {
            slider.Initialize(currentValue, maxValue, displayFormat);

            isInitialized = true;
        }
        
        // The listener is cleared before adding, so repeated Initialize calls leave a single
        // handler.
        btnAchieReciveAll.onClick.RemoveAllListeners();
        btnAchieReciveAll.onClick.AddListener(OnClickAchieReceiveAll );

        TotalMilestones = Singleton<DailyQuestManager>.Instance.TotalMilestones;

        UpdateTextsLimitGift();
        UpdateListBtnGift();
    }

    private void OnClickAchieReceiveAll()
    {
        ListRewardAchievementGift listRewardAchievementGift = new ListRewardAchievementGift();
        listRewardAchievementGift.ListReward.AddRange(Singleton<DailyQuestManager>.Instance.ActualListCanReceive);

        API.PutAchievementRewardGift(listRewardAchievementGift);
    }



    private void UpdateListBtnGift()
    {
        btnAchieReciveAll.interactable = false;
        // The claimable list is cleared first, so it reflects only this pass.
        Singleton<DailyQuestManager>.Instance.ActualListCanReceive.Clear();

        int totalMilestones = Singleton<DailyQuestManager>.Instance.TotalMilestones;
        List<bool> listReceived = Singleton<DailyQuestManager>.Instance.LastAchievementElementForGift.ListReceived;

        

        if(listReceived == null)
        {
            foreach (var btn_Gift in btn_Gifts)
            {
                btn_Gift.DeselectAndNonInteractable();
            }
            return;
        }

        // There is one flag per nonzero threshold, and flag i is set once the total reaches
        // limitGifts[i+1]; for example, a total of 35 enables gifts 0 and 1.
        List<bool> listCanClick = new List<bool> { false, false, false, false };


        for (int i = 0; i < listCanClick.Count; i++)
        {
            if (totalMilestones >= limitGifts[i+1])
                listCanClick[i] = true;
        }

        // Index i is also used in listReceived and listCanClick, so both need at least as many
        // entries as btn_Gifts.
        for (int i = 0; i < btn_Gifts.Count; i++)
        {
            if ((!listReceived[i]) && listCanClick[i])
            {
                btnAchieReciveAll.interactable = true;
                btn_Gifts[i].SelectAndInteractable();

                // The list is cleared at the start of this method, so each index is queued once.
                Singleton<DailyQuestManager>.Instance.ActualListCanReceive.Add(i);
            }
            else
                btn_Gifts[i].DeselectAndNonInteractable();
        }


    }

     private void UpdateTextsLimitGift()
    {
        for (int i=0; i<txtLimitGifts.Count; i++)
        {
            TMP_Text textMP_Text = txtLimitGifts[i];

            // Label i shows threshold i+1; any labels beyond the four thresholds are hidden.
            if (i + 1 < limitGifts.Count)
            {
                textMP_Text.text = limitGifts[i + 1].ToString();
                textMP_Text.gameObject.SetActive(true) ;
            }
            else
                textMP_Text.gameObject.SetActive(false);
        }
    }
}
