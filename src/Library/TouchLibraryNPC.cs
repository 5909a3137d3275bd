/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Library
{
    public class TouchLibraryNPC : MonoBehaviour
    {
    }
}
