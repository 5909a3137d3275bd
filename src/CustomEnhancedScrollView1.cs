/*
 * Adapts a list to an EnhancedScroller by acting as its delegate, giving every cell the same size.
 * Initialized must come first: it stores the fill callback and reads the cell size from the
 * prefab. UpdateScrollView then copies the list, makes this object the delegate and reloads. The
 * scroller then asks back for the count, the size and recycled cell views, and the callback fills
 * each view.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

[Serializable]
public class CustomEnhancedScrollView1<TItem, TData> : IEnhancedScrollerDelegate
where TItem : EnhancedScrollerCellView
{
    private EnhancedUI.SmallList<TData> _data;
    public EnhancedScroller scroller;
    public TItem cellViewPrefab;

    private Action<TItem, TData> _onFillDataToItem;

        float heightPerCell;
    public void Initialized(Action<TItem, TData> onFillDataToItem)
    {
        _onFillDataToItem = onFillDataToItem;

        Rect rectCell = cellViewPrefab.GetComponent<RectTransform>().rect;

        // The size is taken along the scroll axis: height for a vertical scroller, width
        // otherwise.
        heightPerCell = scroller.scrollDirection == EnhancedScroller.ScrollDirectionEnum.Vertical ? rectCell.height : rectCell.width;
    }

    public void UpdateScrollView(List<TData> datas)
    {
        scroller.Delegate = this;
        _data = new EnhancedUI.SmallList<TData>();

        for (int i = 0; i < datas.Count; i++)
        {
            _data.Add(datas[i]);
        }

        scroller.ReloadData();
    }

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
        TItem cellView = scroller.GetCellView(cellViewPrefab) as TItem;

        cellView.name = "Cell " + dataIndex;

        _onFillDataToItem?.Invoke(cellView, _data[dataIndex]);

        return cellView;
    }
}
