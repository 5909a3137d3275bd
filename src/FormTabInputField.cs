/*
 * Login form helper that moves focus between the user name and password fields with Tab. It
 * enables the submit button only when both fields have text and no loading screen is active. It
 * presses the button on Enter unless a notice popup is open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FormTabInputField : MonoBehaviour
{
	[SerializeField] InputField inputFieldUserName;
	[SerializeField] InputField inputFieldPass;
	[SerializeField] Button SubmitButton;
	int _currentTabIndex;
	bool _anyFieldNull;

	void Start()
	{
		inputFieldUserName.Select();
		inputFieldUserName.ActivateInputField();
	}

	void Update()
	{
		// The focused field sets the index before Tab is read, so Tab always moves on from the
		// field the user is in.
		if(inputFieldUserName.isFocused)
			_currentTabIndex = 0;

		if(inputFieldPass.isFocused)
			_currentTabIndex = 1;

		if (Input.GetKeyDown(KeyCode.Tab))
		{
			// Even indices select the user name and odd ones the password: from the user name (0)
			// Tab gives 1, the password, and from the password (1) it gives 2, back to the user
			// name.
			_currentTabIndex += 1;
			SelectInputField();
		}

		UpdateButtonInteraction();
	}

	void SelectInputField()
	{
		if (_currentTabIndex % 2 == 0)
		{
			inputFieldUserName.Select();
			inputFieldUserName.ActivateInputField();
			return;
		}

		inputFieldPass.Select();
		inputFieldPass.ActivateInputField();
		return;
	}

	void UpdateButtonInteraction()
	{
		_anyFieldNull = string.IsNullOrEmpty(inputFieldPass.text) || string.IsNullOrEmpty(inputFieldUserName.text) || LoadingManager.Instance.IsActive();
		if (_anyFieldNull)
		{
			SubmitButton.interactable = false;
			return;
		}
		SubmitButton.interactable = true;
		if (Notice.Instance.IsPopupActive()) return;
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			SubmitButton.Select();
			SubmitButton.onClick.Invoke();
			// Clears the UI selection after the click runs, so no control keeps keyboard selection
			// afterwards.
			EventSystem.current.SetSelectedGameObject(null);
		}
	}

	public void ClearPasswordAndUserName()
	{
		inputFieldPass.text = string.Empty;
		inputFieldUserName.text = string.Empty;
	}

	public void ClearPassword()
	{
		inputFieldPass.text = string.Empty;
	}
}
