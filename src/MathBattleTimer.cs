using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts down the time left for the balloon on show while IsStartCountDown is on, and calls
/// OnTimeOver once it reaches zero.
/// </summary>
public class MathBattleTimer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtTime;

    private float _timeLeft;

    public bool IsStartCountDown { get; set; }
    public Action OnTimeOver { get; set; }

    public void SetTimer(float totalTime)
    {
        _timeLeft = Mathf.Max(totalTime, 0f);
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

    private void ShowTime()
    {
        txtTime.text = Mathf.CeilToInt(_timeLeft).ToString();
    }
}
