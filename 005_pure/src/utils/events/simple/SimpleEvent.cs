using System;

namespace pure.utils.events.simple {
    public class SimpleEvent<T0, T1, T2> : SimpleEventBase<Action<T0, T1, T2>> {
        public void Invoke(T0 t0, T1 t1, T2 t2) {
            _actions?.Invoke(t0, t1, t2);
        }
    }
}
