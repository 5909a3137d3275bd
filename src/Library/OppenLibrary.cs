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
            // The listener is removed first, so however often the object is enabled one click calls it
            // once.
            acceptBnt.onClick.RemoveListener(OppenLib);
            acceptBnt.onClick.AddListener(OppenLib);
        }
        public void OppenLib()
        {
        }
    }
}
