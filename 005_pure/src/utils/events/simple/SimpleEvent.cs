/*
 * Three-argument event over a multicast delegate. AddListener removes before adding, so a listener
 * added twice is called once and moves to the end of the call order. HasListener becomes false
 * once the last listener is removed.
 */
using System;

namespace pure.utils.events.simple {
    public class SimpleEvent<T0, T1, T2> {
        private Action<T0, T1, T2> _actions;

        public void AddListener(Action<T0, T1, T2> listener) {
            _actions -= listener;
            _actions += listener;
        }

        public void RemoveListener(Action<T0, T1, T2> listener) {
            _actions -= listener;
        }

        public void Invoke(T0 t0, T1 t1, T2 t2) {
            _actions?.Invoke(t0, t1, t2);
        }

        public void RemoveAllListeners() {
            if (_actions == null) {
                return;
            }

            var action = _actions.GetInvocationList();
            for (int i = 0, size = action.Length; i < size; i++) {
                _actions -= action[i] as Action<T0, T1, T2>;
            }
        }

        public bool HasListener() { return _actions != null; }
    }
}
