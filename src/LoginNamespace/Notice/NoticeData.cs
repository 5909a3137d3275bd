/*
 * One maintenance notice row; Datetime holds the raw createdAt string, which NoticeItem parses.
 */
namespace LoginNamespace.Notice
{
    using CustomEnhance;
    using System;

    [Serializable]
    public class NoticeData : BaseDataItem
    {
        public string Title;
        public string Content;
        public string Datetime;

    }
}
