/*
 * Base cell for an EnhancedScroller list; its virtual SetData is empty, so subclasses override it
 * to cast the BaseDataItem and fill their own widgets.
 */
namespace CustomEnhance
{
    using System;
    using EnhancedUI;
    using EnhancedUI.EnhancedScroller;
    using UnityEngine;

    [Serializable]
    public class BaseCellView: EnhancedScrollerCellView
    {
        public virtual void SetData(BaseDataItem data)
        {
        }

    }
}
