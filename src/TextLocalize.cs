/*
 * At Start, sets this object's Text and TMP_Text content to the localized string for the
 * serialized key.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextLocalize : MonoBehaviour
{
    [SerializeField]
    private string key;
    void Start()
    {
        var tex = GetComponent<Text>();
        var texPro = GetComponent<TMP_Text>();
        var data = Config.Instance.GetLocalizeText(key);

        // A missing lookup leaves the existing text untouched.
        if (string.IsNullOrEmpty(data))
        {
            return;
        }

        if (tex)
        {
            tex.text = data;
        }

        if (texPro)
        {
            texPro.text = data;
        }
    }
}
