/*
 * Shows one leaderboard category with a time-period dropdown and two ranking views, "All" and
 * "Quick". Initialized stores the category, rewires the buttons, shows the panel, sets a localized
 * title and rebuilds the dropdown from the Text of every categoryRanking entry. Each dropdown
 * change resolves the period and category to a node whose first child gives the "All" endpoint and
 * whose optional second child gives "Quick". It then clicks btnAll in code, so the "All" ranking
 * is requested every time the period changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace Ranking
{
    public class PopupShowData : MonoBehaviour
    {
        [SerializeField] Button btnClose = null;
        [SerializeField] TMP_Text txtTitle = null;
        [SerializeField] Dropdown dropdownTime = null;

        [SerializeField] Button btnAll = null;
        [SerializeField] Button btnQuick = null;
        [SerializeField] TMP_Text txtBtnAll = null;
        [SerializeField] TMP_Text txtBtnQuick = null;
        [SerializeField] Color colorTextDisable = default;
        [SerializeField] RankingInScenePopup rankingInScenePopup = null;

        /// <summary>
        /// Category passed to Initialized; its ToString is matched against child Name values in
        /// each lookup below.
        /// </summary>
        BECategoryName _type;

        /// <summary>
        /// Set by HandleDropdownTimeValueChanged; OnClickAll and OnClickQuick pass them to
        /// API.GetRankingWithEndpoint.
        /// </summary>
        string _endpointAll;
        string _endpointQuick;

        public void Initialized(BECategoryName type)
        {
            _type = type;
            btnAll.onClick.RemoveAllListeners();
            btnAll.onClick.AddListener(OnClickAll);
            btnQuick.onClick.RemoveAllListeners();
            btnQuick.onClick.AddListener(OnClickQuick);
            btnClose.onClick.RemoveAllListeners();
            btnClose.onClick.AddListener(OnClickButtonClose);
            gameObject.SetActive(true);

            SetTxtTitle();
            InitializedDropdownTime();
        }

        private void SetTxtTitle()
        {
            // The title comes from the first child of categoryRanking[0] whose Name equals the
            // category enum's name, passed through the localization table.
            var itemCategory = Singleton<RankingDataManager>.Instance.categoryRanking[0].Childrens.Where(x => x.Name.Equals(_type.ToString())).ToList<BELeaderBoardCategoryRanking>()[0];
            txtTitle.text = Config.Instance.GetLocalizeText(itemCategory.Name);
        }
        private void OnClickQuick()
        {
            SelectOneButton(btnQuick, txtBtnQuick);
            API.GetRankingWithEndpoint(_endpointQuick);
        }
        private void OnClickAll()
        {
            SelectOneButton(btnAll, txtBtnAll);
            API.GetRankingWithEndpoint(_endpointAll);
        }
        private void SelectOneButton(Button btn, TMP_Text txt)
        {
            // Both buttons are re-enabled and given white text first, then only the chosen one is
            // made non-interactable to mark it as selected.
            btnAll.interactable = true;
            btnQuick.interactable = true;
            txtBtnAll.color = Color.white;
            txtBtnQuick.color = Color.white;
            btn.interactable = false;
        }
        private void OnClickButtonClose()
        {
            gameObject.SetActive(false);
        }

        private void InitializedDropdownTime()
        {
            dropdownTime.onValueChanged.RemoveAllListeners();
            dropdownTime.onValueChanged.AddListener(HandleDropdownTimeValueChanged);

            // Options are rebuilt on every Initialized call, one per categoryRanking entry in list
            // order, so option index i shows entry i's Text.
            dropdownTime.options.Clear();
            foreach (var item in Singleton<RankingDataManager>.Instance.categoryRanking)
            {
                dropdownTime.options.Add(new Dropdown.OptionData(item.Text));
            }
            // Setting value to 0 raises no change event when it is already 0, so the handler is
            // also called directly.
            dropdownTime.value = 0;

            HandleDropdownTimeValueChanged(0);
        }
        private void HandleDropdownTimeValueChanged(int value)
        {
            // The no-data view is shown first, so an early return below leaves the panel empty
            // instead of showing the previous period's list.
            rankingInScenePopup.ShowDataNoData();
            string typeTime = dropdownTime.options[value].text;
            // The period is found by its display text, so two entries with the same Text resolve
            // to the first one.
            var itemCategory = Singleton<RankingDataManager>.Instance.categoryRanking.Where(x => x.Text.Equals(typeTime)).FirstOrDefault();

            if (itemCategory == null)
            {
                return;
            }
            else
            {
                var temchildren = itemCategory.Childrens.Where(x => x.Name.Equals(_type.ToString())).FirstOrDefault();
                if (temchildren == null)
                {
                    return;
                }

                // Example: children [A, B] give All = A.EndPoint and Quick = B.EndPoint. With only
                // [A], Quick is hidden and _endpointQuick keeps whatever an earlier period stored.
                _endpointAll = temchildren.Childrens[0].EndPoint;

                if (temchildren.Childrens.Count < 2)
                {
                    btnQuick.gameObject.SetActive(false);
                }
                else
                {
                    _endpointQuick = temchildren.Childrens[1].EndPoint;
                    btnQuick.gameObject.SetActive(true);
                }

                // Invoking the click runs OnClickAll, which highlights "All" and requests its
                // ranking.
                btnAll.onClick.Invoke();
            }
        }
    }
}
