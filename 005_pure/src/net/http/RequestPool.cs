/*
 * Keeps waiting requests in FIFO order, plus a dictionary keyed by uniqueId for duplicate lookups;
 * Add and Pop update both together.
 */
using System.Collections.Generic;

namespace pure.net.http
{
    internal class RequestPool
    {
        private Queue<Request> _queue = new Queue<Request>();
        private Dictionary<string, Request> _cache = new Dictionary<string, Request>();

        public void Add(Request req)
        {
            this._queue.Enqueue(req);
            // Dictionary.Add throws on a repeated uniqueId, so callers check TryGet first, as
            // add_request does.
            this._cache.Add(req.uniqueId, req);
        }
            
        internal Request Pop()
        {
            if (_queue.Count == 0)
            {
                return null;
            }
            Request req = this._queue.Dequeue();
            this._cache.Remove(req.uniqueId);
            return req;
        }

        internal bool Empty()
        {
            return _queue.Count == 0;
        }

        public override string ToString()
        {
            return $"waiting [{_queue.Count}]";
        }
        internal bool TryGet(Request req, out Request rhs)
        {
            return this._cache.TryGetValue(req.uniqueId, out rhs);
        }
    }
}
