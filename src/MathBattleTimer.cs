using System;

/// <summary>
/// Counts down the time left for the balloon on show while IsStartCountDown is on, and calls
/// OnTimeOver once it reaches zero; the same countdown as the typing game's, shown in whole seconds.
/// </summary>
public class MathBattleTimer : TypingTimer
{
    protected override void ShowTime()
    {
        txtTime.text = UnityEngine.Mathf.CeilToInt(TimeLeft).ToString();
    }
}
