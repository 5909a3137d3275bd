using EnhancedScrollerDemos.GridSelection;
using MessagePack;

/// <summary>
/// Row model for a chat message cell in the scroller.
/// </summary>
public class UIChatItemData
{
    public SelectedChangedDelegate selectedChanged;

    public CellType cellType { get; set; }
    public float cellSize { get; set; }
    public SslSocket.ResponseDTO.ChatInGameResponse ChatData { get; set; }
    /// <summary>
    /// Measured text width used to size the bubble in the cell view.
    /// </summary>
    public float width;

    public Brirovel.Common.DTO.ChatReceiveDTO userData { get; set; }

    public enum CellType
    {
        Spacer,
        MyText,
        OtherText
    }
}
