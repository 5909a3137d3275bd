using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the seats of the players in a row centred on this object, one child transform a seat.
/// </summary>
public class TypingPlayerPositionControl : MonoBehaviour
{
    [SerializeField] private float spacing = 2.5f;

    private readonly List<Transform> _positions = new List<Transform>();

    /// <summary>Places numberPlayer seats side by side, spacing apart, the middle one on this object.</summary>
    public void GetPositionPlayers(int numberPlayer)
    {
        while (_positions.Count < numberPlayer)
        {
            var seat = new GameObject("Position " + _positions.Count).transform;
            seat.SetParent(transform, false);
            _positions.Add(seat);
        }

        var startX = -(numberPlayer - 1) * spacing / 2f;
        for (int i = 0; i < _positions.Count; i++)
        {
            _positions[i].gameObject.SetActive(i < numberPlayer);
            _positions[i].localPosition = new Vector3(startX + i * spacing, 0f, 0f);
        }
    }

    public Transform GetPostion(int index)
    {
        return _positions[index];
    }
}
