/*
 * Tracks the LoadUnits currently running, up to the size given at construction, and finds a
 * running request equal to a new one. LoadQueue checks Full before each Add.
 */
using System.Collections.Generic;
using pure.utils.debug;
using UnityEngine;

namespace pure.net.http
{
    internal class RunningPool
    {
        private readonly int _max;
        private List<LoadUnit> _pool = new List<LoadUnit>();

        internal RunningPool(int maxSize)
        {
            this._max = maxSize;
        }

        internal void Add(LoadUnit unit)
        {
            if (_pool.Count > _max)
            {
                GlobalLogger.Error("Loaderpool reach the maxsize of" + _max);
                return;
            }

            this._pool.Add(unit);
        }

        internal void Remove(LoadUnit unit)
        {
            _pool.Remove(unit);
        }

        /// <summary>
        /// Linear scan with Request.Equals on each unit's request, so a match means the same object
        /// or the same uniqueId.
        /// </summary>
        internal bool TryGet(Request req, out Request rhs)
        {
            rhs = null;

            for (int i = 0; i < _pool.Count; ++i)
            {
                LoadUnit runner = _pool[i];
                if (runner.request.Equals(req))
                {
                    rhs = runner.request;
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return $"runnig [{_pool.Count}/{_max}]";
        }

        internal bool Full()
        {
            // With max 5, the fifth running unit makes the pool full.
            return this._pool.Count >= _max;
        }
    }
}
