/*
 * Shows one team's board: its one-based order number, a board sprite chosen by that number, and a
 * button that reports this board through TeamButtonAction.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OrderTeamUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform memberContent;
    [SerializeField] private Button teamButton;
    [SerializeField] private TMP_Text teamOrderText;
    [SerializeField] private Sprite RedBoardTeam, GreenBoardTeam;
    //---------------------------------------
    // Actions
    public Action<OrderTeamUI> TeamButtonAction;

    //---------------------------------------
    public Transform MemeberContent => memberContent;

    public int TeamOrder
    {
        // TeamOrder is zero-based while the label shows it plus one; the getter parses the label
        // and throws if it is not a number.
        get => int.Parse(teamOrderText.text) - 1;
        set
        {
            teamOrderText.text = (value + 1).ToString();
            // Even shown numbers get the red board and odd ones the green: order 0 shows "1" in
            // green, and order 1 shows "2" in red. memberContent needs an Image component.
            memberContent.gameObject.GetComponent<Image>().sprite = (value + 1) % 2 == 0 ? RedBoardTeam : GreenBoardTeam;
        }
    }

    //---------------------------------------
    private void Start()
    {
        teamButton.onClick.AddListener(() =>
        {
            // TeamButtonAction is read at click time, so a handler assigned after Start still
            // runs.
            TeamButtonAction?.Invoke(this);
        });
    }

    //---------------------------------------
    public void SetActiveInteractButton(bool active)
    {
        teamButton.interactable = active;
    }
}
