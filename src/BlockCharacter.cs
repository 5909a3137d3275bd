/*
 * Rejects any edit made while the Space key is held by restoring the text last seen without Space
 * held, and shows a notice while that happens.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BlockCharacter : MonoBehaviour
{
    public TMP_InputField tmpInputField;
    public InputField inputField;
    public GameObject noti;
    string tmp;
    private void OnDisable()
    {
        noti.SetActive(false);
    }

    void Update()
    {
        // Removing before adding keeps this per-frame re-registration from stacking extra
        // BlockSpace listeners on either field.
        tmpInputField?.onValueChanged.RemoveListener(BlockSpace);
        inputField?.onValueChanged.RemoveListener(BlockSpace);
        tmpInputField?.onValueChanged.AddListener(BlockSpace);
        inputField?.onValueChanged.AddListener(BlockSpace);

    }
    void BlockSpace(string newValue)
    {
        if (Input.GetKey(KeyCode.Space))
        {
            noti.SetActive(true);
            // The listeners are detached while the text is reset, so assigning the text does not
            // call BlockSpace again.
            tmpInputField?.onValueChanged.RemoveListener(BlockSpace);
            inputField?.onValueChanged.RemoveListener(BlockSpace);

            Debug.Log("spaceeeeeeeeeee");

            if (tmpInputField)
            {
                tmpInputField.text = tmp;
            }

            if (inputField)
            {
                inputField.text = tmp;
            }

            tmpInputField?.onValueChanged.AddListener(BlockSpace);
            inputField?.onValueChanged.AddListener(BlockSpace);
        }
        else
        {
            tmp = tmpInputField?.text;
            // When both fields are assigned, the legacy InputField's text overrides the TMP
            // field's text.
            tmp = inputField ? inputField.text : tmp;
            noti.SetActive(false);
        }
    }
}
