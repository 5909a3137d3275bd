/// <summary>
/// Row data for scroller cells: a cell type and its size.
/// </summary>
public class BaseDataItem
{
    public CellType cellType;
    public float cellSize;

    public enum CellType
    {
        Spacer,
        MyText,
        OtherText
    }
}
