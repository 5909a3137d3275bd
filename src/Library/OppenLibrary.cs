using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    /// <summary>
    /// Wires the accept button to OppenLib, which has an empty body.
    /// </summary>
    public class OppenLibrary : MonoBehaviour
    {
        [SerializeField] private Button acceptBnt;
        private void OnEnable()
        {
            // A listener is added on every enable, so after several enables one click calls it
            // several times.
            acceptBnt.onClick.AddListener(OppenLib);
        }
        public void OppenLib()
        {
        }
    }
}
