/*
 * Runs IThreadTask work on background threads with two pool strategies, and adds a scoped timer.
 * MonoThreadTaskArray gives each worker thread its own pending list and spreads tasks across them
 * in turn. Each of its workers wakes every few milliseconds, moves its pending tasks to a private
 * list under a lock, and runs them outside the lock. MonoThreadTaskQueue keeps one shared queue
 * that every worker pulls from, blocking on an AutoResetEvent while the queue is empty. Work
 * creates the threads: the array pool drops tasks added before Work, while the queue pool holds
 * them until workers exist.
 */
using System;
using System.Collections;
using UnityEngine;

namespace pure.utils.task
{
    internal class MonoThreadTaskArray : MonoThreadPool
    {
        private task_worker[] _workers;
        private readonly System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        /// <summary>
        /// Static, so the rotation counter is shared by every MonoThreadTaskArray instance rather
        /// than kept per pool.
        /// </summary>
        private static int task_idx;
        private int _cnt_threads;
        private bool _stoped;

        internal override void AddTask(IThreadTask t)
        {
            // Before Work has created the workers, the task is discarded, not queued.
            if (_workers == null)
            {
                return;
            }

            // Interlocked.Increment gives concurrent callers distinct counter values, and the
            // modulo turns them into a rotating worker index; with 3 threads, counter values 1, 2,
            // 3, 4 pick workers 1, 2, 0, 1.
            int i = System.Threading.Interlocked.Increment(ref task_idx) % _cnt_threads;
            _workers[i].Add(t);
        }

        internal override int countTasks
        {
            get
            {
                if (_workers == null)
                {
                    return 0;
                }

                int i = 0;
                foreach (task_worker item in _workers)
                {
                    // Size counts a worker's pending list and its current batch, including tasks
                    // already called in that batch, until the batch is cleared.
                    i += item.Size();
                }

                return i;
            }
        }

        internal override string GetStatus()
        {
            _sb.Clear();
            _sb.AppendFormat("total : {0} \r\n", countTasks.ToString());
            foreach (task_worker item in _workers)
            {
                _sb.AppendFormat("thread [{0}], {1} \r\n", item.id, item.Size());
            }

            return _sb.ToString();
        }

        internal override void Work(int cnt)
        {
            // AddTask divides by _cnt_threads, so it must equal the array length.
            _cnt_threads = cnt;
            _workers = new task_worker[cnt];
            for (int i = 0; i < cnt; i++)
            {
                // Every worker gets a 5 ms interval between batches.
                task_worker w = new task_worker(i, 5, this);
                _workers[i] = w;
                w.Start();
            }
        }

        protected override void Stop()
        {
            // Only sets the flag; workers see it at the top of their loop or between tasks, and
            // their threads end on their own.
            _stoped = true;
        }

        private class task_worker
        {
            private System.Threading.Thread _thread;

            private MonoThreadTaskArray _me;
            internal readonly int id;
            private readonly int _sleep;
            /// <summary>
            /// Producer side: Add appends here under _root from any thread.
            /// </summary>
            private database.structure.SimpleList<IThreadTask> _sharedList = new database.structure.SimpleList<IThreadTask>();

            /// <summary>
            /// Consumer side: only the worker thread runs tasks from this list, so Call runs
            /// without holding the lock and Add is never blocked by a long task.
            /// </summary>
            private database.structure.SimpleList<IThreadTask> _safeList = new database.structure.SimpleList<IThreadTask>();
            private readonly object _root = new object();

            internal task_worker(int idx, int sleep, MonoThreadTaskArray m)
            {
                id = idx;
                _sleep = sleep;
                _me = m;
            }

            internal void Start()
            {
                // Calling Start while the thread is alive does nothing, so a worker never gets two
                // threads.
                if (_thread != null && _thread.IsAlive)
                {
                    return;
                }

                _thread = new System.Threading.Thread(update)
                {
                    Name = string.Format("_background_thread_{0}__", id),
                    IsBackground = true,
                };

                _thread.Start();
            }

            internal int Size()
            {
                lock (_root)
                {
                    return _safeList.Count + _sharedList.Count;
                }
            }

            private void update()
            {
                System.Diagnostics.Stopwatch w = new System.Diagnostics.Stopwatch();
                w.Start();
                long dt = 0;
                while (true)
                {
                    // Leaves the loop once the owning pool converts to false or Stop has set its
                    // flag.
                    if (!_me || _me._stoped)
                    {
                        break;
                    }

                    if (_sleep > 0)
                    {
                        long ms = w.ElapsedMilliseconds;
                        // Runs a batch at most once per _sleep ms and polls every 1 ms in between;
                        // with _sleep 5 and the last batch at 10 ms, the checks at 11 to 14 ms
                        // sleep, and the check at 15 ms runs a batch and sets dt to 15.
                        if (ms - dt < _sleep)
                        {
                            System.Threading.Thread.Sleep(1);
                            continue;
                        }

                        dt = ms;
                    }

                    lock (_root)
                    {
                        // The swap happens under the lock, so tasks added while this batch runs
                        // wait for the next pass.
                        _safeList.AddRange(_sharedList);
                        _sharedList.Clear();
                    }

                    for (int i = 0; i < _safeList.Count; i++)
                    {
                        // A stop in mid-batch skips the remaining tasks, and the Clear below then
                        // discards them.
                        if (!_me || _me._stoped)
                        {
                            break;
                        }

                        _safeList[i].Call();
                    }

                    _safeList.Clear();
                }

                // Clearing the reference lets a later Start create a fresh thread.
                _thread = null;
            }

