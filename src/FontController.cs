/*
 * Three button controllers built on InteractableButton. Each Start passes its own SetupButton to
 * SetButtonAction, which adds it as a click listener on interactBtn. Only the minimap controller
 * acts, calling MiniMap.Instance.OnClickedMiniMap(true); the settings and shop handlers are empty.
 */
using DG.Tweening;
using EduGame;
using UnityEngine;
using UnityEngine.UI;

public class MinimapUIController : InteractableButton
{
    private void Start()
    {
        SetButtonAction(SetupButton);
    }

    public override void SetupButton()
    {
        MiniMap.Instance.OnClickedMiniMap(true);
    }

    public override void SetButtonAction(UnityEngine.Events.UnityAction action)
    {
        interactBtn.onClick.AddListener(action);
    }
}

public class SettingUIController: InteractableButton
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

public class ShopUIController : InteractableButton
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
