using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rotates this object every frame by rotationSpeed degrees per second on each axis, whatever the
/// frame rate.
/// </summary>
public class WheelRotation : MonoBehaviour
{
    [Header("Tốc độ quay cánh quạt")]
    public Vector3 rotationSpeed; // Tốc độ quay quanh các trục x, y, z

    void Start()
    {
        
    }

    /// <summary>
    /// Scaling by deltaTime keeps the speed frame-rate independent; for example, 90 on y gives one
    /// quarter turn per second.
    /// </summary>
    void Update()
    {
        // Quay cánh quạt
        transform.Rotate(rotationSpeed * Time.deltaTime);
    }
}
