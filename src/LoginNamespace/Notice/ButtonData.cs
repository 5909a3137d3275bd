namespace LoginNamespace.Notice
{
    using CustomEnhance;

    /// <summary>Data of one notice category tab.</summary>
    public class ButtonData : BaseDataItem
    {
        public string Category;
        public int CategoryIndex;
        public NoticeMaintenance Popup;
    }
}
