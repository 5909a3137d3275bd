/*
 * Fills one row of item stats. For each stat index it writes the title and value, and can also
 * show a comparison value with an up or down icon and a matching colour. All five serialized lists
 * run in parallel and share that index.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class ShopStatsItem : MonoBehaviour
{
    [SerializeField] List<TextMeshProUGUI> listTxtStats;
    [SerializeField] List<TextMeshProUGUI> listTxtStatsCompare;
    [SerializeField] List<GameObject> listIconUp;
    [SerializeField] List<GameObject> listIconDown;
    [SerializeField] List<string> titles;
    public void Init(int index, int stats, int statsCompare = 0, bool isUp = true, bool compare = true)
    {
        listTxtStats[index].text = titles[index] + " " + stats;
        if (compare)
        {
            CheckIconCompare(isUp, index);
            CompareStats(statsCompare, index);
        }
    }
    /// <summary>
    /// Updates only the comparison part for one stat and leaves the base text unchanged.
    /// </summary>
    public void CompareStas(int index, int statsCompare, bool isUp)
    {
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }
    private void CheckIconCompare(bool isUp, int index)
    {
        // Both icons are hidden first, so at most one is ever visible.
        HideIconCompare(index);
        if (isUp)
        {
            listIconUp[index].SetActive(true);
            listTxtStatsCompare[index].color = ShopManager.COLOR_UP;
        }
        else
        {
            listIconDown[index].SetActive(true);
            listTxtStatsCompare[index].color = ShopManager.COLOR_DOWN;
        }
    }
    private void CompareStats(int statsCompare, int index)
    {
        // A comparison of zero hides its container and both icons, undoing the icon
        // CheckIconCompare just turned on.
        if (statsCompare == 0)
        {
            listTxtStatsCompare[index].transform.parent.gameObject.SetActive(false);
            HideIconCompare(index);
        }
        else
        {
            listTxtStatsCompare[index].transform.parent.gameObject.SetActive(true);
            listTxtStatsCompare[index].text = statsCompare.ToString();
        }
    }
    private void HideIconCompare(int index)
    {
        listIconUp[index].gameObject.SetActive(false);
        listIconDown[index].gameObject.SetActive(false);
    }
}
