/*
 * Wraps a Button so that click handlers can be attached through a delegate property, which
 * UIGlobal uses with +=. The text fields are serialized but nothing here reads them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonKeyCode : MonoBehaviour
{
    [SerializeField] private TMP_Text txtDes;
    [SerializeField] private Text txtNotify;
    [SerializeField] private Transform notify;

    private Button _btn;
    private UnityAction _onClick;
    public UnityAction OnClick 
    {
        get
        {
            return _onClick;
        }
        set
        {
            // Every assignment adds the new value as another listener and never removes earlier
            // ones, so a second += also re-adds the handler that was already attached.
            _onClick = value;
            // The Button is looked up on this same GameObject, so OnClick may only be set on an
            // object that has one.
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(_onClick);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
}
