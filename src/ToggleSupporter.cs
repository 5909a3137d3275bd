/*
 * Switches toggleImage between the on and off sprites whenever the Toggle's value changes. The
 * image is untouched until the first change, and skipped if none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleSupporter : MonoBehaviour
{
    [SerializeField] private Image toggleImage;

	[Header("Sprites Asset")]
    [SerializeField] private Sprite IsOnImage;
    [SerializeField] private Sprite IsOffImage;

	private Toggle toggle;

	private void Start()
    {
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool valueChanged)
    {
        // Toggle Image
        if(toggleImage != null)
        {
            toggleImage.sprite = valueChanged ? IsOnImage : IsOffImage;
		}
	}
}
