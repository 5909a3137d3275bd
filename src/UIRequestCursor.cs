/*
 * While enabled, adds one to Config's show-cursor and lock-movement counters as its flags select,
 * and removes it again on disable. The flags must not change in between, or the counts go
 * unbalanced.
 */
using UnityEngine;

public class UIRequestCursor : MonoBehaviour
{

    [SerializeField] private bool lockMovement = true;
    [SerializeField] private bool showCursor = true;

    private void OnEnable()
    {
        if (true == showCursor)
            Config.Instance.AddNumberShowCursor();

        if (true == lockMovement)
            Config.Instance.AddNumberLockMovement();
    }

    private void OnDisable()
    {
        if (true == showCursor)
            Config.Instance.MinusNumberShowCursor();

        if (true == lockMovement)
            Config.Instance.MinusNumberLockMovement();
    }
}
