/*
 * Shows a highlight object while its configured key is held: key down logs the key and turns the
 * highlight on, key up turns it off.
 */
using UnityEngine;

public class Keycap : MonoBehaviour
{
    [SerializeField]
    private GameObject          highlighOb;
    [SerializeField]
    private KeyCode             keyCode;

    // --------------------------------

    private void Update()
    {
        // KeyCode.None turns off polling.
        if(keyCode != KeyCode.None)
        {
            if (Input.GetKeyDown(keyCode))
            {
                Debug.Log(keyCode);
                highlighOb?.SetActive(true);
            }

            if(Input.GetKeyUp(keyCode))
            {
                highlighOb?.SetActive(false);
            }
        }
    }
}
