using System.Collections.Generic;
using CustomEnhance;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Scroller of rows of different heights: each row's size is its data's cellSize.
/// </summary>
public class EnhanceSrollHeigh : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private CustomEnhance.BaseCellView cellViewPrefab;

    private readonly List<CustomEnhance.BaseDataItem> _data = new List<CustomEnhance.BaseDataItem>();

    /// <summary>
    /// Adds a row at the end; scrollToEnd shows it, otherwise the list keeps its position.
    /// </summary>
    public void AddNewRow(CustomEnhance.BaseDataItem item, bool scrollToEnd)
    {
        _data.Add(item);
        Reload(scrollToEnd);
    }

    public void Clear()
    {
        _data.Clear();
        Reload(false);
    }

    private void Reload(bool scrollToEnd)
    {
        scroller.Delegate = this;
        var position = scroller.ScrollPosition;
        scroller.ReloadData(scrollToEnd ? 1f : 0f);
        if (!scrollToEnd)
        {
            scroller.ScrollPosition = position;
        }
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
        var cell = scroller.GetCellView(cellViewPrefab) as CustomEnhance.BaseCellView;
        cell.SetData(_data[dataIndex]);
        return cell;
    }
}
