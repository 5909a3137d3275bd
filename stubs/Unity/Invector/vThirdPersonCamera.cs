// Stand-in for the Invector third-person camera (global vThirdPersonCamera, as modified by the project: RotateCamera(x, y),
// isAgentMove, lockCamera). Plain follow camera: orbits its target at defaultDistance from the mouse-drag angles.
using UnityEngine;

public class vThirdPersonCamera : MonoBehaviour
{
    [HideInInspector] public Transform target;
    public float defaultDistance = 2.5f;
    public float height = 1.4f;
    public float xMouseSensitivity = 3f;
    public float yMouseSensitivity = 3f;
    public float yMinLimit = -40f;
    public float yMaxLimit = 80f;
    [HideInInspector] public bool isAgentMove;
    [HideInInspector] public bool lockCamera;

    float mouseX, mouseY;

    public void SetMainTarget(Transform newTarget)
    {
        target = newTarget;
        if (target != null)
        {
            mouseX = target.eulerAngles.y;
            mouseY = 0f;
        }
    }

    public void Init()
    {
        if (target == null) return;
        Follow();
    }

    public void RotateCamera(float x, float y)
    {
        if (lockCamera) return;
        mouseX += x * xMouseSensitivity;
        mouseY = Mathf.Clamp(mouseY - y * yMouseSensitivity, yMinLimit, yMaxLimit);
    }

    void LateUpdate()
    {
        if (target == null || lockCamera) return;
        Follow();
    }

    void Follow()
    {
        var rotation = Quaternion.Euler(mouseY, mouseX, 0f);
        transform.rotation = rotation;
        transform.position = target.position + Vector3.up * height - rotation * Vector3.forward * defaultDistance;
    }
}
