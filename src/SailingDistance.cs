/*
 * Shows off-screen markers for one boat. Every frame it projects the bow and stern into camera
 * viewport space and, when either leaves the view sideways, shows that side's arrow with the
 * boat's score.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingDistance : MonoBehaviour
{
    [SerializeField]
    private Transform head;

    [SerializeField]
    private List<Transform> sterns;

    [SerializeField]
    private SailingArrow _sailingArrow;

    private SailingBoat _sailingBoat;
    private Transform _stern;
    private Vector3 _viewport;

    public void Init(int index, int numberSlot, SailingBoat sailingBoat)
    {
        _sailingBoat = sailingBoat;
        // sterns holds one point per seat count starting at 3, so numberSlot 3 picks index 0 and
        // numberSlot 4 picks index 1.
        _stern = sterns[numberSlot - 3];

        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(_stern.position);
        _sailingArrow.Init(_viewport.y, index);
    }

    /// <summary>
    /// Init must run before the first Update, because Update reads _stern and _sailingBoat.
    /// </summary>
    private void Update()
    {
        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(head.position);
        // Viewport x runs from 0 to 1 across the view, so a value at or below 0 means the bow is
        // past the left edge.
        if (_viewport.x <= 0)
        {
            _sailingArrow.ShowLeft(_sailingBoat.GetScore().ToString());
        }
        else
        {
            _sailingArrow.HileLeft();
        }

        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(_stern.position);
        if (_viewport.x >= 1f)
        {
            _sailingArrow.ShowRight(_sailingBoat.GetScore().ToString());
        }
        else
        {
            _sailingArrow.HileRight();
        }
    }
}
