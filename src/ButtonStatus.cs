/*
 * Switches a UI button between an active look and a default look: a selection marker, the image
 * sprite, and the label's font, style and size. A click first asks the group controller to switch
 * every member off and then switches this one on, so only the clicked button looks active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonStatus : MonoBehaviour
{
    [SerializeField] private Font defaultFont;
    [SerializeField] private int defaultFontSize = 30;
    [SerializeField] private FontStyle defaultFontStyle;

    [SerializeField] private Font activeFont;
    [SerializeField] private int activeFontSize = 36;
    [SerializeField] private FontStyle activeFontStyle = FontStyle.Bold;

    [SerializeField] private Sprite spriteOn;
    [SerializeField] private Sprite spriteOff;

    [SerializeField] private Text name;
    [SerializeField] private GameObject SelectMonitor;

    [SerializeField] private ColorBasic colorOn;
    [SerializeField] private ColorBasic colorOff;

    [SerializeField] private ButtonStatusControl buttonStatusControl;

    Image image;

    #region dictionary Color
    private Dictionary<ColorBasic, Color> ColorDictionary = new Dictionary<ColorBasic, Color>
    {
        {ColorBasic.YELLOW, Color.yellow},
        {ColorBasic.WHITE, Color.white},
        {ColorBasic.BLUE, Color.blue},
        {ColorBasic.WEAK_BLUE, new Color(0.012f,0.675f,1)},
    };
    #endregion

    /// <summary>
    /// SetOn and SetOff rely on the Image cached here. Clicks are hooked only when a Button sits on
    /// the same object.
    /// </summary>
    void Awake()
    {
        image = GetComponent<Image>();
        Button button = GetComponent<Button>();
        if(button)
        {
            button.onClick.AddListener(ClickHandle);
        }
    }

    void ClickHandle()
    {
        // Without a controller, only this button changes and other buttons keep their look.
        if(buttonStatusControl)
            buttonStatusControl.SetOffAll();
        SetOn();
    }

    /// <summary>
    /// The marker, the sprite and the label are each changed only when their field is assigned.
    /// </summary>
    public void SetOn()
    {
        if (SelectMonitor != null)
            SelectMonitor.SetActive(true);
        if(spriteOn != null)
            image.sprite = spriteOn;
        if (name != null)
        {
            name.font = activeFont;
            name.fontStyle = activeFontStyle;
            name.fontSize = activeFontSize;
        }
    }

    public void SetOff()
    {
        if (SelectMonitor != null)
            SelectMonitor.SetActive(false);
        if (spriteOn != null)
            image.sprite = spriteOff;
        if (name != null)
        {
            name.font = defaultFont;
            name.fontStyle = defaultFontStyle;
            name.fontSize = defaultFontSize;
        }
    }


    /// <summary>
    /// Replaces the group whose SetOffAll runs before this button turns on.
    /// </summary>
    public void SetButtonStatusControl(ButtonStatusControl btnSttCtr)
    {
        buttonStatusControl = btnSttCtr;
    }
}
