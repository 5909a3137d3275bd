/*
 * Activates one avatar by index, leaving the others unchanged, and sets a distance label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SailingBoatAvt : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> avts;

    [SerializeField]
    private Text distanceTxt;

    public void Show(int index) {
        avts[index].SetActive(true);
    }

    public void SetDistance(string distance) {
        distanceTxt.text = distance;
    }
}
