/*
 * Lays out one scroller row of inventory slots from a shared item list. Slots with data are
 * filled. Missing data is covered by placeholder views stored rowCount positions later in the same
 * array, and active views beyond rowCount are then hidden.
 */
using System;
using BlendModes;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class InventoryItemCellView : EnhancedScrollerCellView
{
    public InventoryItemRowView[] rowCellViews;
    public InventoryItemRowView spacerInventory;

    public void SetData(ref SmallList<ItemInfo> data, int startingIndex, int rowCount, InventoryItemSelectedDelegate selected)
    {
        int countItem = 0;
        // For rowCount 5 and 12 items starting at 10, slots 0 and 1 get items 10 and 11 and hide
        // views 5 and 6. Slots 2 to 4 hide themselves and show placeholders 7 to 9 plus the
        // array's last view. The sum i + rowCount must stay inside the array.
        for (var i = 0; i < rowCellViews.Length - 5; i++)
        {
            if (i >= rowCount)  
            {
                rowCellViews[i].gameObject.SetActive(false);
            }
            else
            {
                rowCellViews[i].gameObject.SetActive(true);
                var dataIndex = startingIndex + i;
                if (dataIndex < data.Count)
                {
                    rowCellViews[i].SetData(dataIndex, data[dataIndex], selected);
                    rowCellViews[i].gameObject.SetActive(true);
                    rowCellViews[i + rowCount].gameObject.SetActive(false);
                }
                else
                {
                    rowCellViews[i].gameObject.SetActive(false);
                    
                    rowCellViews[i + rowCount].gameObject.SetActive(true);
                    rowCellViews[rowCellViews.Length - 1].gameObject.SetActive(true);
                }
            }
        }

        // Counts active views in array order and switches off every view once the count passes
        // rowCount. This caps the visible views at rowCount. The check uses activeInHierarchy, so
        // it also depends on the parents being active.
        for (var i = 0; i < rowCellViews.Length; i++)
        {
            if (rowCellViews[i].gameObject.activeInHierarchy)
            {
                countItem += 1;
            }

            if (countItem > rowCount)
            {
                rowCellViews[i].gameObject.SetActive(false);
            }
        }
    }
}
