/*
 * Category tab cell in the maintenance notice popup. SetData casts the row to ButtonData, shows
 * the localized category name in both labels, rewires the click, registers the button with the
 * popup under its category, and marks it as the default tab when CategoryIndex is 0. A click
 * disables this tab and loads the notices for its category.
 */
namespace LoginNamespace.Notice
{
    using System;
    using CustomEnhance;
    using TMPro;
    using UnityEngine;

    [Serializable]
    public class ButtonItem : BaseCellView
    {
        [SerializeField]
        private TMP_Text txtNameNormal;
        [SerializeField]
        private TMP_Text txtNameDiable;
        [SerializeField]
        private ButtonEventDisplay btn;
        private ButtonData _data;
        public ButtonData Data => _data;

        public override void SetData(BaseDataItem data)
        {
            base.SetData(data);
            _data = data as ButtonData;
            // Rows that are not ButtonData leave the cell unchanged.
            if (_data == null)
                return;
            txtNameDiable.text = Singleton<Config>.Instance.GetLocalizeText(_data.Category);
            txtNameNormal.text = Singleton<Config>.Instance.GetLocalizeText(_data.Category);

            // Clearing first keeps a single click handler when SetData runs again on the same
            // cell.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener( OnClickButton );
            // AddBtn replaces entries by category key, so two rows with the same category leave
            // only the later button registered.
            _data.Popup.AddBtn(_data.Category, btn);

            if (_data.CategoryIndex == 0)
                _data.Popup.SetButtonFirst(btn);
        }

        private void OnClickButton()
        {
            _data.Popup.SelectedButton(btn);
            _data.Popup.FilterCategory(_data.Category);
        }
    }

}
