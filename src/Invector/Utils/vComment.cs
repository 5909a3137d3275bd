/*
 * Declares an empty MonoBehaviour that only serves as an attachable component.
 */
using UnityEngine;

namespace Invector.Utils
{
    public class vComment : MonoBehaviour
    {
    }
}
