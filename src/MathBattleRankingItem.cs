/*
 * Displays one ranking row: name, score, a 1-based rank label, a rank icon, the owner key and the
 * local-player marker. MathBattleRankingItemData carries the values for UpdateRanking.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleRankingItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtScore;
    [SerializeField] private TextMeshProUGUI txtRanking;
    [SerializeField] private List<Image> iconsRank;
    [SerializeField] private Image imgKey;
    [SerializeField] private Image imgMine;

    /// <summary>
    /// The rank is zero-based: 0 shows as "1" and picks the first icon.
    /// </summary>
    public void Init(string name, int score, int rank, bool isOwner,bool isMine)
    {
        txtName.text = name;
        txtScore.text = score.ToString();
        SetRankIcon(rank);
        txtRanking.text = (rank + 1).ToString();
        imgKey.gameObject.SetActive(isOwner);
        imgMine.gameObject.SetActive(isMine);
    }

    private void SetRankIcon(int rank)
    {
        // Ranks past the last icon clamp to it. Example: with 3 icons, rank 5 uses icon index 2. A
        // negative rank is out of range.
        if (rank > iconsRank.Count - 1)
        {
            rank = iconsRank.Count - 1;
        }

        foreach (var icon in iconsRank)
        {
            icon.gameObject.SetActive(false);
        }

        iconsRank[rank].gameObject.SetActive(true);
    }
}

public class MathBattleRankingItemData
{
    /// <summary>
    /// Compared with KeyPlayerId to mark the owner's row.
    /// </summary>
    public string userId;
    public string name;
    public int score;
    public float time;
}
