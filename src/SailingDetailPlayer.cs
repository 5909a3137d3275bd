/*
 * Logs the given player name; it keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SailingDetailPlayer : MonoBehaviour
{
    public void Init(string playerName)
    {
        CustomLogger.LogEDG("EDG JDOE NAME: " + playerName);
    }
}
