/*
 * Exposes the most recently awakened instance through the static Instance property.
 */
using UnityEngine;

public class BallonSpawnObject : MonoBehaviour
{
    public static BallonSpawnObject Instance {get; private set;}
    void Awake()
    {
        Instance = this;
    }
}
