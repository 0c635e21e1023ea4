// Unity stand-in: UnityEngine.EventSystems.EventSystem. The last enabled one is `current`; it keeps the
// selected object. No pointer device or raycaster feeds it here, so a raycast finds nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; }
        }

        GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        // no input module tracks a pointer here, so no pointer is over an object
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        // the project adds no raycaster (GraphicRaycaster, PhysicsRaycaster), so nothing is hit
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }
    }
}
