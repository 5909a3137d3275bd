/*
 * Pairs a ranking button name with its selected and deselected sprites; ButtonRanking adds no
 * behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class IconButtonRanking
{
    public ButtonRankingName Name;
    public Sprite sprSelect;
    public Sprite sprDeselect;
}

public class ButtonRanking : MonoBehaviour
{
}
