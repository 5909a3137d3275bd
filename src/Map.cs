/*
 * A map prefab component that reports the world position of its assigned default Transform.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Map : MonoBehaviour
{
    [SerializeField] private Transform defaultPosition;

    void Start()
    {

    }

    public Vector3 GetDefaultPosition()
    {
        return defaultPosition.position;
    }
}
