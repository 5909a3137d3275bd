using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race mini-map: one avatar per boat on a track. Once the race starts each avatar shows the
/// distance its boat has sailed and sits along the track in proportion to the leader's.
/// </summary>
public class SailingGameMiniMap : MonoBehaviour
{
    [SerializeField] private Transform track;
    [SerializeField] private SailingBoatAvt boatAvtPrefab;
    [SerializeField] private float trackLength = 400f;

    private readonly List<SailingBoat> _boats = new List<SailingBoat>();
    private readonly List<SailingBoatAvt> _avatars = new List<SailingBoatAvt>();
    private readonly List<float> _startZ = new List<float>();
    private bool _isStarted;

    public void CreateAvatars(List<SailingBoat> boats)
    {
        foreach (var avatar in _avatars)
        {
            Destroy(avatar.gameObject);
        }
        _avatars.Clear();
        _boats.Clear();

        foreach (var boat in boats)
        {
            var avatar = Instantiate(boatAvtPrefab, track);
            avatar.Show(boat.Index);
            avatar.SetDistance("0m");
            _avatars.Add(avatar);
            _boats.Add(boat);
        }
    }

    public void StartGame()
    {
        _startZ.Clear();
        foreach (var boat in _boats)
        {
            _startZ.Add(boat.transform.position.z);
        }
        _isStarted = true;
    }

    private void Update()
    {
        if (!_isStarted)
        {
            return;
        }

        // The boats sail toward lower z.
        var distances = new float[_boats.Count];
        var maxDistance = 0f;
        for (int i = 0; i < _boats.Count; i++)
        {
            distances[i] = _startZ[i] - _boats[i].transform.position.z;
            maxDistance = Mathf.Max(maxDistance, distances[i]);
        }

        for (int i = 0; i < _avatars.Count; i++)
        {
            var x = maxDistance > 0f ? distances[i] / maxDistance * trackLength : 0f;
            var pos = _avatars[i].transform.localPosition;
            _avatars[i].transform.localPosition = new Vector3(x, pos.y, pos.z);
            _avatars[i].SetDistance(Mathf.FloorToInt(distances[i]) + "m");
        }
    }
}
