/*
 * Drives one loading overlay, created on first use, which is shown either opaque with an optional
 * timeout or fully transparent for a moment to block input. Show stores the callbacks and arms a
 * realtime timeout. Whichever of Hide or the timeout runs first invokes its own callback and
 * clears both, so the other one no longer fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadingManager : Singleton<LoadingManager>
{
    private GameObject _loadingObject;

    /// <summary>
    /// Reading this creates the "Loading" prefab under this object and caches its CanvasGroup, so
    /// even IsActive spawns the overlay.
    /// </summary>
    private GameObject _loading
    {
        get
        {
            if (_loadingObject == null)
            {
                _loadingObject = Instantiate(Resources.Load<GameObject>("Loading"), transform);
                _canvasGroup = _loadingObject.GetComponent<CanvasGroup>();
            }

            return _loadingObject;
        }
    }

    private CanvasGroup _canvasGroup;
    private Action _onHide;
    private Action _onTimeOut;
    private Coroutine _coroutine;
    private bool _isNotTimeout = true;

    public bool IsNotTimeout
    {
        get => _isNotTimeout;
        set => _isNotTimeout = value;
    }

    public void Show(bool checkTimeout = true, Action onTimeOut = null, Action onHide = null, float timeOut = 5f)
    {
        _onHide = onHide;
        _onTimeOut = onTimeOut;
        _loading.SetActive(true);
        if (_canvasGroup != null)
            _canvasGroup.alpha = 1f;
        // False means a request is pending, and the timeout coroutine only fires onTimeOut while
        // it stays false.
        _isNotTimeout = false;

        // Stops any earlier timeout, so a repeated Show restarts the countdown instead of letting
        // the old one hide the new overlay.
        if (_coroutine != null)
            StopCoroutine(_coroutine);
        _coroutine = null;

        if (checkTimeout)
            _coroutine = StartCoroutine(RequestTimeout(onTimeOut, timeOut));
    }

    private IEnumerator RequestTimeout(Action onTimeOut, float timeOut)
    {
        // This is a realtime wait, so the timeout still elapses while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(timeOut);
        if (!_isNotTimeout)
        {
            _isNotTimeout = true;
            _onTimeOut?.Invoke();
            _onTimeOut = null;
            _onHide = null;
        }

        _loading.SetActive(false);
    }

    public void Hide()
    {
        _isNotTimeout = true;
        _loading.SetActive(false);
        _onHide?.Invoke();
        _onHide = null;
        _onTimeOut = null;

        if (_coroutine != null)
            StopCoroutine(_coroutine);
    }

    //hide or show  transparent loading
    public void ShowTransparent(float timeout = 1f)
    {
        _loading.SetActive(true);

        if (_canvasGroup != null)
            _canvasGroup.alpha = 0f;

        StartCoroutine(IEWaitToHide(timeout));
    }

    private IEnumerator IEWaitToHide(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        // Skips hiding when Show has since made the overlay opaque again.
        if (_canvasGroup != null && Math.Abs(_canvasGroup.alpha) < 0.01f)
            HideTransparent();
    }

    public void HideTransparent()
    {
        _loading.SetActive(false);
        if (_canvasGroup != null)
            _canvasGroup.alpha = 1f;
    }

    private void SetErrorPopup(string message = "Quá thời gian phản hồi từ máy chủ")
    {
        Notice.Instance.Show("Thông báo", message, "", "Đóng");
    }

    public bool IsActive()
    {
        return _loading != null && _loading.activeInHierarchy;
    }
}
