/*
 * Specializes a quest row for achievements: it decides the claim state from progress against
 * target and the finish flag, picks background, icon and star sprites from the data's indexes, and
 * posts the reward claim after saving the scroll position.
 */
using EduGame;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AchievementItem : BaseQuestItem
{
    [SerializeField] Sprite[] sprBg;
    [SerializeField] Sprite[] sprIcon;
    [SerializeField] Image imgBg;
    [SerializeField] Image imgIcon;
    [SerializeField] StarDisplay starDisplay;

    protected override bool CheckCompleteNotReceived()
    {
        return Data.actualValue >= Data.value;
    }

    protected override bool CheckNotComplete()
    {
        return Data.actualValue < Data.value;
    }

    protected override bool CheckReceived()
    {
        return Data.isFinish;
    }

    public override void Init(DailyQuestItemData quest)
    {
        base.Init(quest);

        // indexBg is 1-based and wraps over the available backgrounds, e.g. indexBg 5 with 3
        // sprites gives (5-1)%3 = 1; indexIcon is 1-based with no wrap.
        imgBg.sprite        = sprBg[(Data.indexBg - 1) % sprBg.Length];
        imgIcon.sprite      = sprIcon[Data.indexIcon-1];
        starDisplay.CurrentStars = Data.numberStar;
    }

    protected override void OnClickButtonClaimCompleteNotReceived()
    {
        DailyQuest.Instance.SavePosScrollView();
        API.PostAchievementReward(this);
    }

    protected override void OnClickButtonClaimNotComplete()
    {
        base.OnClickButtonClaimNotComplete();
    }

    protected override void SetIconDone()
    {
        base.SetIconDone();
        iconDone.SetActive(Data.numberStar >= 5);
    }

    protected override void SetButtonClaimNotComplete()
    {
        base.SetButtonClaimNotComplete();
        btnClaim.interactable = false;
        txtBtn.text = "Nhận";
    }
}
