/*
 * Maintenance notice popup with category tabs and a notice list. SetData resets both scrollers and
 * the tab registry, builds one ButtonData row per category from NoticeMaintenanceDataMaqnager,
 * then clicks the default tab. ButtonItem cells call back into AddBtn, SetButtonFirst,
 * SelectedButton and FilterCategory. FilterCategory rebuilds the list for one category, sizing
 * each row from the measured height of its text. When there is no tab or no notice, the no-data
 * object is shown and the list is cleared.
 */
namespace LoginNamespace.Notice
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CustomEnhance;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class NoticeMaintenance : MonoBehaviour
    {
        [SerializeField]
        private Button btnClose;

        [SerializeField]
        private EnhanceSrollHeigh enhance;
        [SerializeField]
        private EnhanceSrollHeigh enhanceBtnCategory;
        /// <summary>
        /// Label used only to measure notice text; its width and font should match the notice cell
        /// so the measured heights fit.
        /// </summary>
        [SerializeField]
        private TMP_Text txtContentSample;

        [SerializeField]
        private GameObject objNoData;

        /// <summary>
        /// Added to the measured text height before flooring; for example, text 137.4 high with
        /// padding 20 gives a row of 157.
        /// </summary>
        [SerializeField]
        private float paddingItem;

        private ButtonEventDisplay _btnFirst;
        /// <summary>
        /// Tabs keyed by category name, filled by AddBtn from ButtonItem; SelectedButton re-enables
        /// all of them.
        /// </summary>
        private Dictionary<string, ButtonEventDisplay> _btns = new();
        /// <summary>
        /// Notices of the current category only; cleared on each FilterCategory.
        /// </summary>
        private List<NoticeData> _data = new();

        public void SetData()
        {
            enhance.Clear();
            enhanceBtnCategory.Clear();
            _btnFirst = null;
            _btns.Clear();

            // Resetting the listener keeps one close handler across repeated SetData calls.
            btnClose.onClick.RemoveAllListeners();
            btnClose.onClick.AddListener(OnClickClose);
            InitButtons();
            // Opens the default tab by simulating its click, which runs SelectedButton and
            // FilterCategory. A tab with CategoryIndex 0 sets _btnFirst; otherwise the first tab is used.
            if (_btnFirst == null)
                _btnFirst = _btns.Values.FirstOrDefault();
            if (_btnFirst == null)
            {
                SetNoData(true);
                return;
            }
            _btnFirst.onClick.Invoke();
        }

        public void SetButtonFirst(ButtonEventDisplay btn)
        {
            _btnFirst = btn;
        }

        private void OnClickClose()
        {
            gameObject.SetActive(false);
        }

        void InitButtons()
        {
            // Each entry produces one tab. cellSize 90 is the fixed tab size, and categoryOrderBy
            // becomes CategoryIndex, where 0 marks the default tab.
            var datas = Singleton<NoticeMaintenanceDataMaqnager>.Instance.NoticeDatas;

            foreach (var item in datas)
            {
                var buttonData = new ButtonData()
                {
                    cellSize = 90,
                    Category = item.category,
                    Popup = this,
                    CategoryIndex = item.categoryOrderBy
                };

                enhanceBtnCategory.AddNewRow(buttonData, false);
            }
        }

        public void AddBtn(string key, ButtonEventDisplay btn)
        {
            // Indexer assignment replaces an existing key instead of throwing on a duplicate
            // category.
            _btns[key] = btn;
        }

        /// <summary>
        /// Every tab is made clickable first, then the chosen one is disabled so the current tab
        /// cannot be clicked again.
        /// </summary>
        public void SelectedButton(ButtonEventDisplay btn)
        {
            foreach (var item in _btns.Values)
            {
                item.interactable = true;
            }

            btn.interactable = false;
        }

        float GetCellHeight( string content )
        {
            // Assigning the text first makes preferredHeight reflect this content when it is read.
            txtContentSample.text = content;
            return (float)Math.Floor( txtContentSample.preferredHeight + paddingItem );
        }

        public void FilterCategory(string category)
        {
            enhance.Clear();
            _data.Clear();

            // The first category entry with an equal name is used.
            var item = Singleton<NoticeMaintenanceDataMaqnager>.Instance.NoticeDatas.FirstOrDefault(x => x.category.Equals(category));

            if (item == null)
            {
                SetNoData(true);
                return;
            }

            foreach (var data in item.listData)
            {
                var newData = new NoticeData()
                {
                    cellSize = GetCellHeight( data.description ),
                    Content = data.description,
                    Title = data.title,
                    Datetime = data.createdAt
                };

                _data.Add(newData);
            }

            // Reached when the category exists but has no notices.
            if ( _data.Count <= 0 )
            {
                SetNoData( true );
                return;
            }

            SetNoData( false );
            foreach (var item1 in _data)
            {
                enhance.AddNewRow(item1, false);
            }
        }

        /// <summary>
        /// Shows or hides the no-data object; showing it also empties the list.
        /// </summary>
        void SetNoData( bool isNodata )
        {
            objNoData.gameObject.SetActive( isNodata );
            if ( isNodata )
                enhance.Clear();
        }
    }
}
