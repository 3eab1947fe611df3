/*
 * Stand-in for Unity's event system (UnityEngine.EventSystems). Without a rendered canvas no UI
 * element lies under the pointer, so RaycastAll adds no results.
 */
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current = new EventSystem();
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
