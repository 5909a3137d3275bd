using EduGame.APIDataType;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Our cell view is a monobehaviour that will also use the interfaces that come with EnhancedScrollerCellView.
/// </summary>
public class UIFriendCellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Row view that renders the friend data; the cell itself only forwards SetData to it.
    /// </summary>
    [SerializeField]
    private UIFriendRowView row;

    /// <summary>
    /// Called by the scroller when a cell is recycled, so it must fully overwrite the previous
    /// row's state.
    /// </summary>
    public void SetData(FriendData uIFriendData)
    {
        row.SetData(uIFriendData);
    }

}
