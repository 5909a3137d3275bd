/*
 * A clickable frame choice: SetSprite records its wing, banner and index, and a click hands all
 * three to the profile UI's ChangeFrame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProFileFrameAvatar : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private Image btnImg;
    [SerializeField] private Image wings;
    [SerializeField] private Image lvlBanner;
    [SerializeField] private Common.ListImgFrame imageFrames;

    private int indexFrame;

    private void Start()
    {
        button.onClick.AddListener(OnClickFrame);
    }

    private void OnClickFrame()
    {
        UIProfile.Instance.ChangeFrame(wings.sprite, lvlBanner.sprite, indexFrame);
    }

    internal void SetSprite(Sprite wing, Sprite banner, int i)
    {
        wings.sprite = wing;
        lvlBanner.sprite = banner;
        indexFrame = i;
    }
}
