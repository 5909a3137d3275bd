/*
 * One team entry in a vote list. Setup shows the team sprite and a 1-based number, and the button
 * reports the stored 0-based id through VoteAction.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace EduGame
{
    public class ArenaTeamVoteItemUI : MonoBehaviour
    {
        public Action<int> VoteAction;
        [SerializeField] private UnityEngine.UI.Image ImageTeam;
        [SerializeField] private TMP_Text TeamIdText;
        [SerializeField] private UnityEngine.UI.Button VoteButton;
        private int Id;

        // Start is called before the first frame update
        void Start()
        {
            // The listener reads Id at click time, so a Setup call made after Start still takes
            // effect; with no subscriber, a click does nothing.
            VoteButton.onClick.AddListener(() =>
            {
                VoteAction?.Invoke(Id);
            });
        }

        public void Setup(Sprite TeamColor, int _id)
        {
            ImageTeam.sprite = TeamColor;
            // The label is the id plus one, so id 0 is shown as "1".
            TeamIdText.text = (_id + 1).ToString();
            Id = _id;
        }

        public void SetInteractOnVote(bool enable)
        {
            VoteButton.interactable = enable;
        }
    }
}
