/*
 * Show and Hide are subscribed to EventManager's describe events only while this component is
 * enabled, so a disabled tooltip ignores them. Show fills the text, moves the panel onto the given
 * transform's position and activates it; Hide is also public, so other code can close the panel
 * directly.
 */
using TMPro;
using UnityEngine;

namespace QuestAchievement
{
    /// <summary>
    /// Tooltip with a quest's description, shown beside the quest item the pointer is over.
    /// </summary>
    public class QuestDescribe : Singleton<QuestDescribe>
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private TMP_Text txtDescribe;

        private void OnEnable()
        {
            EventManager.OnShowDescribe += Show;
            EventManager.OnHideDescribe += Hide;
        }

        private void OnDisable()
        {
            EventManager.OnShowDescribe -= Show;
            EventManager.OnHideDescribe -= Hide;
        }

        private void Show(string description, Transform position)
        {
            txtDescribe.text = description;
            // The transform's position is copied once, so the panel does not follow the item if
            // the item moves after the tooltip opens.
            panel.transform.position = position.position;
            panel.SetActive(true);
        }

        public void Hide()
        {
            panel.SetActive(false);
        }
    }
}
