/*
 * Draws one quest or achievement card from a DailyQuestItemData and sets up its claim button. Init
 * needs eDailyType set beforehand, since the claim button and the received marker branch on it.
 * Reward amounts of zero or less hide their label. Hovering raises the shared describe events with
 * the card's description and anchor. Pressing claim asks DailyQuest to remember the scroll
 * position and locks the button.
 */
using DG.Tweening;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static API;
using static QuestAchievement.EventManager;

public class DailyQuestItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Slider")]
    [SerializeField] private ImageSlider imgSliderTarget;
    [Header("Reward")]
    [SerializeField] private DecribeElement decribeElementGold;
    [SerializeField] private DecribeElement decribeElementSilver;
    [SerializeField] private DecribeElement decribeElementEnergy;
    [SerializeField] private DecribeElement decribeElementExp;
    [SerializeField] private TextMeshProUGUI txtContent;
    [SerializeField] private Image imgDescibe;
    [SerializeField] private StarDisplay mutilEnableStar;
    [SerializeField] private Image imgBg;
    [SerializeField] private SelectableElement btnClaim;
    [SerializeField] private GameObject objReceived;
    [SerializeField] private TextMeshProUGUI txtQuestCount;
    [SerializeField] private Transform describePos;
    [SerializeField] private DailyQuestItemData _data;
    public DailyQuestItemData Data => _data;

    public void Init(DailyQuestItemData quest)
    {
        _data = quest;
        SetButtonClaim();
        SetValueDecribeElement(decribeElementGold, _data.gold);
        SetValueDecribeElement(decribeElementSilver, _data.silver);
        SetValueDecribeElement(decribeElementEnergy, _data.energy);
        SetValueDecribeElement(decribeElementExp, _data.exp);
        // The slider shows actualValue out of value.
        imgSliderTarget.Initialize(_data.actualValue, _data.value);
        txtContent.text = _data.name;
        SetImageReceived();
        imgDescibe.sprite = _data.sprDecribe;
        ShowStarGroup();
        imgBg.sprite = _data.sprBg;
    }

    private void SetImageReceived()
    {
        switch (_data.eDailyType)
        {
            case EQuestType.DailyQuest:
                objReceived.SetActive(_data.isCompleted);
                break;
            case EQuestType.Achievement:
                // An achievement counts as fully received at five or more stars, whatever isFinish
                // says.
                objReceived.SetActive(_data.numberStar >= 5);

                break;

            default:
                break;
        }

    }
    #region Button Logic
    private void SetButtonClaim()
    {
        void SetButtonClaimDailyQuest()
        {
            // A daily claim is enabled only when the quest is completed and not yet received. A
            // received quest is shown unselected; anything else is shown selected.
            btnClaim.Interactable = _data.isCompleted && (!_data.isReceivedReward);
            if (_data.isReceivedReward)
            {
                btnClaim.IsSelected = false;
            }
            else
            {
                btnClaim.IsSelected = true;
            }

            btnClaim.OnClick(() =>
            {
                OnClickClaimDailyQuest();
            });
        }
        void SetButtonClaimAchievement()
        {
            // Checked in order: finished achievements are locked and unselected. Progress at or
            // above the target, such as 50 of 50, makes claim available. Below it, such as 30 of
            // 50, the button shows selected but cannot be pressed.
            if (_data.isFinish)
            {
                btnClaim.DeselectAndNonInteractable();
            }
            else if (_data.actualValue >= _data.value)
            {
                btnClaim.SelectAndInteractable();
            }
            else
            {
                btnClaim.IsSelected = true;
                btnClaim.Interactable = false;
            }
            btnClaim.OnClick(() =>
            {
                OnClickClaimAchievement();
            });
        }
        switch (_data.eDailyType)
        {
            case EQuestType.DailyQuest:
                SetButtonClaimDailyQuest();
                break;
            case EQuestType.Achievement:
                SetButtonClaimAchievement();
                break;
            default:
                break;
        }
    }

    private void ShowStarGroup()
    {
        if (!_data.isShowStar)
        {
            mutilEnableStar.gameObject.SetActive(false);
        }
        else
        {
            mutilEnableStar.gameObject.SetActive(true);
            mutilEnableStar.CurrentStars = _data.numberStar;
        }
    }

    /// <summary>
    /// The scroll position is saved before the button is locked, so the list rebuilt after the
    /// reward returns to the same place.
    /// </summary>
    private void OnClickClaimDailyQuest()
    {
        DailyQuest.Instance.SavePosScrollView();
        btnClaim.DeselectAndNonInteractable();
    }

    private void OnClickClaimAchievement()
    {
        DailyQuest.Instance.SavePosScrollView();
        btnClaim.DeselectAndNonInteractable();
    }
    #endregion

    #region pointer effect
    public void OnPointerEnter(PointerEventData eventData)
    {
        OnShowDescribe?.Invoke(_data.description, describePos);
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        OnHideDescribe?.Invoke();
    }
    public void SetButtonClaimWhenRewarded()
    {
        btnClaim.DeselectAndNonInteractable();
    }
    #endregion
    #region Handle Common
    private void SetValueDecribeElement(DecribeElement element, int value)
    {
        // Zero or negative amounts hide the label, so a card lists only the rewards it gives.
        if (value <= 0)
        {
            element.Disable();
        }
        else
        {
            element.SetContent(value.ToString());
        }
    }
    #endregion
}
