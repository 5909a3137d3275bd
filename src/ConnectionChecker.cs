/*
 * Polls internet access with a repeating coroutine and escalates failures into a notice and then
 * an error popup. A successful request resets the failure state and schedules the next check 3
 * seconds later through a DOTween delayed call. A failed request retries at once until enough
 * failures build up, then calls ProcessInternetError. _count tracks the escalation: 0 means none,
 * 1 means the notice is shown and 2 means the user chose retry. After retry, the next failure
 * kills the pending tween and stops checking until ResetParams.
 */
using System.Collections;
using DG.Tweening;
using EduGame;
using UnityEngine;
using UnityEngine.Networking;

public class ConnectionChecker : Singleton<ConnectionChecker>
{
    private float _timeReconnect;
    private int _count;
    private CursorLockMode _lastCursorLockMode;
    private Tween _tween;
    private bool _isStopChecking;
    public IEnumerator CheckInternetConnection() 
    {
        if (_isStopChecking)
        {
            yield break;
        }
        UnityWebRequest request = new UnityWebRequest("http://google.com");
        request.timeout = 1;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ProcessInternetError();
        }
        yield return request.SendWebRequest();
        if (request.error != null) 
        {
            // Each failed request adds one frame's delta, not the request's wait, so at 60 fps
            // about 180 failures in a row pass 3.
            _timeReconnect += Time.deltaTime;
            if (_timeReconnect > 3)
            {
                ProcessInternetError();
                yield break;
            }
            StartCoroutine(CheckInternetConnection());
        }
        else 
        {
            _timeReconnect = 0;
            _count = 0;
            _tween = DG.Tweening.DOVirtual.DelayedCall(3, () =>
            {
                 StartCoroutine(CheckInternetConnection());
            });
        }
    }

    private void ProcessInternetError()
    {
        // A notice is already open, so further failures are ignored until the user picks an
        // option.
        if (_count == 1)
        {
            return;
        }
        if (_count == 2)
        {
            if (_tween != null)
            {
                DG.Tweening.TweenExtensions.Kill(_tween);
                _tween = null;
            }
            _isStopChecking = true;
            UnityMainThread.Instance.ShowErrorPopup("Kết nối mạng bị mất, vui lòng thử lại!");
            return;
        }
        _count += 1;
        Singleton<Notice>.Instance.Show("Thông báo", "Kết nối mạng không ổn định", "Thử lại", "Thoát", () =>
        {
            _timeReconnect = 0;
            _count += 1;
            StartCoroutine(CheckInternetConnection());
        }, () =>
        {
            if (_tween != null)
            {
                DG.Tweening.TweenExtensions.Kill(_tween);
                _tween = null;
            }
            UnityMainThread.Instance.ReturnToLogin();
        }, false, true);
    }

    /// <summary>
    /// Does not start a check; CheckInternetConnection must be started again afterwards.
    /// </summary>
    public void ResetParams()
    {
        _count = 0;
        _timeReconnect = 0;
        _isStopChecking = false;
    }
}
