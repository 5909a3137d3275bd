/*
 * Spawns the row of boats for a race under this transform, spreading them evenly across a fixed
 * river width and pushing them back along z as the seats per boat drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingCreateBoat : MonoBehaviour
{
    #region FIELD

    [SerializeField]
    private SailingBoat boatPrefab;

    private float _widthRiver = 90f;
    private float _deltaRange = 4f;

    private int _maxNumberBoat = 6;

    private List<SailingBoat> _boats = new List<SailingBoat>();

    #endregion FIELD

    #region PROPERTY

    public List<SailingBoat> Boats { get { return _boats; } }

    #endregion PROPERTY

    #region BEHAVIOUR METHOD

    private void OnEnable()
    {
        _boats.Clear();
    }

    #endregion BEHAVIOUR METHOD

    #region METHOD

    public void CreateBoats(int numberBoat, int numberSlot)
    {
        // Old boats are removed before any check, so an out-of-range request leaves no boats in
        // the scene and Boats empty.
        _boats.Clear();
        ClearBoats();

        if (numberBoat <= 0 || numberBoat > SailingConfig.NUMBER_BOAT)
        {
            return;
        }

        if (numberSlot < 3 || numberSlot > SailingConfig.NUMBER_SLOT_BOAT)
        {
            return;
        }

        // Each boat gets an equal lane centred on x. For 4 boats, deltaWidth is 22.5 and startX is
        // 33.75, which gives x values of 33.75, 11.25, -11.25 and -33.75.
        var deltaWidth = _widthRiver / numberBoat;
        var startX = (_widthRiver / 2) - (deltaWidth / 2);

        for (int i = 0; i < numberBoat; i++)
        {
            var boat = Instantiate(boatPrefab, transform);
            // Depth is (6 - numberSlot) * 4, so 3 seats put the boats at z = 12 and 6 seats put
            // them at z = 0.
            boat.transform.localPosition = new Vector3(startX - (i * deltaWidth), 0, (_maxNumberBoat - numberSlot) * _deltaRange);
            boat.Setup(i, numberSlot);
            _boats.Add(boat);
        }
    }

    private void ClearBoats()
    {
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }

    #endregion METHOD
}
