/*
 * Base cell for EnhancedScroller views; SetData does nothing until a subclass overrides it.
 */
using EnhancedUI.EnhancedScroller;

public class BaseCellView : EnhancedScrollerCellView
{
    public virtual void SetData(BaseDataItem data)
    {
        
    }
}
