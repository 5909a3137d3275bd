using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class ShowIfAttribute : PropertyAttribute
{
    public string Condition;
    public object Value;

    public ShowIfAttribute(string condition, object value)
    {
#if UNITY_EDITOR
        this.Condition = condition;
        this.Value = value;
#endif
    }
}

[RequireComponent(typeof(Slider))]
public class CounterSlider : MonoBehaviour
{
    [SerializeField] private Slider slider;         //Chứa component Slider

    private float maxValue;                 //Giá trị tối đa trên Slider
    private float currentValue;             //Giá trị hiện tại trên Slider
    private string displayFormat;           //Dạng hiển thị chữ (12/1232)
    private Coroutine animateRoutine;       //Coroutine animation đang chạy

    [SerializeField] private bool hasText;              //Slider có sử dụng chữ hay ko
    [ShowIf("hasText", true)]
    [SerializeField] private TMP_Text counterText;      //Component chứa chữ

    [SerializeField] private bool hasAnimation;         //Slider có sử dụng animation ko
    [ShowIf("hasAnimation", true)]
    [SerializeField] private float stepFerFrame = 0.1f;     //Số lượng tăng cho mỗi khung hình khi animation

    /// <summary>
    /// Khởi tạo giá trị slider
    /// </summary>
    /// <param name="currentValue"></param>
    /// <param name="maxValue"></param>
    /// <param name="displayFormat"></param>
    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        this.currentValue = currentValue;
        this.maxValue = maxValue;
        this.displayFormat = displayFormat;
        
        UpdateCounterText();
        UpdateSlider();
    }

    /// <summary>
    /// Thay đổi giá trị của slider
    /// </summary>
    /// <param name="targetValue"></param>
    public void SetValue(float targetValue)
    {
        if (hasAnimation)
        {
            if (animateRoutine != null)
                StopCoroutine(animateRoutine);
            animateRoutine = StartCoroutine(IEAnimateToTarget(targetValue));
            return;
        }

        currentValue = targetValue;                 //Tang hoặc giảm giá trị hiện tại
        UpdateCounterText();                        //Update lại chữ hiển thị
        UpdateSlider();                             //Cập nhật lại value trên Slider
    }

    /// <summary>
    /// Thực hiện chuyển động giá trị trên slider 
    /// </summary>
    /// <param name="targetValue"></param>
    /// <returns></returns>
    private IEnumerator IEAnimateToTarget(float targetValue)
    {
        float temp = currentValue;                      //Thực hiện tính chữ trước
        currentValue = targetValue;
        UpdateCounterText();
        currentValue = temp;

        while (true)
        {
            yield return null;

            currentValue += stepFerFrame;               //Tăng giá trị slider theo value 
            UpdateSlider();                             //Update lại slider

            if (currentValue > targetValue)
            {
                currentValue = targetValue;
                break;
            }
        }

        UpdateSlider();
        UpdateCounterText();
    }

    /// <summary>
    /// Update text hiển thị trên slider
    /// </summary>
    private void UpdateCounterText()
    {
        if (!hasText)
            return;

        counterText.text = string.Format(displayFormat, currentValue, maxValue);
    }

    /// <summary>
    /// Update slider 
    /// </summary>
    private void UpdateSlider()
    {
        slider.value = currentValue / maxValue;
    }
}
