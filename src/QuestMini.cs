/*
 * Shows the player's unfinished daily quests in an EnhancedScroller, acting as its delegate. Start
 * registers the delegate, fetches the quests and subscribes to MaybeCompleteOneQuest, which
 * triggers a refetch half a second later; OnDestroy unsubscribes. Each fetch deserializes the
 * response, rebuilds the list from incomplete quests only and reloads the scroller. Awake
 * publishes the instance in a static field.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestMini : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private EnhancedScrollerCellView cellViewPrefab;

    public static QuestMini Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        scroller.Delegate = this;
        UpdateQuest();
        Singleton<EventManager>.Instance.AddEvent(EventName.MaybeCompleteOneQuest, UpdateQuest);
    }

    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveEvent(EventName.MaybeCompleteOneQuest, UpdateQuest);
    }

    private void UpdateQuest(object data)
    {
        // Each event starts its own delayed coroutine, so several events in quick succession each
        // lead to a separate fetch.
        StartCoroutine(IEWaitAShortTimeToUpdateQuest(.5f));
    }

    IEnumerator IEWaitAShortTimeToUpdateQuest(float time)
    {
        yield return new WaitForSeconds(time);
        UpdateQuest();
    }

    public void UpdateQuest()
    {
        API.GetDailyQuest((res) =>
        {
            List<BESingleDailyQuest> resData = JsonConvert.DeserializeObject<DataListAPI<BESingleDailyQuest>>(res).data;
            // A missing or empty response keeps the previous list and display unchanged.
            if(resData != null && resData.Count > 0)
            { 
                _data = new EnhancedUI.SmallList<DailyQuestItemData>();
                for(int i = 0; i < resData.Count; i++)
                {
                    if(!resData[i].isCompleted)
                    {
                        _data.Add(new DailyQuestItemData()
                        {
                            description = resData[i].description,
                            isCompleted = resData[i].isCompleted,
                            typeQuest = (ETypeQuest)resData[i].type

                        });
                    }
                }   
                // If every returned quest is completed, _data ends up empty and the scroller shows
                // no cells.
                scroller.ReloadData();
            }
        });
    }

    private EnhancedUI.SmallList<DailyQuestItemData> _data = new EnhancedUI.SmallList<DailyQuestItemData>();

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell is a fixed 100 units, whatever its content.
        return 100f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The cast needs the prefab to carry a QuestMiniCellView component.
        QuestMiniCellView cellView = scroller.GetCellView(cellViewPrefab) as QuestMiniCellView;
        cellView.name = "quest_cellview" + dataIndex;
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
}
