using UnityEngine;

/// <summary>
/// Base of the popups opened over the world.
/// </summary>
public class Popup : MonoBehaviour
{
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
