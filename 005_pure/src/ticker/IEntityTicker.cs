/*
 * Adds and removes entities, each call returning a reference of the caller's type T.
 */
using pure.utils.events;
using pure.utils.events.simple;
using pure.stateMachine.interfaces;

namespace pure.ticker {
    public interface IEntityTicker {
        T Add<T>(T t) where T : class, IEntity;

        T Remove<T>(T t) where T : class, IEntity;
    }
}
