/*
 * Fills one leaderboard row from a PlayFab entry. It shows the rank, a name, a score and a time
 * decoded from one packed StatValue, then styles the row by position.
 */
using EduGame;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace EduGame
{
    public class ScoreItem : MonoBehaviour
    {
        [SerializeField]private Text RangeTxt;
        [SerializeField]private Text NameTxt;
        [SerializeField]private Text ScoreTxt;
        [SerializeField]private Text TimeTxt;
        [SerializeField]private Image Background;

        [SerializeField] private Sprite FillMyPlayer;
        [SerializeField] private Sprite FillNormal;
        public void Init(PlayerLeaderboardEntry item,bool isPlayer = false)
        {
            
            // Position is zero-based, so the leader shows as 1.
            RangeTxt.text = (item.Position+1).ToString();
            if (string.IsNullOrEmpty(item.DisplayName))
            {
                NameTxt.text = item.PlayFabId;
            }
            else
            {
                // Names of 12 characters or more are cut to their first 12, so a 15-letter name
                // shows its first 12 letters.
                NameTxt.text = item.DisplayName.Length < 12 ? item.DisplayName : item.DisplayName.Substring(0, 12);
            }
            // StatValue packs two numbers: the millions give the score and the remainder gives
            // 1000 minus the time. For example, 5000250 shows score 5 and time 1000 - 250 = 750.
            int score = item.StatValue / 1000000;
            ScoreTxt.text = score.ToString();
            var time = 1000 - item.StatValue % 1000000;
            TimeTxt.text = time.ToString();
            gameObject.SetActive(true);
            // The top three enlarge the rank text by 2, 1.6 and 1.3 and leave the background
            // sprite unchanged. Each call multiplies the current scale.
            if (item.Position == 0)
            {
                RangeTxt.transform.localScale *= 2;
            }
            else if (item.Position == 1)
            {
                RangeTxt.transform.localScale *= 1.6f;
            }
            else if (item.Position == 2)
            {
                RangeTxt.transform.localScale *= 1.3f;
            }
            else
            {
                // isPlayer matters only from the fourth position on; it picks the highlight sprite
                // instead of the normal one.
                if (isPlayer)
                {
                    Debug.Log("aaa");
                    Background.sprite = FillMyPlayer;
                    return;
                }
                Background.sprite = FillNormal;
            }
        }
    }
}
