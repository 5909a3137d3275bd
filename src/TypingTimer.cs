using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts down the time set for a word (or a whole certificate run) while IsStartCountDown is on,
/// and calls OnTimeOver once it reaches zero.
/// </summary>
public class TypingTimer : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI txtTime;

    private float _totalTime;
    private float _timeLeft;

    public bool IsStartCountDown { get; set; }
    public Action OnTimeOver { get; set; }

    /// <summary>Time spent since the last SetTimer, in milliseconds.</summary>
    public float DeltaTime => (_totalTime - _timeLeft) * 1000f;

    public void SetTimer(float totalTime)
    {
        _totalTime = totalTime;
        _timeLeft = totalTime;
        ShowTime();
    }

    private void Update()
    {
        if (!IsStartCountDown)
        {
            return;
        }

        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            _timeLeft = 0f;
            IsStartCountDown = false;
            ShowTime();
            OnTimeOver?.Invoke();
            return;
        }
        ShowTime();
    }

    protected float TimeLeft => _timeLeft;

    protected virtual void ShowTime()
    {
        txtTime.text = TimeSpan.FromSeconds(Mathf.CeilToInt(_timeLeft)).ToString(@"m\:ss");
    }
}
