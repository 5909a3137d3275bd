/*
 * Fills a ranking menu of five 3D category buttons once leaderboard categories are available, and
 * opens a detail panel for the one clicked. OnEnable hides PopupShowData and calls
 * API.GetLeaderBoardCategory; all button setup happens in its callback. SetDataButton3D matches
 * each enum value by name against the children of the first categoryRanking entry. Closing removes
 * the "Ranking" scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace Ranking
{
    public class PopupRanking : MonoBehaviour
    {
        [SerializeField] Button btnClose = null;
        [SerializeField] PopupShowData popupShowData = null;

        [SerializeField] ButtonRanking3D btnLevel = null;
        [SerializeField] ButtonRanking3D btnRich = null;
        [SerializeField] ButtonRanking3D btnWPM = null;
        [SerializeField] ButtonRanking3D btnAchievement = null;
        [SerializeField] ButtonRanking3D btnBurn = null;

        [SerializeField] Transform parentBtns = null;

        private void OnEnable()
        {
            popupShowData.gameObject.SetActive(false);

            // Setup runs inside the callback, after the API call, because SetDataButton3D reads
            // RankingDataManager.categoryRanking.
            API.GetLeaderBoardCategory(()=>
            {
                // Listeners are cleared first so re-enabling the popup does not stack duplicate
                // close handlers.
                btnClose.onClick.RemoveAllListeners();
                btnClose.onClick.AddListener(OnClickButtonClose);

                SetDataButton3D(ref btnLevel, BECategoryName.LEVEL);
                SetDataButton3D(ref btnRich, BECategoryName.RICH);
                SetDataButton3D(ref btnWPM, BECategoryName.TYPING_WPM);
                SetDataButton3D(ref btnAchievement, BECategoryName.ACHIEVEMENT);
                SetDataButton3D(ref btnBurn, BECategoryName.USE_GOLD);
             });
        }
        private void SetDataButton3D(ref ButtonRanking3D btn, BECategoryName category)
        {
            // The enum's ToString must equal a child's Name exactly; FirstOrDefault yields null
            // when no child of categoryRanking[0] matches.
            var itemCategorys = Singleton<RankingDataManager>.Instance.categoryRanking[0].Childrens.FirstOrDefault(x => x.Name.Equals(category.ToString()));

            ButtonRanking3D.DataInit data = new ButtonRanking3D.DataInit();
            data.GocToaDo = parentBtns.position.z;
            // With no matching category the button shows a placeholder label and gets a null click
            // action.
            if (itemCategorys == null)
            {
                data.Name = "Chưa có";
                data.onClick = null;
            }
            else
            {
                data.Name = itemCategorys.Name;
                data.onClick = () =>
                {
                    // The lambda captures this button's category, so each button opens
                    // PopupShowData for its own enum value.
                    popupShowData.Initialized(category);
                };
            }

            btn.SetData(data);
        }
        
        private void OnClickButtonClose()
        {
            Singleton<SceneBase>.Instance.RemoveScene("Ranking");
        }

        #region DATA

        [Serializable]
        class ButtonRanking
        {
            public Button btnCatagory;
            public BECategoryName name;
        }
        #endregion
    }
}
