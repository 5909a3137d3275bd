/*
 * Keeps up to limitNotice notification rows and hides the whole panel once defaultTimeHide seconds
 * pass without a new one. When the list is full, the oldest row is rewritten and moved to the
 * bottom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notification : MonoBehaviour
{
    [SerializeField] private int limitNotice = 20;
    [SerializeField] private NotificationItem notificationItemPrefab;

    [SerializeField] private GameObject content;

    [SerializeField] private float defaultTimeHide = 10.0f;
    private float _timeHide;

    private List<NotificationItem> _notificationItems = new List<NotificationItem>();
    
    public void AddNotification(string label, string message)
    {
        if (_notificationItems.Count >= limitNotice)
        {
            _notificationItems[0].Init(label, message);
            _notificationItems[0].transform.SetAsLastSibling();
            // Swapping forward carries the reused row to the end, so [A,B,C] becomes [B,C,A] and
            // index 0 stays the oldest.
            for (int i = 1; i < _notificationItems.Count; i++)
            {
                (_notificationItems[i - 1], _notificationItems[i]) = (_notificationItems[i], _notificationItems[i - 1]);
            }
        }
        else
        {
            var tempItem = Instantiate(notificationItemPrefab, content.transform);
            tempItem.Init(label, message);
            _notificationItems.Add(tempItem);
        }

        // A countdown at or below zero means no hide coroutine is running. Otherwise, resetting
        // the timer extends the running one.
        if (_timeHide <= 0)
        {
            _timeHide = defaultTimeHide;
            StartCoroutine(IE_HideObject());
        }
        else
        {
            _timeHide = defaultTimeHide;
        }

    }

    private IEnumerator IE_HideObject()
    {
        // Ticks in whole seconds, so an add made mid-tick can hide the panel up to a second early.
        while (_timeHide > 0)
        {
            yield return new WaitForSeconds(1);
            _timeHide--;
        }
        gameObject.SetActive(false);
    }
}
