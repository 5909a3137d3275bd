/*
 * Exposes the most recently awakened instance through a static Instance, and nothing clears it
 * when that object is destroyed.
 */
using UnityEngine;

public class SpawnerPlaceObject : MonoBehaviour
{
    public static SpawnerPlaceObject Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
