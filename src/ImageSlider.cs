/*
 * Fills an image in proportion to a current value over a maximum, with an optional counter text.
 * Initialize sets the maximum and jumps straight to the value. SetTargetValue either jumps or,
 * with animation on, eases toward the target over several frames. Every change goes through
 * CurrentValue, which updates the text and the fill together.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ImageSlider : MonoBehaviour
{
    [Header("ImageSlider")]
    [SerializeField] private Image imgFill;
    [SerializeField] private bool hasText;
    [ShowIf("hasText", true)]
    [SerializeField] private TMP_Text counterText;
    [SerializeField] private bool hasAnimation;
    [ShowIf("hasAnimation", true)]
    [SerializeField] private float stepFerFrame = 0.1f;
    protected float maxValue;
    protected float _currentValue;
    protected float targetValue;
    protected string displayFormat; // {0}: current, {1}: max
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
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(IEUpdateAnimationSlider());
        }
    }
    private IEnumerator IEUpdateAnimationSlider()
    {
        // Each frame covers a stepFerFrame * deltaTime share of the remaining gap, so the value
        // slows near the target and stops once within 0.01.
        while (Mathf.Abs(CurrentValue - targetValue) >= .01f)
        {
            CurrentValue = Mathf.Lerp(CurrentValue, targetValue, stepFerFrame * Time.deltaTime);
            yield return null;
        }
    }
    protected void UpdateCounterText()
    {
        if (!hasText) return;
        // The text shows the target rather than the animated value, so the numbers change at once
        // while the fill catches up.
        counterText.text = string.Format(displayFormat, Utils.ConvertMoneyToString((long)targetValue), Utils.ConvertMoneyToString((long)maxValue));
    }
    private void UpdateSlider()
    {
        // The fill is the plain ratio, so 30 of 50 gives 0.6.
        imgFill.fillAmount = _currentValue / maxValue;
    }
}
