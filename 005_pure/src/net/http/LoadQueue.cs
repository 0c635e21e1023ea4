/*
 * Schedules Request downloads over a fixed number of LoadUnit workers. add_request drops a request
 * whose uniqueId is already running or waiting: it disposes the new one, hands back the existing
 * one, and otherwise queues it in RequestPool. Start pulls waiting requests onto idle units until
 * the waiting, idle or running pool blocks it. Each finished unit disposes its request, returns to
 * the idle pool and starts at most one more. Only the Load overloads with startImmediatorly true
 * call Start; LoadFile and LoadAsset just queue.
 */
using System;
using System.Net;
using pure.utils;

namespace pure.net.http
{
    /// <summary>
    /// 加载队列
    /// </summary>
    public sealed class LoadQueue
    {
        private readonly RequestPool _requestPool;
        private readonly IdlePool _idlePool;
        private readonly RunningPool _runningPool;

        public LoadQueue()
            : this(5)
        {
        }

        public LoadQueue(int maxConnect)
        {
            this._idlePool = new IdlePool(maxConnect);
            this._runningPool = new RunningPool(maxConnect);
            this._requestPool = new RequestPool();

            // Sets the process-wide HttpWebRequest connection limit on every construction,
            // independent of maxConnect.
            ServicePointManager.DefaultConnectionLimit = 20;
            
        }

        public T Load<T>(T req)
        where T : Request
        {
            return this.Load(req, startImmediatorly: false);
        }

        public T Load<T>(T req, bool startImmediatorly)
        where T : Request
        {
            // The result may be an existing request; the cast gives null if that one is not a T.
            req = add_request(req) as T;
            if (startImmediatorly)
            {
                this.Start();   
            }

            return req;
        }
        
        public void Load<T>(Request req, Action<LoadStatus, T> completeHandler, bool startImmediatorly)
                where T : class
        {
            req = add_request(req);
            if (completeHandler != null)
            {
                // The handler goes on whichever request add_request returned, so a duplicate's
                // listener lands on the request already queued or running; it is skipped if that
                // request is not a Request<T>.
                var complete = req as Request<T>;
                complete?.AddListener(completeHandler);
            }

            if (startImmediatorly)
            {
                this.Start();   
            }
        }

        public void LoadFile(Req_File req, Action<LoadStatus> completeHandler)
        {
            req = add_request(req) as Req_File;
            req?.AddListener(completeHandler);
        }

        public void LoadAsset(Req_AssetFile req, System.Action<LoadStatus> complete = null)
        {
            req = add_request(req) as Req_AssetFile;
            if (req != null && complete != null)
            {
                req.AddListener(complete);
            }
        }

        private Request add_request(Request req)
        {
            Request existing;
            if (_runningPool.TryGet(req, out existing) || 
                _requestPool.TryGet(req, out existing))
            {
                // The caller's object is disposed here, so callers must use the returned request.
                req.Dispose();
                return existing;
            }

            var bar = req.progressBar;
            if (bar != null)
            {
                bar.Add(req);
            }

            _requestPool.Add(req);

            return req;
        }

        public void Start()
        {
            while (move_next())
            {
                
            }
        }

        private bool move_next()
        {            
            if (_requestPool.Empty() || _idlePool.Empty() || _runningPool.Full())
            {
                return false;
            }

            var req = _requestPool.Pop();
            var ldr = _idlePool.Pop();
            ldr.request = req;
            // Removing first keeps the handler from being attached twice when a unit is reused.
            ldr.onDone -= this.on_unit_done;
            ldr.onDone += this.on_unit_done;
            this._runningPool.Add(ldr);
            ldr.Start();

            return true;
        }

        private void on_unit_done(LoadUnit unit)
        {
            unit.onDone -= this.on_unit_done;
            release_and_trynext(unit);
        }

        private void release_and_trynext(LoadUnit unit)
        {
            unit.request.Dispose();
            unit.Clear();
            _runningPool.Remove(unit);
            _idlePool.Release(unit);
            // One move_next per finished unit refills the freed slot, if work is waiting.
            move_next();
        }
    }
}
