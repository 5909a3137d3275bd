/*
 * Runs the quest screen with two tabs, daily quests and achievements, each backed by its own paged
 * scroll view. A tab click sets State, which empties that tab's scroll view, and then requests
 * data. When DailyQuestManager raises its loaded event, ShowItems adds sprites to every item, cuts
 * the list into pages of five and reloads the view. Scrolling and the prev/next buttons update
 * CurrentPage, which turns those buttons off at the ends. Pressing a card's claim button calls
 * SavePosScrollView, so the next reload returns to the same position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static API;
using static QuestAchievement.EventManager;

public static class ListExtensions
{
    /// <summary>
    /// Cuts the list into consecutive slices with a shorter last one: 12 items at size 5 give
    /// slices of 5, 5 and 2. An empty list gives no slices. sliceSize must be positive, since the
    /// loop steps by it.
    /// </summary>
    public static List<List<T>> ChunkBy<T>(this List<T> items, int sliceSize = 30)
    {
        List<List<T>> chunks = new List<List<T>>();
        for (int i = 0; i < items.Count; i += sliceSize)
        {
            chunks.Add(items.GetRange(i, Math.Min(sliceSize, items.Count - i)));
        }
        return chunks;
    }
}
public class DailyQuest : Quest
{
    /// <summary>
    /// Set in Start; the quest cards use it to call SavePosScrollView.
    /// </summary>
    public static DailyQuest Instance;
    public static bool IsOpenAgain { get; set; }
    [Header("Common")]
    [SerializeField] private TextMeshProUGUI txtDescribe;
    [SerializeField] private SelectableElement btnNavDaily;
    [SerializeField] private SelectableElement btnNavAchie;
    [SerializeField] private Button btnExit1;
    [SerializeField] private Button btnExit2;
    [SerializeField] private SelectableElement btnScrollPrev;
    [SerializeField] private SelectableElement btnScrollNext;
    [SerializeField] private List<Sprite> sprBgs;

    [Header("DailyQuest")]
    [SerializeField] private GameObject dailyObj;
    [SerializeField] private Sprite[] dailySprIcons;


    [Header("Achievement")]
    [SerializeField] private SliderBranch sliderGift;
    [SerializeField] private GameObject achieObj;
    [SerializeField] private TMP_Text txtAchieStar;
    [SerializeField] private Sprite[] achieSprIcons;

    [Header("Scroll View")]
    [SerializeField] private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> scrollQuest;
    [SerializeField] private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> scrollAchivement;
    #region Private Params
    private SingleSelection singleNav;
    private EQuestType _state;
    private const int CountPerPage = 5;

    /// <summary>
    /// Setting the state resets the page, picks the matching scroll view and reloads it with no
    /// pages. This clears the previous content before new data arrives.
    /// </summary>
    private EQuestType State
    {
        get => _state;
        set
        {
            _state = value;
            CurrentPage = 0;
            if (value == EQuestType.DailyQuest)
            {
                _currentScroll = scrollQuest;
                SetDisplayAchieObj(false);
            }
            else
            {
                _currentScroll = scrollAchivement;
                SetDisplayAchieObj(true);
            }
            _currentScroll.Reload(new List<List<DailyQuestItemData>>());
        }
    }
    private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> _currentScroll;

    private int _currentPage;
    /// <summary>
    /// Each page is one scroller cell. With a single cell both arrows are off. Otherwise the first
    /// page disables prev and the last page disables next, so with 3 pages, page 0 allows only next
    /// and page 2 allows only prev.
    /// </summary>
    private int CurrentPage
    {
        get => _currentPage;
        set
        {
            _currentPage = value;
            if (_currentScroll == null) return;
            int currCells = _currentScroll.scroller.NumberOfCells;
            if (currCells == 1)
            {
                btnScrollPrev.DeselectAndNonInteractable();
                btnScrollNext.DeselectAndNonInteractable();
            }
            else
            {
                btnScrollPrev.SelectAndInteractable();
                btnScrollNext.SelectAndInteractable();
                if (_currentPage == 0)
                {
                    btnScrollPrev.DeselectAndNonInteractable();
                }
                if (_currentPage == currCells - 1)
                {
                    btnScrollNext.DeselectAndNonInteractable();
                }
            }
        }
    }

    private float _currentPos;

    [SerializeField] private float velocity;
    #endregion

    #region Core
    public void Start()
    {
        Instance = this;
        SetInitSingleNavigation();
        btnScrollPrev.OnClick(() => { OnClickButtonPre(); });
        btnScrollNext.OnClick(() => { OnClickButtonNext(); });

        btnExit1.onClick.RemoveAllListeners();
        btnExit1.onClick.AddListener(OnClickExit);
        btnExit2.onClick.RemoveAllListeners();
        btnExit2.onClick.AddListener(OnClickExit);

        scrollQuest.Initialized(FillDataToItem);
        scrollQuest.scroller.scrollerScrolled = HandleScrollerSnapped;
        scrollQuest.scroller.ScrollRect.onValueChanged.AddListener(HandleScrollRectChange);

        scrollAchivement.Initialized(FillDataToItem);
        scrollAchivement.scroller.scrollerScrolled = HandleScrollerSnapped;
        scrollAchivement.scroller.ScrollRect.onValueChanged.AddListener(HandleScrollRectChange);

        // The simulated click selects the daily tab at startup, which sets State and requests the
        // daily quests.
        btnNavDaily.Click();
    }

    private void HandleScrollRectChange(Vector2 value) => GetCurrentPage();

    private void HandleScrollerSnapped(EnhancedScroller scroller, Vector2 val, float scrollPosition) => GetCurrentPage();

    private void GetCurrentPage()
    {
        // The page is the cell found 50 units past the active scroll view's current position.
        CurrentPage = _currentScroll.scroller.GetCellViewIndexAtPosition(_currentScroll.scroller.ScrollPosition + 50);
    }

    private void FillDataToItem(GroupQuestItem item, List<DailyQuestItemData> data)
    {
        item.Init(data);
    }

    /// <summary>
    /// Set only by SavePosScrollView. It is cleared by tab clicks or once ShowItems restores the
    /// position, so a plain tab switch opens at the top.
    /// </summary>
    private bool flagAutoRequestAPIAchievements = false;
    public void SavePosScrollView()
    {
        flagAutoRequestAPIAchievements = true;
        _currentPos = _currentScroll.scroller._scrollPosition;
        GetCurrentPage();
    }
    /// <summary>
    /// These subscriptions are removed in OnDisable, so a hidden screen does not react to manager
    /// events.
    /// </summary>
    private void OnEnable()
    {
        DailyQuestManager.Instance.LoadedDailyQuest += UpdateUIDailyQuest;
        DailyQuestManager.Instance.LoadedAchievementQuest += UpdateUIAchivementQuest;
        DailyQuestManager.Instance.LoadAgainSrollView += ShowItems;
    }

    private void OnDisable()
    {
        DailyQuestManager.Instance.LoadedDailyQuest -= UpdateUIDailyQuest;
        DailyQuestManager.Instance.LoadedAchievementQuest -= UpdateUIAchivementQuest;
        DailyQuestManager.Instance.LoadAgainSrollView -= ShowItems;
    }

    private void SetInitSingleNavigation()
    {
        singleNav = new SingleSelection(btnNavAchie, btnNavDaily);
        btnNavDaily.OnClickAllwaySelect(OnClickDailyQuest);
        btnNavAchie.OnClickAllwaySelect(OnClickAchievement);
    }

    private void OnClickButtonNext()
    {
        // The sign picks the direction: next pushes with -velocity, prev with +velocity.
        StartCoroutine(AddVelocity(-velocity));
    }

    private void OnClickButtonPre()
    {
        StartCoroutine(AddVelocity(velocity));
    }

    /// <summary>
    /// Snapping stays on for half a second while the pushed velocity plays out, then is switched
    /// off again.
    /// </summary>
    private IEnumerator AddVelocity(float velocity)
    {
        _currentScroll.scroller.snapping = true;
        _currentScroll.AddVelocity(velocity);
        yield return new WaitForSeconds(0.5f);
        _currentScroll.scroller.snapping = false;
    }

    #endregion

    #region Button Handle


    private void OnClickExit()
    {
        SceneBase.Instance.RemoveScene("Quest");
    }

    private void OnClickDailyQuest()
    {
        flagAutoRequestAPIAchievements = false;
        State = EQuestType.DailyQuest;
        GetDailyQuest();
    }

    private void OnClickAchievement()
    {
        // Clearing the flag keeps a position saved on one tab from being applied to the other
        // tab's list.
        flagAutoRequestAPIAchievements = false;
        State = EQuestType.Achievement;
        GetDailyAchievement(false);
        QuestAchievement.QuestDescribe.Instance.Hide();
    }

    #endregion

    #region UpdateUI


    private void UpdateUIDailyQuest()
    {
        ShowItems();
        UpdateUICommon();
    }

    private void UpdateUIAchivementQuest()
    {
        // UpdateUICommon runs first, so sliderGift.TotalMilestones is already set when
        // ShowSliderGift initializes the slider with 0 and 100.
        UpdateUICommon();
        ShowItems();
        ShowSliderGift();
    }

    private void ShowSliderGift()
    {
        sliderGift.Initialize(0, 100);
    }

    public void ShowItems()
    {
        List<DailyQuestItemData> data = new List<DailyQuestItemData>();
        switch (_state)
        {
            case EQuestType.DailyQuest:
                data = DailyQuestManager.Instance.DailyQuestDatas;
                break;
            case EQuestType.Achievement:
                data = DailyQuestManager.Instance.AchievementDatas;
                break;
            default:
                break;
        }

        // With no data, the view keeps the empty page list that the State setter loaded.
        if (data.Count == 0) return;
        // The list is DailyQuestManager's own instance, so each item is updated in place, and the
        // manager's data keeps the sprites and display mode.
        for (global::System.Int32 i = 0; i < data.Count; i++)
        {
            data[i] = ToDataForInit(data[i]);
        }
        List<List<DailyQuestItemData>> chunks = data.ChunkBy(CountPerPage);
        _currentScroll.Reload(chunks);
        // The position saved at claim time is applied once the reloaded pages exist. The flag is
        // then cleared so later reloads start at the top.
        if (flagAutoRequestAPIAchievements)
        {
            _currentScroll.scroller.SetScrollPositionImmediately(_currentPos);
            flagAutoRequestAPIAchievements = false;
        }
    }

    private DailyQuestItemData ToDataForInit(DailyQuestItemData data)
    {
        // indexIcon is one-based, so indexIcon 1 selects sprite 0. It must be at least 1 and
        // within the current tab's icon array.
        var index = data.indexIcon - 1;
        switch (_state)
        {
            case EQuestType.DailyQuest:
                data.sprBg = sprBgs[2];
                data.sprDecribe = dailySprIcons[index];
                data.ChangeToDaily();
                break;

            case EQuestType.Achievement:
                // Backgrounds cycle over the first five sprites: indexBg 1 gives sprBgs[0], and
                // indexBg 7 gives (7 - 1) % 5 = 1.
                data.sprBg = sprBgs[(data.indexBg - 1) % 5];
                data.sprDecribe = achieSprIcons[index];
                data.ChangeToAchievement();
                break;
            default:
                break;
        }
        return data;
    }

    private void UpdateUICommon()
    {
        void SetTxtDescribe(int count)
        {
            string content = "";
            switch (_state)
            {
                case EQuestType.DailyQuest:
                    content = "Danh sách nhiệm vụ ({0})";
                    break;
                case EQuestType.Achievement:
                    content = "Danh sách thành tựu ({0})";
                    break;
                default:
                    break;
            }
            // The count replaces the {0} placeholder of the tab's label; any other state formats
            // an empty string.
            txtDescribe.text = string.Format(content, count);
        }
        switch (_state)
        {
            case EQuestType.DailyQuest:
                SetDisplayAchieObj(false);
                SetTxtDescribe(DailyQuestManager.Instance.DailyQuestDatas.Count);
                break;
            case EQuestType.Achievement:
                SetDisplayAchieObj(true);
                SetTxtDescribe(DailyQuestManager.Instance.AchievementDatas.Count);
                sliderGift.TotalMilestones = DailyQuestManager.Instance.TotalMilestones;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows one tab's header object and scroller and hides the other tab's.
    /// </summary>
    private void SetDisplayAchieObj(bool isAchievement)
    {
        achieObj.gameObject.SetActive(isAchievement);
        dailyObj.gameObject.SetActive(!isAchievement);
        scrollQuest.scroller.gameObject.SetActive(!isAchievement);
        scrollAchivement.scroller.gameObject.SetActive(isAchievement);
    }

    #endregion


}
