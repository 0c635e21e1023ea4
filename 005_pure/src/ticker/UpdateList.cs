/*
 * A pooled list of update targets that can be changed while it is being iterated. Execute marks
 * the list as updating while a subclass walks it. During that pass, Remove and Clear null out
 * slots instead of shifting the list. The finally block then purges those nulls once the pass
 * ends. Dispose or the finalizer returns the list to ListPool.
 */
using System;
using System.Collections.Generic;
using pure.utils.memory;
using UnityEngine;

namespace pure.ticker
{
    public abstract class UpdateList<T, Arg> : IDisposable where T : class
    {
        private List<T> _queue = ListPool<T>.Get();
        protected abstract void OnExecute(IList<T> queue, Arg arg);
        public IEqualityComparer<T> equalitor;
        public int size
        {
            get { return _queue.Count; }
        }

        public string name { get; set; }

        /// <summary>
        /// Returns default for an index out of range or after disposal.
        /// </summary>
        public T this[int index]
        {
            get
            {
                if (_queue == null)
                {
                    return default(T);
                }

                lock (_queue)
                {
                    if (index < 0 || index >= _queue.Count)
                    {
                        return default(T);
                    }

                    return _queue[index];
                }
            }
        }

        protected UpdateList()
        {
        }

        protected bool disposed { get; private set; }
        protected bool clearing { get; private set; }

        /// <summary>
        /// Rejects null and duplicates; the duplicate check uses List.Contains, not equalitor.
        /// </summary>
        public bool Add(T t)
        {
            if (t == null)
            {
                return false;
            }

            if (_queue.Contains(t))
            {
                return false;
            }
            _queue.Add(t);

            return true;
        }

        public bool Remove(T t)
        {
            if (t == null)
            {
                return false;
            }

            if (Remove(_queue.IndexOf(t)) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Index -1, which IndexOf gives for a missing item, returns default. During a pass the
        /// slot is nulled instead of removed, so the indexes held by the running loop stay valid.
        /// </summary>
        public T Remove(int index)
        {
            if (index == -1)
            {
                return default(T);
            }

            var temp = _queue[index];

            if (_updating)
            {
                _queue[index] = null;
                _needpurge = true;
                return temp;
            }
            else
            {
                _queue.RemoveAt(index);
                return temp;
            }
        }

        bool _needpurge = false;
        bool _updating;

        /// <summary>
        /// The finally block resets the flags and purges the list even if a ticker throws.
        /// </summary>
        public void Execute(Arg arg)
        {
            try
            {
                _updating = true;
                OnExecute(_queue, arg);
            }
            finally
            {
                _updating = false;
                clearing = false;
                purge_items();
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries still waiting to be checked.
        /// </summary>
        private void purge_items()
        {
            if (disposed)
            {
                return;
            }

            if (_updating)
            {
                return;
            }

            if (!_needpurge)
            {
                return;
            }

            _needpurge = false;

            var c = _queue.Count;
            while (--c >= 0)
            {
                if (_queue[c] == null)
                {
                    _queue.RemoveAt(c);
                }
            }
        }
        
        /// <summary>
        /// A null item matches only slots nulled during a pass; any other item is compared with
        /// equalitor or the default comparer.
        /// </summary>
        public bool Contains(T item)
        {
            var c = _queue.Count;
            if (item == null)
            {
                for (var i = 0; i < c; ++i)
                {
                    if (_queue[i] == null)
                        return true;
                }

                return false;
            }

            var equality = equalitor ?? EqualityComparer<T>.Default;
            for (var i = 0; i < c; ++i)
            {
                if (equality.Equals(_queue[i], item))
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns the stored element that equals item, matching the same way as Contains.
        /// </summary>
        public T Find(T item)
        {
             var c= _queue.Count;
            if (item == null)
            {
                for (var i = 0; i < c; ++i)
                {
                    if (_queue[i] == null)
                        return _queue[i];
                }

                return default(T);
            }

            IEqualityComparer<T> equality =  equalitor ?? EqualityComparer<T>.Default;
            for (var i = 0; i < c; ++i)
            {
                if (equality.Equals(_queue[i], item))
                    return _queue[i];
            }

            return default(T);
        }

        public virtual void Clear()
        {
            // Clearing during a pass nulls the slots and keeps the flag set until the pass ends,
            // so the loop bound read earlier stays valid.
            clearing = true;
            if (_updating)
            {
                for (var i = 0; i < _queue.Count; ++i)
                {
                    _queue[i] = null;
                }

                _needpurge = true;
                return;
            }

            // Outside a pass, the list is emptied at once.
            _queue.Clear();
            _updating = false;
            clearing = false;

        }

        ~UpdateList()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once; it returns the list to ListPool and drops the reference.
        /// </summary>
        private void do_dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            if (_queue != null)
            {
                ListPool<T>.Release(_queue);
            }

            _queue = null;
        }

        /// <summary>
        /// 遍历
        /// 不建议用该接口，orz，这种做法有隐患
        /// </summary>
        /// <param name="action"></param>
        public void Foreach(Action<T> action)
        {
            // Iterates over a copy, so action may add or remove items without breaking the loop.
            foreach (T queue in _queue.ToArray())
            {
                action(queue);
            }
        }
    }
}
