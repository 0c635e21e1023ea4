using System;

namespace pure.utils.events.simple {
    // The same event as SimpleEvent<T0, T1, T2> for listeners with fewer arguments.
    public class SimpleEvent {
        private Action _actions;

        public void AddListener(Action listener) {
            // Removing first keeps a listener registered at most once, so adding it twice still
            // calls it once per Invoke.
            _actions -= listener;
            _actions += listener;
        }

        public void RemoveListener(Action listener) {
            _actions -= listener;
        }

        public void Invoke() {
            _actions?.Invoke();
        }

        public void RemoveAllListeners() {
            if (_actions == null) {
                return;
            }

            var action = _actions.GetInvocationList();
            for (int i = 0, size = action.Length; i < size; i++) {
                _actions -= action[i] as Action;
            }
        }

        /// <summary>
        /// Removing the last listener leaves _actions null, so this becomes false again.
        /// </summary>
        public bool HasListener() { return _actions != null; }
    }

    public class SimpleEvent<T> {
        private Action<T> _actions;

        public void AddListener(Action<T> listener) {
            // Removing first keeps a listener registered at most once, so adding it twice still
            // calls it once per Invoke.
            _actions -= listener;
            _actions += listener;
        }

        public void RemoveListener(Action<T> listener) {
            _actions -= listener;
        }

        public void Invoke(T t) {
            _actions?.Invoke(t);
        }

        public void RemoveAllListeners() {
            if (_actions == null) {
                return;
            }

            var action = _actions.GetInvocationList();
            for (int i = 0, size = action.Length; i < size; i++) {
                _actions -= action[i] as Action<T>;
            }
        }

        /// <summary>
        /// Removing the last listener leaves _actions null, so this becomes false again.
        /// </summary>
        public bool HasListener() { return _actions != null; }
    }

    public class SimpleEvent<T0, T1> {
        private Action<T0, T1> _actions;

        public void AddListener(Action<T0, T1> listener) {
            // Removing first keeps a listener registered at most once, so adding it twice still
            // calls it once per Invoke.
            _actions -= listener;
            _actions += listener;
        }

        public void RemoveListener(Action<T0, T1> listener) {
            _actions -= listener;
        }

        public void Invoke(T0 t0, T1 t1) {
            _actions?.Invoke(t0, t1);
        }

        public void RemoveAllListeners() {
            if (_actions == null) {
                return;
            }

            var action = _actions.GetInvocationList();
            for (int i = 0, size = action.Length; i < size; i++) {
                _actions -= action[i] as Action<T0, T1>;
            }
        }

        /// <summary>
        /// Removing the last listener leaves _actions null, so this becomes false again.
        /// </summary>
        public bool HasListener() { return _actions != null; }
    }
}
