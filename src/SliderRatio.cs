/*
 * Shows a current/max ratio on a UI slider, optionally with a formatted counter and an eased
 * animation toward a target. Initialize sets the format, the max and both the current and target
 * values. SetTargetValue either jumps straight to the target or restarts a coroutine that lerps
 * toward it each frame. Every write to CurrentValue refreshes the text and the slider.
 */
using System.Collections;
using EduGame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class SliderRatio : MonoBehaviour
{
    [Header("SliderRatio")]
    [SerializeField] protected Slider slider;

    [SerializeField] bool hasText;

    [ShowIf(nameof(hasText), true), SerializeField] TMP_Text counterText;

    [SerializeField] bool hasAnimation;

    [ShowIf(nameof(hasAnimation), true), SerializeField] float stepFerFrame = 0.1f;

    protected float maxValue;
    protected float _currentValue;
    protected float targetValue = 0;
    protected string displayFormat;

    protected float CurrentValue
    {
        get => _currentValue;
        set
        {
            _currentValue = value;

            UpdateCounterText();

            UpdateSlider();
        }
    }

    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        this.displayFormat = displayFormat;
        this.maxValue = maxValue;
        
        targetValue = currentValue;
        
        CurrentValue = currentValue;
    }

    public virtual void SetTargetValue(float targetValue)
    {
        this.targetValue = targetValue;


        if (!hasAnimation)
        {
            CurrentValue = targetValue;
            return;
        }

        // Stopping the previous coroutine first keeps a single animation running toward the newest
        // target.
        StopAllCoroutines();
        StartCoroutine(IEUpdateAnimationSlider());

    }

    IEnumerator IEUpdateAnimationSlider()
    {

        while (true)
        {
            // The loop stops once within 0.01 of the target. Each step covers a fraction
            // stepFerFrame × deltaTime of the remaining gap; for example, 0.1 at 60 fps closes
            // about 0.17% per frame, so the motion eases out.
            if (Mathf.Abs(CurrentValue - targetValue) < 0.01f)
            {
                break;
            }

            CurrentValue = Mathf.Lerp(CurrentValue, targetValue, stepFerFrame * Time.deltaTime);

            yield return null;
        }


    }
    protected void UpdateCounterText()
    {
        if (!hasText)
            return;

        // The counter shows the target rather than the animated value, so the text jumps at once
        // while the bar moves.
        counterText.text = string.Format(displayFormat, targetValue, maxValue); ;
    }

    private void UpdateSlider()
    {
        slider.value = _currentValue /maxValue;
    }
}
