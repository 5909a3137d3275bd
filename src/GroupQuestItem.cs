/*
 * Shows a row of quest items in a scroller cell, filling each child slot from a list of quest data
 * and hiding slots that have no data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class GroupQuestItem : EnhancedScrollerCellView
{
    [SerializeField] List<BaseQuestItem> items;

    void OnValidate()
    {
        if (items.Count == 0)
        {
            items = this.GetComponentsInChildren<BaseQuestItem>().ToList();
        }
    }


    public void Init(List<DailyQuestItemData> datas)
    {
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            // E.g. 3 slots and 2 quests: the third slot is hidden; quests beyond the slot count
            // are not shown.
            if (i < datas.Count)
            {
                item.gameObject.SetActive(true);
                item.Init(datas[i]);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
