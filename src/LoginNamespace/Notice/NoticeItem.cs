/*
 * Notice list cell that shows the title, then a maintenance-time prefix with the formatted time,
 * then the content on a new line.
 */
namespace LoginNamespace.Notice
{
    using System;
    using CustomEnhance;
    using TMPro;
    using UnityEngine;

    public class NoticeItem : BaseCellView
    {
        [SerializeField]
        private TMP_Text txtTitile;
        [SerializeField]
        private TMP_Text txtContent;

        private NoticeData _data;

        public override void SetData(BaseDataItem data)
        {
            base.SetData(data);
            _data = data as NoticeData;
            if ( _data == null )
                return;

            txtContent.text = $"[Thời gian bảo trì] {GetDate( _data.Datetime )}\n{_data.Content}";
            txtTitile.text = _data.Title;
        }

        /// <summary>
        /// Convert.ToDateTime uses the current culture and throws on an unparsable string. Example:
        /// hour 9, minute 7, day 5 and month 3 give "9:07 05/03", with the hour not zero-padded.
        /// </summary>
        string GetDate( string date )
        {
            var time = Convert.ToDateTime( date );

            return $"{time.Hour}:{time.Minute:00} {time.Day:00}/{time.Month:00}";
        }
    }
}
