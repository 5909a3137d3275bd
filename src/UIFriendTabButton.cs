/*
 * A friend tab button. It marks itself selected by disabling its Button and showing imgSelected,
 * and reverses both on deselect. The Button is fetched on first use.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIFriendTabButton : MonoBehaviour
{
	[SerializeField]
	private Image imgSelected;
	private Button _button;
	public Button Button
	{
		get
		{
			if (_button == null)
			{
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	public void OnSelected()
	{
		Button.interactable = false;
		imgSelected.gameObject.SetActive(true);
	}

	public void OnDeselected()
	{
		Button.interactable = true;
		imgSelected.gameObject.SetActive(false);
	}
}
