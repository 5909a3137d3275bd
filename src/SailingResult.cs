using System.Linq;
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen of a crew: the boat's score and each member's, best first; Exit leaves the room.
/// </summary>
public class SailingResult : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtTeamScore;
    [SerializeField] private Transform listPlayer;
    [SerializeField] private SailingPlayerRanking playerRankingPrefab;
    [SerializeField] private Button btnExit;

    private void Awake()
    {
        btnExit.onClick.AddListener(() => SailingGame.Instance.OnClickConfirm());
    }

    public void Init(BoatInfoDTO myTeam)
    {
        txtTeamScore.text = myTeam.Score.ToString();
        var players = myTeam.ListPlayerSocket.OrderBy(x => -x.InvidualScore).ThenBy(x => x.PositionIndex).ToList();
        for (int i = 0; i < players.Count; i++)
        {
            var row = Instantiate(playerRankingPrefab, listPlayer);
            row.Init(i);
            row.UpdateValue(players[i]);
        }
    }
}
