/*
 * Close button that removes the Library scene through the SceneBase singleton.
 */
namespace Library
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class CloseLibrary: MonoBehaviour
    {
        [SerializeField]
        private Button closeBtn;

        private void OnEnable()
        {
            // Clearing first leaves exactly one CloseLib handler after every enable, but it also
            // drops any listener assigned in the Inspector.
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(CloseLib);
        }

        public void CloseLib()
        {
            // nameof(Library) yields the namespace name "Library" as the scene key.
            Singleton<SceneBase>.Instance.RemoveScene(nameof(Library));
        }
    }
}
