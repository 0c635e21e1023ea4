/*
 * Holds per-run state for a behavior tree. BtWorkData keeps one lazily created context per node,
 * indexed by the node's hierarchyId. BTContext records status and a dirty flag so that Clean runs
 * only after the node was active. Reset cleans and returns status to IDLE, while Stop cleans and
 * keeps the status.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    public sealed class BtWorkData
    {
        public int Count
        {
            get
            {
                return _context.Length;
            }
        }

        readonly IBTContext[] _context;

        public BtWorkData(int maxCount)
        {
            _context = new IBTContext[maxCount];
        }

        public T GetContext<T>(int node) where T : class, IBTContext, new()
        {
            assert_code(node);
            IBTContext context = _context[node];
            // A node must ask for the same context type each time; if a different type is already
            // stored, this throws.
            if (context != null && !(context is T))
            {
                throw new Exception($"node {node} {context} is not {typeof(T)}");
            }
            // When the slot is empty, a new T is created and stored.
            if (!(context as T is T r))
            {
                r = new T();
                _context[node] = r;
            }

            // ReSharper disable once InconsistentNaming
            return r;
        }

        // ReSharper disable once InconsistentNaming
        public CompStatus GetStatus(int node)
        {
            assert_code(node);
            var ctx = _context[node];
            // An empty slot means the node has never run, so it reads as IDLE.
            return ctx != null ? ctx.status : CompStatus.IDLE;
        }

        public void Reset(int node)
        {
            assert_code(node);
            IBTContext ctx = _context[node];
            if (ctx == null)
            {
                return;
            }
            ctx.Reset();
        }

        public void Stop(int node)
        {
            assert_code(node);
            IBTContext ctx = _context[node];
            if (ctx == null)
            {
                return;
            }
            ctx.Stop();
        }

        private void assert_code(int idx)
        {
            if (idx < 0 || idx >= _context.Length)
            {
                throw new Exception($"node {idx} is out of range(0- {_context.Length})");
            }
        }

        /// <summary>
        /// Resets every created context; BackWorkData calls this before pooling.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < _context.Length; i++)
            {
                IBTContext context = _context[i];
                context?.Reset();
            }
        }
    }

    public sealed class DefaultContext : BTContext
    {
    }

    public abstract class BTContext : IBTContext
    {
        CompStatus _status;
        public CompStatus status
        {
            get { return _status; }
            set
            {
                _status = value;
                // Only statuses other than IDLE mark the context dirty, so a context that never
                // left IDLE skips Clean.
                if (value != CompStatus.IDLE)
                {
                    _dirty = true;
                }
            }
        }

        bool _dirty;

        protected virtual void Clean()
        {

        }

        void clean_up()
        {
            if (!_dirty)
            {
                return;
            }

            _dirty = false;
            Clean();
        }

        void IBTContext.Reset()
        {
            clean_up();
            // The field is set directly, so the dirty flag stays cleared after the cleanup.
            _status = CompStatus.IDLE;

        }

        void IBTContext.Stop()
        {
            clean_up();
        }

    }
}
