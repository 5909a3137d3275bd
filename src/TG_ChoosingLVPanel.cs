using EduGame.APIDataType;
using Duck.Http.Service;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Start and Update are empty, so this component does nothing at runtime.
/// </summary>
public class TG_ChoosingLVPanel : MonoBehaviour
{
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
}
