/*
 * Shows a single boat model by hiding every direct child, then activating the listed boat at the
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingBoatHolder : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> listBoats;

    public void SelectBoat(int index) {
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }

        listBoats[index].gameObject.SetActive(true);
    }
}
