/*
 * Turns this object toward the main camera each frame but keeps only the resulting pitch: local
 * yaw is pinned to y (default 90) and roll is pinned to 0.
 */
using UnityEngine;

public class FacingCamera : MonoBehaviour
{
    [SerializeField] private float y = 90;
    private Camera _camera;
    
    public float Y
    {
        get
        {
            return y;
        }
        set
        {
            y = value;
        }
    }
    private void Start()
    {
        // Cached once, so a camera that becomes main later is not followed.
        _camera = Camera.main;
    }

    private void Update()
    {
        transform.LookAt(_camera.transform);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, 0);
    }
}
