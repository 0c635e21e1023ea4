// Unity stand-in: Behaviour, a component that can be enabled; Awake/OnEnable/OnDisable/OnDestroy
// follow 'enabled' and the GameObject's activity (MonoBehaviour's messages, found by reflection).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || m_GameObject == null || !m_Awoken || !m_GameObject.activeInHierarchy) return;
                if (value) CallOnEnable();
                else CallOnDisable();
            }
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;

        // the GameObject became active in the hierarchy (or the component was added to an active one)
        internal void OnActivated()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                LifeCycle.Call(this, LifeCycle.Message.Awake);
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            }
            if (m_Enabled) CallOnEnable();
        }

        internal void OnDeactivated()
        {
            if (this is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (m_OnEnableCalled) CallOnDisable();
        }

        internal void OnDestroyed()
        {
            if (m_Destroyed) return;
            if (this is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                PlayerLoopStandIn.Unregister(mb);
            }
            if (m_Awoken) LifeCycle.Call(this, LifeCycle.Message.OnDestroy);
        }

        void CallOnEnable()
        {
            if (m_OnEnableCalled) return;
            m_OnEnableCalled = true;
            LifeCycle.Call(this, LifeCycle.Message.OnEnable);
        }

        void CallOnDisable()
        {
            if (!m_OnEnableCalled) return;
            m_OnEnableCalled = false;
            LifeCycle.Call(this, LifeCycle.Message.OnDisable);
        }
    }
}
