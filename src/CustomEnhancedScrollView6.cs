/*
 * Shows a list of data items in an EnhancedScroller by acting as the scroller's delegate, with one
 * cell prefab whose size is used for every cell. Initialized must run first to store the fill
 * callback and read the prefab size. Reload then copies the list, registers this object as the
 * delegate and rebuilds the scroller, which then asks for the count, sizes and filled cell views
 * through the three delegate methods.
 */
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

[System.Serializable]
public class CustomEnhancedScrollView6<TItem, TData> : IEnhancedScrollerDelegate  where TItem : EnhancedScrollerCellView
{
    SmallList<TData> _data;
    public EnhancedScroller scroller;
    [SerializeField] private TItem cellViewPrefab;
    private System.Action<TItem, TData> _onFillDataToItem;
    /// <summary>
    /// Holds the prefab's width for a horizontal scroller and its height otherwise, read once so
    /// every cell gets the same size.
    /// </summary>
    private float heightPerCell;
    public void Initialized(System.Action<TItem, TData> onFillDataToItem)
    {
        _onFillDataToItem = onFillDataToItem;
        var rect = cellViewPrefab.GetComponent<RectTransform>().rect;
        if (scroller.scrollDirection ==  EnhancedScroller.ScrollDirectionEnum.Horizontal)
        {
            heightPerCell =  rect.width;
        }
        else
        {
            heightPerCell = rect.height;
        }
    }
    public void Reload(List<TData> datas)
    {
        scroller.Delegate = this;
        _data = new SmallList<TData>();
        for (var i = 0; i < datas.Count; i++)
        {
            _data.Add(datas[i]);
        }
        scroller.ReloadData();
    }

    public void AddVelocity(float amount)
    {
        scroller.LinearVelocity = amount;
    }

    #region IEnhancedScrollerDelegate
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return heightPerCell;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The scroller supplies a recycled or new view of the prefab, and the callback fills it
        // with the item at dataIndex.
        TItem cellView = scroller.GetCellView(cellViewPrefab) as TItem;
        _onFillDataToItem?.Invoke(cellView, _data[dataIndex]);
        return cellView;
    }
    #endregion
}
