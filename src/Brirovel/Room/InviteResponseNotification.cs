using TMPro;
using UnityEngine;

namespace Brirovel.Room
{
    /// <summary>
    /// Short banner with a friend's answer to a room invitation; hides itself after a few seconds.
    /// </summary>
    public class InviteResponseNotification : Singleton<InviteResponseNotification>
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private TextMeshProUGUI txtResponse;
        [SerializeField] private float showTime = 3f;

        public void SetTextResponseInvite(string message)
        {
            txtResponse.text = message;
            panel.SetActive(true);
            CancelInvoke(nameof(Hide));
            Invoke(nameof(Hide), showTime);
        }

        private void Hide()
        {
            panel.SetActive(false);
        }
    }
}
