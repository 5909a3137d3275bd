// Stand-in for Unity UI's event system (UnityEngine.EventSystems): selection and pointer data; nothing is drawn, so no raycast hits.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem active;

        // The scene's event system; a scene without one gets one, as every scene of the game had.
        public static EventSystem current
        {
            get
            {
                if (active != null && active.isActiveAndEnabled) return active;
                foreach (var es in FindObjectsOfType<EventSystem>())
                    if (es.isActiveAndEnabled) return active = es;
                return active = new GameObject("EventSystem").AddComponent<EventSystem>();
            }
            set => active = value;
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        // No UI geometry is drawn here, so the pointer is never over a UI element.
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<UI.GraphicRaycaster>())
                if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
        }
    }

    public class BaseEventData
    {
        protected readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
