/*
 * Drives a collapsible ranking panel: the show and hide buttons fire the animator's Expand and
 * Collapse triggers, and the show button is hidden while the panel is expanded. Each update clears
 * the rows and instantiates a prefab per entry. UpdateRanking ranks by list position, while
 * SortByResult uses the server's Rank and skips viewers. The owner's row is matched by KeyPlayerId
 * and the local row by display name, ignoring case.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleRanking : MonoBehaviour
{
    [Header("Show Hide Popup")]
    [SerializeField] private GameObject popupRanking;

    [SerializeField] private Button btnShow;
    [SerializeField] private Button btnHide;
    [SerializeField] private Animator animator;

    [Header("Spawn Items")]
    [SerializeField] private Transform content;
    [SerializeField] private MathBattleRankingItem itemPrefab;

    private void Start()
    {
        // Listeners are added once in Start.
        btnShow.onClick.AddListener(OnClickShowPopup);
        btnHide.onClick.AddListener(OnClickHidePopup);
    }

    private void OnClickShowPopup()
    {
        btnShow.gameObject.SetActive(false);
        animator.SetTrigger("Expand");
    }

    private void OnClickHidePopup()
    {
        btnShow.gameObject.SetActive(true);
        animator.SetTrigger("Collapse");
    }

    public void UpdateRanking(List<MathBattleRankingItemData> data)
    {
        ClearItems();
        // List order gives the rank: the entry at index 0 is passed rank 0, which the row shows as
        // 1.
        for (int i = 0; i < data.Count; i++)
        {
            MathBattleRankingItem item = Instantiate(itemPrefab, content);
            item.Init(
                data[i].name,
                data[i].score,
                i, data[i].userId.Equals(Singleton<MathBattleGameCollectData>.Instance.KeyPlayerId),
                data[i].name.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper())
            );
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount stays the same during
    /// the loop and every old row is removed, even when new rows are added in the same frame.
    /// </summary>
    public void ClearItems()
    {
        if (content.childCount > 0)
        {
            for (int i = 0; i < content.childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
    }

    internal void SortByResult(List<Brirovel.Common.DTO.PlayerResultEndGame> Players)
    {
        ClearItems();
        for (int i = 0; i < Players.Count; i++)
        {
            // Viewers get no row, so the rows follow list order while their labels use the
            // server's Rank.
            if ( Players[i].IsViewer == false )
            {
                MathBattleRankingItem item = Instantiate(itemPrefab, content);
                item.Init(
                    Players[i].DisplayName,
                    Players[i].InvidualScore,
                    Players[i].Rank, Players[i].UserId.Equals(Singleton<MathBattleGameCollectData>.Instance.KeyPlayerId),
                    Players[i].DisplayName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper())
                );
            }
            
        }
    }
}
