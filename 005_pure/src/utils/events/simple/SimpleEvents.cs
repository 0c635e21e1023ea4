using System;

namespace pure.utils.events.simple {
    /// <summary>
    /// The listener list shared by SimpleEvent&lt;T0, T1, T2&gt; and the forms below for listeners
    /// with fewer arguments; each form adds its Invoke.
    /// </summary>
    public abstract class SimpleEventBase<TAction> where TAction : Delegate {
        protected TAction _actions;

        public void AddListener(TAction listener) {
            // Removing first keeps a listener registered at most once, so adding it twice still
            // calls it once per Invoke.
            RemoveListener(listener);
            _actions = (TAction)Delegate.Combine(_actions, listener);
        }

        public void RemoveListener(TAction listener) {
            _actions = (TAction)Delegate.Remove(_actions, listener);
        }

        public void RemoveAllListeners() {
            _actions = null;
        }

        /// <summary>
        /// Removing the last listener leaves _actions null, so this becomes false again.
        /// </summary>
        public bool HasListener() { return _actions != null; }
    }

    public class SimpleEvent : SimpleEventBase<Action> {
        public void Invoke() {
            _actions?.Invoke();
        }
    }

    public class SimpleEvent<T> : SimpleEventBase<Action<T>> {
        public void Invoke(T t) {
            _actions?.Invoke(t);
        }
    }

    public class SimpleEvent<T0, T1> : SimpleEventBase<Action<T0, T1>> {
        public void Invoke(T0 t0, T1 t1) {
            _actions?.Invoke(t0, t1);
        }
    }
}
