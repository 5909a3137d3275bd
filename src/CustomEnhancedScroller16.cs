using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Chat-style scroller over its own copy of the rows, sized by each row's cellSize; new rows are
/// appended without rebuilding the caller's list.
/// </summary>
public class CustomEnhancedScroller16 : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller scroller;
    [SerializeField] private BaseCellView cellViewPrefab;

    private readonly List<BaseDataItem> _data = new List<BaseDataItem>();

    /// <summary>
    /// Shows a copy of the rows, scrolled to the newest.
    /// </summary>
    public void ReloadData(List<BaseDataItem> data)
    {
        _data.Clear();
        _data.AddRange(data);
        scroller.Delegate = this;
        scroller.ReloadData(1f);
    }

    /// <summary>
    /// Appends a row; scrollToEnd follows it (the reader was at the end), otherwise the view stays.
    /// </summary>
    public void AddNewRow(BaseDataItem item, bool scrollToEnd)
    {
        _data.Add(item);
        scroller.Delegate = this;
        var position = scroller.ScrollPosition;
        scroller.ReloadData(scrollToEnd ? 1f : 0f);
        if (!scrollToEnd)
        {
            scroller.ScrollPosition = position;
        }
    }

    public void AddVelocity(float velocity)
    {
        scroller.LinearVelocity = velocity;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _data[dataIndex].cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cell = scroller.GetCellView(cellViewPrefab) as BaseCellView;
        cell.SetData(_data[dataIndex]);
        return cell;
    }
}
