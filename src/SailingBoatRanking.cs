/*
 * Result card for one boat. Init shows the rank icon and creates one player row per boat slot.
 * UpdateValue fills the card from a BoatInfoDTO: score, avatar, and rows for players sorted by
 * score. Spare rows are cleared, and the background is highlighted when a row reports a match.
 */
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;

public class SailingBoatRanking : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> backGrounds;
    [SerializeField]
    private List<GameObject> iconRanks;
    [SerializeField]
    private List<GameObject> avatars;
    [SerializeField]
    private SailingPlayerRanking playerRankingPrefab;
    [SerializeField]
    private TextMeshProUGUI txtScore;
    [SerializeField]
    private GameObject listPlayer;
    List<SailingPlayerRanking> _playerRankings = new List<SailingPlayerRanking>();
    public void Init(int index) {
        backGrounds[0].SetActive(true);
        iconRanks[index].SetActive(true);
        AddPlayers();
    }
    
    public void AddPlayers()
    {
        // One row per configured slot, so rows cover a full boat.
        for (int i = 0; i < Singleton<SailingData>.Instance.NumberSlotInBoat; i++)
        {
            var player = Instantiate(playerRankingPrefab, listPlayer.transform);
            player.Init(i);
            _playerRankings.Add(player);
        }
    }

    public void UpdateValue(BoatInfoDTO boat) {
        Reset();
        txtScore.text = boat.Score.ToString();
        avatars[boat.Index].SetActive(true);

        // Sorted by score descending, with ties broken by seat index. Example: 5 (seat 2), 8 (seat
        // 0), 5 (seat 1) becomes 8, 5 seat 1, 5 seat 2.
        var players = boat.ListPlayerSocket.OrderBy(x=>-x.InvidualScore).ThenBy(x=>x.PositionIndex).ToList();

        for (int i = 0; i < players.Count; i++)
        {
            // A row returning true switches the card to the highlighted background.
            if(_playerRankings[i].UpdateValue(players[i])) {
                HighlightBackGround();
            }
        }

        // Rows without a player are reset so they don't show earlier data.
        for (int i = players.Count; i < _playerRankings.Count; i++)
        {
            _playerRankings[i].Reset();
        }
    }

    private void Reset() {
        foreach (var avt in avatars)
        {
            avt.SetActive(false);
        }
        backGrounds[0].SetActive(true);
        backGrounds[1].SetActive(false);
    }

    public void HighlightBackGround() {
        backGrounds[1].SetActive(true);
        backGrounds[0].SetActive(false);
    }
}
