/*
 * Start hooks SetupButton onto the inherited interactBtn's click event through the SetButtonAction
 * override.
 */
using UnityEngine.UI;
using UnityEngine;

public class InventoryUIController : InteractableButton
{
    private void Start()
    {
		SetButtonAction(SetupButton);
	}

    public override void SetupButton()
    {
    }

    public override void SetButtonAction(UnityEngine.Events.UnityAction action)
	{
		interactBtn.onClick.AddListener(action);
	}
}
