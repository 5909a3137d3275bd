/*
 * Base view for one quest row: Init stores the quest data and drives the whole display, choosing
 * the claim button state through three overridable checks, showing only positive rewards, and
 * filling the progress slider, text and describe sprite. Subclasses supply the checks and the
 * claim handler, and hovering raises shared show and hide describe events with the row's
 * description and anchor.
 */
using EduGame;
using EventManager = QuestAchievement.EventManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class BaseQuestItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] protected Image imgDescribe;
    [SerializeField] protected Image imgQuest;
    [SerializeField] protected GameObject iconDone;
    [SerializeField] protected ImageSlider imgSliderTarget;

    [SerializeField] protected DecribeElement decribeElementGold;
    [SerializeField] protected DecribeElement decribeElementSilver;
    [SerializeField] protected DecribeElement decribeElementEnergy;
    [SerializeField] protected DecribeElement decribeElementExp;
    [SerializeField] protected TextMeshProUGUI txtContent;                              //Chuỗi content của quest
    [SerializeField] protected Button btnClaim;                                         //Button để nhận thưởng (gửi request lên server)
    [SerializeField] protected Transform describePos;                                   //Vị trí để hiển thị phần Describe quest
    [SerializeField] protected TMP_Text txtBtn;

    DailyQuestItemData _data;
    public DailyQuestItemData Data => _data;

    public virtual void Init(DailyQuestItemData quest)
    {
        // If any step throws, the exception is swallowed and the remaining steps are skipped,
        // leaving the row partly set up.
        try
        {
            _data = quest;
            SetButtonClaim();                                                       // Set trạng thái của button claim tùy vào từng loại quest
            SetValueDescribeElement(decribeElementGold, _data.gold);
            SetValueDescribeElement(decribeElementSilver, _data.silver);
            SetValueDescribeElement(decribeElementEnergy, _data.energy);
            SetValueDescribeElement(decribeElementExp, _data.exp);
            SetIconDone();
            SetSliderTarget();
            txtContent.text = _data.name;
            imgDescribe.sprite = _data.sprDecribe;
        }
        catch
        {

        }
    }

    protected void SetSliderTarget()
    {
        imgSliderTarget.Initialize(Data.actualValue, Data.value);
    }

    protected virtual void SetImageIcon()
    {
    }

    protected virtual void SetIconDone()
    {
        /// set icon trạng thái done (biểu tượng Complete)
    }

    #region Describe

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Data is null until Init runs, so hovering a row that was never initialized raises
        // nothing.
        if (_data == null) return;
        QuestAchievement.EventManager.OnShowDescribe?.Invoke(_data.description, describePos);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_data == null) return;
        QuestAchievement.EventManager.OnHideDescribe?.Invoke();
    }

    #endregion

    #region DecribeElement

    void SetValueDescribeElement(DecribeElement element, int value)
    {
        // Zero or negative rewards hide their element instead of showing the number.
        if (value <= 0)
        {
            element.Disable();
            return;
        }

        element.SetContent(value.ToString());
    }

    #endregion

    #region Claim button

    /// <summary>
    /// Checks run in priority order: received beats complete, and complete beats not complete; if
    /// none is true, the button is left as it was. The base checks all return false, so without an
    /// override the button is never touched here.
    /// </summary>
    void SetButtonClaim()
    {
        if (CheckReceived())
        {
            SetButtonClaimReceived();
            return;
        }

        if (CheckCompleteNotReceived())
        {
            SetButtonClaimCompleteNotReceived();
            return;
        }

        if (CheckNotComplete())
        {
            SetButtonClaimNotComplete();
            return;
        }
    }

    protected virtual bool CheckNotComplete()
    {
        return false;
    }
    protected virtual bool CheckCompleteNotReceived()
    {
        return false;
    }

    protected virtual bool CheckReceived()
    {
        return false;
    }

    protected virtual void OnClickButtonClaimNotComplete()
    {

    }

    /// <summary>
    /// Disabling on click stops repeated claims from the same button; overrides that don't call
    /// base skip this.
    /// </summary>
    protected virtual void OnClickButtonClaimCompleteNotReceived()
    {
        btnClaim.interactable = false;
    }

    protected virtual void SetButtonClaimNotComplete()
    {

    }

    void SetButtonClaimCompleteNotReceived()
    {
        btnClaim.interactable = true;
        txtBtn.text = "Nhận";
        // Init can run again on the same row, so old listeners are cleared first; otherwise one
        // click would fire every handler attached by earlier Init calls.
        btnClaim.onClick.RemoveAllListeners();
        btnClaim.onClick.AddListener(OnClickButtonClaimCompleteNotReceived);
    }

    public void SetButtonClaimReceived()
    {
        btnClaim.interactable = false;
        txtBtn.text = "Đã nhận";
    }
    #endregion
}
