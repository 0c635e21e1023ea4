/*
 * Tickable, disposable entity with id, name and runtime id, tied to an IEntityTicker and able to
 * be marked for disposal.
 */
using pure.ticker;
using System;

namespace pure.stateMachine.interfaces {
    public interface IEntity : ITicker, IDisposable
    {
        long id { get; set; }

        string name { get; set; }

        int runtimeId { get; set; }
        IEntityTicker ticker { get; set; }
        void Initialize();
        bool isDisposed { get; }
        bool disposeAtEndFrame { get; }
        void MarkWillDispose();
    }
}
