/*
 * Triggers a save record when the followed target enters an event area, throttled by a start
 * delay, a minimum interval and an optional cap. All times use Time.unscaledTime, so pausing time
 * scale does not delay them. Once max saves have been made, the listener is removed.
 */
using UnityEngine;
using game.lua;
using game.manager;
using game.mono.area;
using game.physic;

namespace game.mono.mono
{
    public abstract class SaveArea_Dll : MonoBehaviour
    {
        public float interval = 60;
        public float toBegin  = 30;
        public EventAreaInvoke_Dll invoker;
        /// <summary>
        /// A value of zero or below means no cap.
        /// </summary>
        public int            max = -1;
        private float         _saveTime;
        private float         _begin;
        /// <summary>
        /// _count is not serialized and is not reset on enable, so a capped area stays spent until
        /// the object is recreated.
        /// </summary>
        [System.NonSerialized]private int             _count;

        protected void OnEnable()
        {
            if (!invoker) invoker = GetComponent<EventAreaInvoke_Dll>();
            if (invoker)
            {
                invoker.AddListener(on_entity_in_out);
            }
            _begin = Time.unscaledTime;
        }

        private void on_entity_in_out(IMovable en, bool enter)
        {
            if (en != SceneCenter.followTarget) return;
            if (!enter) return;
            float now = Time.unscaledTime;
            if (now - _begin < toBegin) return;
            // _saveTime starts at 0, so the first save also waits until unscaledTime reaches
            // interval. For example, with enable at 10, toBegin 30 and interval 60, an entry at 45
            // is skipped and an entry at 61 saves.
            if (now - _saveTime < interval) return;
            if (max > 0 && _count >= max) return;
            _saveTime = now;
            BridgeCallLua.SaveRecord();
            _count++;
            if (max > 0 && _count >= max)
                stop();
        }

        private void stop()
        {
            if (invoker)
            {
                invoker.RemoveListener(on_entity_in_out);
            }
        }

        protected void OnDisable()
        {
            stop();
        }
    }
}
