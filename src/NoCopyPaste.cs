/*
 * Undoes any change to the input field made while Control and V are held, restoring the last
 * accepted text. Every other change becomes the new accepted text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class NoCopyPaste : MonoBehaviour
{
    [SerializeField] public TMP_InputField mainInputField;

    string inputValue;

    public void Start()
    {
        inputValue = mainInputField.text;
        mainInputField.onValueChanged.AddListener(OnInputValueChanged);
    }
    
    public void OnInputValueChanged(string newValue)
    {

        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKey(KeyCode.V) || Input.GetKeyUp(KeyCode.V))
            {
                Debug.LogError("Not allowed");

                // The listener is removed while the text is restored, so the assignment does not
                // re-enter this handler.
                mainInputField.onValueChanged.RemoveListener(OnInputValueChanged);
                mainInputField.text = inputValue;
                mainInputField.onValueChanged.AddListener(OnInputValueChanged);
                return;
            }
        }

        inputValue = mainInputField.text;
        
    }
 


}
