/*
 * Fills one scroller cell with a row of item views from a flat list.
 */
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class ShopItemCellView : EnhancedScrollerCellView
{
    public ShopItemRowView[] rowCellViews;

    /// <summary>
    /// Slot i shows data[startingIndex + i]. Slots at or past rowCount, or past the end of data,
    /// are hidden. With 3 slots, startingIndex 6 and 8 items, the slots show items 6 and 7 and slot
    /// 2 is hidden.
    /// </summary>
    public void SetData(ref SmallList<ItemInfo> data, int startingIndex, int rowCount, ShopItemSelectedDelegate selected)
    {
        for (var i = 0; i < rowCellViews.Length; ++i)
        {
            if (i >= rowCount)
            {
                rowCellViews[i].gameObject.SetActive(false);
                continue;
            }

            rowCellViews[i].gameObject.SetActive(true);

            int dataIndex = startingIndex + i;


            if (dataIndex >= data.Count)
            {
                rowCellViews[i].gameObject.SetActive(false);
                continue;
            }

            rowCellViews[i].SetData(dataIndex, data[dataIndex], selected);
        }
    }
}
