using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The question board of a battle. The single balloon takes every arrow at one point; the multi
/// balloon shows one small balloon per seated player (the holder for that player count), and a
/// player's balloon pops when they answer.
/// </summary>
public class MathBattleBalloon : MonoBehaviour
{
    [SerializeField] private Image imgBoard;
    [SerializeField] private TextMeshProUGUI txtContent;
    [SerializeField] private Transform transShoot;

    [Header("Multi Balloon")]
    [SerializeField] private List<BalloonHolder> listBalloonHolder;

    private BalloonHolder _balloonHolder;

    public void Init(int numberPlayer)
    {
        foreach (var holder in listBalloonHolder)
        {
            holder.gameObject.SetActive(false);
        }

        // The holders are indexed by player count; a count with no holder is logged and left out.
        if (numberPlayer < 0 || numberPlayer >= listBalloonHolder.Count)
        {
            Debug.LogError("Bug out of range: " + numberPlayer + ";" + listBalloonHolder.Count);
            return;
        }
        _balloonHolder = listBalloonHolder[numberPlayer];
        _balloonHolder.gameObject.SetActive(true);
    }

    /// <summary>Where the arrow of the player in seat indexBalloon lands.</summary>
    public Transform GetTransShoot(int indexBalloon, int numberPlayer)
    {
        if (_balloonHolder == null)
        {
            return transShoot;
        }
        return _balloonHolder.GetSubBalloon(indexBalloon).ShootPos;
    }

    public void HideNumberBalloon(int indexBalloon)
    {
        if (_balloonHolder != null)
        {
            _balloonHolder.GetSubBalloon(indexBalloon).gameObject.SetActive(false);
        }
    }

    /// <summary>Pops the balloons of the seats that answered before this board was built (reconnect).</summary>
    public void UpdateCurrentNumberBalloon(List<int> listIdAnswered)
    {
        if (_balloonHolder != null)
        {
            _balloonHolder.UpdateCurrentNumberBalloon(listIdAnswered);
        }
    }

    public void HideImageBoard()
    {
        imgBoard.gameObject.SetActive(false);
    }

    public void SetText(string content)
    {
        txtContent.text = content;
    }
}
