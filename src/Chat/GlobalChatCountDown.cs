/*
 * Singleton that runs a 30-second cooldown for global chat as a coroutine, counting _remainingTime
 * down once a second and setting _sendPermission to true when the count ends. The constructor
 * starts with zero time left and permission granted. TimeCountDown never clears the permission
 * itself; it only sets it back to true when the countdown finishes.
 */
using System.Collections;
using UnityEngine;

namespace Chat
{
    public class GlobalChatCountDown : Singleton<GlobalChatCountDown>
    {
        private Coroutine _countDownCoroutine = null;
        private const int TIME_FOR_NEXT_SEND_GLOBAL_CHAT = 30;

        public int remainingTime
        {
            get
            {
                return _remainingTime;
            }
            set
            {
                _remainingTime = value;
            }
        }
        public bool sendPermission
        {
            get
            {
                return _sendPermission;
            }
            set
            {
                _sendPermission = value;
            }
        }
        public void TimeCountDown()
        {
            // Each call starts a new coroutine and keeps only the latest handle, so
            // StopTimeCountDown can stop only the most recent one.
            _countDownCoroutine = StartCoroutine(WaitForNextSend());
        }
        public void StopTimeCountDown()
        {
            if (_countDownCoroutine != null)
            {
                // Stopping leaves _remainingTime at its current value and leaves _sendPermission
                // unchanged.
                StopCoroutine(_countDownCoroutine);
            }        
        }

        private int _remainingTime;
        private bool _sendPermission;

        IEnumerator WaitForNextSend()
        {
            _remainingTime = TIME_FOR_NEXT_SEND_GLOBAL_CHAT;
            // There are 30 iterations of one second each: the log shows 30 down to 1, and
            // _remainingTime reaches 0 just before permission is granted.
            for (int i = 0; i < TIME_FOR_NEXT_SEND_GLOBAL_CHAT; i++)
            {
                Debug.Log("WaitForNextSend " + _remainingTime);
                yield return new WaitForSeconds(1);
                _remainingTime--;
            }

            _sendPermission = true;
        }

        private GlobalChatCountDown()
        {
            _remainingTime = 0;
            _sendPermission = true;
        }
    }
}
