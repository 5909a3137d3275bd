using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The rest countdown of a result panel: after TypingConfig.TIME_REST_TO_NEXT_GAME seconds it
/// calls OnTimeOver. It stops when the panel is hidden.
/// </summary>
public class TypingResultTimer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtTime;

    private float _timeLeft;
    private bool _isCounting;

    public Action OnTimeOver { get; set; }

    public void StartCountDown()
    {
        _timeLeft = TypingConfig.TIME_REST_TO_NEXT_GAME;
        _isCounting = true;
        ShowTime();
    }

    private void OnDisable()
    {
        _isCounting = false;
    }

    private void Update()
    {
        if (!_isCounting)
        {
            return;
        }

        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            _timeLeft = 0f;
            _isCounting = false;
            ShowTime();
            OnTimeOver?.Invoke();
            return;
        }
        ShowTime();
    }

    private void ShowTime()
    {
        txtTime.text = string.Format("{0:00}s", Mathf.CeilToInt(_timeLeft));
    }
}
