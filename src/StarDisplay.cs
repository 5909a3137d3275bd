using UnityEngine;
using UnityEngine.UI;

public class StarDisplay : MonoBehaviour
{
    [SerializeField] private Image[] onStarImages; // Mảng hình ảnh của sao bật
    [SerializeField] private Image[] offStarImages; // Mảng hình ảnh của sao tắt

    /// <summary>
    /// The maximum comes from the on-star array, so offStarImages must be at least as long.
    /// </summary>
    private int maxStars => onStarImages.Length;  // Số lượng sao tối đa

    private int _currentStars;

    public int CurrentStars
    {
        get => _currentStars;
        set
        {
            // Out-of-range values are clamped, e.g. 7 with five stars shows five and -1 shows
            // none.
            _currentStars = Mathf.Clamp(value, 0, maxStars);  // Đảm bảo số sao hiện tại không vượt quá số lượng sao tối đa và không âm
            UpdateStarsDisplay();  // Cập nhật hình ảnh sao
        }
    }

    void UpdateStarsDisplay()
    {
        // Each slot shows exactly one of its on or off images; slot i is lit when i <
        // _currentStars.
        for (int i = 0; i < onStarImages.Length; i++)
        {
            if (i < _currentStars)
            {
                // Nếu sao đang xem xét nằm trong số lượng sao hiện tại thì sao bật sẽ được hiển thị, sao tắt sẽ bị ẩn
                onStarImages[i].gameObject.SetActive(true);
                offStarImages[i].gameObject.SetActive(false);
            }
            else
            {
                // Nếu sao đang xem xét không nằm trong số lượng sao hiện tại thì sao bật sẽ bị ẩn, sao tắt sẽ được hiển thị
                onStarImages[i].gameObject.SetActive(false);
                offStarImages[i].gameObject.SetActive(true);
            }
        }
    }
}
