/*
 * Writes the given time string into the showTime label, which must be assigned in the inspector.
 */
using TMPro;
using UnityEngine;

namespace Chat
{
    public class TimeChat : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text showTime;

        public void SetTime(string time)
        {
            showTime.text = time;
        }
    }
}
