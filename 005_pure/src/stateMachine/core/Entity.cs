/*
 * Base for ticked entities, giving each an id from GUID.GenerateInt64, a process-wide sequential
 * runtimeId and a dispose event. Dispose and the finalizer both funnel into Release, which runs
 * once. Only explicit disposal removes the entity from its ticker and raises the dispose event.
 */
using System;
using System.Threading;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.events.simple;
using pure.utils.mathTools;

namespace pure.stateMachine.core
{
    public abstract class Entity : IEntity
    {
        /// <summary>
        /// Shared across all entities and incremented atomically, so concurrent constructors get
        /// distinct runtimeIds.
        /// </summary>
        private static int count;
        private bool _willdispose;
        private readonly int _hashCode;

        protected Entity()
        {
            id = GUID.GenerateInt64();
            disposeEvent = new SimpleEvent();
            runtimeId = Interlocked.Increment(ref count);
            // The hash code is fixed here, so later writes to runtimeId do not change it.
            _hashCode = runtimeId;
        }

        public abstract void Initialize();

        public abstract void Tick(double now);

        public long id { get; set; }
        public string name { get; set; }

        public bool isDisposed { get; private set; }

        /// <summary>
        /// Checked by ComplexEntity at the end of Tick to dispose after the frame.
        /// </summary>
        public virtual bool disposeAtEndFrame => _willdispose;

        public virtual void MarkWillDispose()
        {
            _willdispose = true;
        }

        public SimpleEvent disposeEvent { get; private set; }

        public IEntityTicker ticker { get; set; }

        ~Entity()
        {
            Release(false);
        }

        public void Dispose()
        {
            Release(true);
            GC.SuppressFinalize(this);
        }

        private void Release(bool disposing)
        {
            // Second and later calls do nothing.
            if (isDisposed)
                return;
            try
            {
                // The finalizer passes false and must not touch other managed objects such as the
                // ticker.
                if (disposing)
                {
                    if (ticker != null)
                    {
                        ticker.Remove(this);
                        ticker = null;
                    }
                }
                DoDispose(disposing);
            }
            finally
            {
                // Set in finally so a throwing DoDispose still leaves the entity marked disposed
                // and Release is not retried.
                isDisposed = true;
            }
        }

        /// <summary>
        /// Subscribers are notified once on explicit Dispose, then the event is dropped.
        /// </summary>
        protected virtual void DoDispose(bool disposing)
        {
            if (disposing && disposeEvent != null)
                disposeEvent.Invoke();
            disposeEvent = null;
        }

        public int runtimeId { get; set; }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
