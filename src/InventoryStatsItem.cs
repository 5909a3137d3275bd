/*
 * Fills stat rows. Each row index points to the same position in the stat, compare, up-icon and
 * down-icon lists. Init writes the stat value, prefixed by its title when titles exist, and then
 * the comparison. CompareStas updates only the comparison. A compare value of zero hides both the
 * compare text and the arrow icons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryStatsItem : MonoBehaviour
{
    [SerializeField] private System.Collections.Generic.List<TextMeshProUGUI> listTxtStats;

    [SerializeField] private System.Collections.Generic.List<TextMeshProUGUI> listTxtStatsCompare;

    [SerializeField] private System.Collections.Generic.List<GameObject> listIconUp;

    [SerializeField] private System.Collections.Generic.List<GameObject> listIconDown;

    [SerializeField] private System.Collections.Generic.List<string> titles;

    public void Init(int index, int stats, int statsCompare = 0, bool isUp = true)
    {
        // A non-empty titles list needs an entry at index: for example, title "Atk" and stats 5
        // give "Atk 5".
        if (titles.Count > 0)
        {
            listTxtStats[index].text = titles[index] + " " + stats.ToString();
        }
        else
        {
            listTxtStats[index].text = stats.ToString();
        }
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    public void CompareStas(int index, int statsCompare, bool isUp)
    {
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    private void CheckIconCompare(bool isUp, int index)
    {
        // Both icons are reset first, so switching from up to down never leaves both visible.
        HideIconCompare(index);
        if (isUp)
        {
            listIconUp[index].SetActive(true);
            listTxtStatsCompare[index].color = InventoryManager.COLOR_UP;
        }
        else
        {
            listIconDown[index].SetActive(true);
            listTxtStatsCompare[index].color = InventoryManager.COLOR_DOWN;
        }
    }

    private void CompareStats(int statsCompare, int index)
    {
        // Zero means there is no difference, so this branch also hides the icon that
        // CheckIconCompare just turned on.
        if (statsCompare == 0)
        {
            listTxtStatsCompare[index].gameObject.SetActive(false);
            HideIconCompare(index);
        }
        else
        {
            listTxtStatsCompare[index].gameObject.SetActive(true);
            listTxtStatsCompare[index].text = statsCompare.ToString();
        }
    }

    private void HideIconCompare(int index)
    {
        listIconUp[index].gameObject.SetActive(false);
        listIconDown[index].gameObject.SetActive(false);
    }
}
