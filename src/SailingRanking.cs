using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boats' standings: one card per place, filled best score first. During the race a button
/// shows or hides them; at the end they stay up with an exit button.
/// </summary>
public class SailingRanking : MonoBehaviour
{
    [SerializeField] private GameObject objRanking;
    [SerializeField] private Transform listBoat;
    [SerializeField] private SailingBoatRanking boatRankingPrefab;
    [SerializeField] private Button btnShowRanking;
    [SerializeField] private Button btnExitRoom;

    private readonly List<SailingBoatRanking> _boatRankings = new List<SailingBoatRanking>();

    private void Awake()
    {
        btnShowRanking.onClick.AddListener(() => objRanking.SetActive(!objRanking.activeSelf));
        btnExitRoom.onClick.AddListener(() => SailingGame.Instance.OnClickConfirm());
    }

    public void Init()
    {
        for (int i = 0; i < Singleton<SailingData>.Instance.NumberBoat; i++)
        {
            var boatRanking = Instantiate(boatRankingPrefab, listBoat);
            boatRanking.Init(i);
            _boatRankings.Add(boatRanking);
        }
    }

    public void EnableShowing()
    {
        btnShowRanking.gameObject.SetActive(true);
    }

    public void ShowBtnExitRoom()
    {
        btnShowRanking.gameObject.SetActive(false);
        objRanking.SetActive(true);
        btnExitRoom.gameObject.SetActive(true);
    }

    public void UpdateValue(List<BoatInfoDTO> boats)
    {
        var sorted = boats.OrderByDescending(x => x.Score).ToList();
        for (int i = 0; i < sorted.Count; i++)
        {
            _boatRankings[i].UpdateValue(sorted[i]);
        }
    }
}
