/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

public class RoomFind : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
