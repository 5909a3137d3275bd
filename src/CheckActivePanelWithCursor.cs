using UnityEngine;

/// <summary>
/// This component does nothing; Start and Update have empty bodies.
/// </summary>
public class CheckActivePanelWithCursor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
