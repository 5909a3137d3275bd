/*
 * Holds three inspector-editable key bindings and no behavior of its own.
 */
using DarkTonic.MasterAudio;
using Brirovel;
using UnityEngine;

public class MobileInput : MonoBehaviour
{
    public KeyCode jumpInput = KeyCode.Space;
    public KeyCode strafeInput = KeyCode.Tab;
    public KeyCode sprintInput = KeyCode.LeftShift;
}
