/*
 * Component holding a Unity Avatar reference for a model.
 */
using UnityEngine;

public class ModelData : MonoBehaviour
{
    public Avatar ModelAvatar;
}