            internal void Add(IThreadTask runner)
            {
                lock (_root)
                {
                    _sharedList.Add(runner);
                }
            }
        }
    }

    internal class MonoThreadTaskQueue : MonoThreadPool
    {
        private object _locker = new object();
        /// <summary>
        /// An AutoResetEvent releases one waiting worker per Set, so each AddTask wakes at most one
        /// idle thread.
        /// </summary>
        private readonly System.Threading.AutoResetEvent _condition = new System.Threading.AutoResetEvent(false);
        private readonly System.Collections.Generic.Queue<IThreadTask> _queue = new System.Collections.Generic.Queue<IThreadTask>();
        private bool _stoped;
        private System.Collections.Generic.List<task_worker> _workers = new System.Collections.Generic.List<task_worker>();
        private readonly System.Text.StringBuilder _sb = new System.Text.StringBuilder();

        protected override void Stop()
        {
            lock (_locker)
            {
                // The flag is set under the lock that workers dequeue with; the Set below then
                // wakes a waiting worker so it can see the flag.
                _stoped = true;
            }

            _condition.Set();
        }

        internal override void AddTask(IThreadTask t)
        {
            lock (_locker)
            {
                _queue.Enqueue(t);
            }

            _condition.Set();
        }

        internal override int countTasks
        {
            get
            {
                // Counts queued tasks plus one for each worker currently inside Call.
                int cnt = _queue.Count;
                foreach (task_worker item in _workers)
                {
                    if (item.running)
                    {
                        cnt += 1;
                    }
                }

                return cnt;
            }
        }

        internal override string GetStatus()
        {
            _sb.Clear();
            _sb.AppendFormat("total : {0} \r\n", countTasks.ToString());
            foreach (task_worker item in _workers)
            {
                // task is null while a worker waits, which prints as empty.
                _sb.AppendFormat("thread [{0}], {1} \r\n", item.id, item.task);
            }

            return _sb.ToString();
        }

        internal override void Work(int cnt)
        {
            for (int i = 0; i < cnt; i++)
            {
                // Each task_worker starts its thread in its constructor, and repeated Work calls
                // add more workers.
                _workers.Add(new task_worker(this, i));
            }
        }

        private class task_worker
        {
            private MonoThreadTaskQueue _queue;
            internal readonly int id;
            private System.Threading.Thread _thread;
            internal bool running;
            internal IThreadTask task;

            internal task_worker(MonoThreadTaskQueue b, int idx)
            {
                id = idx;
                _queue = b;

                _thread = new System.Threading.Thread(run)
                {
                    Name = string.Format("_background_thread_{0}__", id),
                    IsBackground = true,
                };
                _thread.Start();
            }

            private void run()
            {
                while (true)
                {
                    if (!_queue || _queue._stoped)
                    {
                        break;
                    }

                    // Cleared first, so a worker that finds the queue empty takes the wait branch
                    // and reports no task.
                    task = null;
                    lock (_queue._locker)
                    {
                        // Count is checked inside the lock, so two workers cannot both dequeue the
                        // last item.
                        if (_queue._queue.Count > 0)
                        {
                            task = _queue._queue.Dequeue();
                        }
                    }

                    if (task != null)
                    {
                        // running brackets Call, so countTasks sees the task as in progress.
                        running = true;
                        task.Call();
                        running = false;
                    }
                    else
                    {
                        // A Set made while no worker waits stays signalled, so the next WaitOne
                        // returns at once and the loop checks the queue again.
                        _queue._condition.WaitOne();
                    }
                }

                _thread = null;
            }
        }
    }


    /// <summary>
    /// Meant for a using block: construction logs the name and start time in UTC ticks, and Dispose
    /// logs the end ticks and elapsed milliseconds.
    /// </summary>
    public class TimeWatcher : IDisposable
    {
        private System.Diagnostics.Stopwatch _watcher;
        private readonly string _name;

        public TimeWatcher(string name)
        {
            Debug.LogError(string.Format("{0} start:{1}", name, DateTime.UtcNow.Ticks));
            _name = name;
            _watcher = new System.Diagnostics.Stopwatch();
            _watcher.Start();
        }

        public void Dispose()
        {
            _watcher.Stop();
            Debug.LogError(string.Format("{0} end : {1} ,cost:{2}", _name, DateTime.UtcNow.Ticks, _watcher.ElapsedMilliseconds));
        }
    }
}
