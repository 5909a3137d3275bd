/*
 * Base class for scroller row data; cellSize holds each row's size and is set by whoever builds
 * the row.
 */
namespace CustomEnhance
{
    using UnityEngine;

    public class BaseDataItem
    {
        public float cellSize;
    }
}
