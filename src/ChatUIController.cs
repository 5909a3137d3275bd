/*
 * On Start, SetupButton is added as a listener to the inherited interactBtn's click event, so each
 * click runs SetupButton, which calls IsUICompActive.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class ChatUIController : InteractableButton
{
	// Start is called before the first frame update
	private void Start()
    {
		SetButtonAction(SetupButton);
    }

    public override void SetupButton()
    {
		IsUICompActive();
    }

	public override void SetButtonAction(UnityEngine.Events.UnityAction action)
    {
        interactBtn.onClick.AddListener(action);
    }

    bool IsUICompActive()
    {
        return false;
    }
}
