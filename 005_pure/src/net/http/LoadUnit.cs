/*
 * Runs one Request as a coroutine. Each attempt creates the request's ILoadRunner, steps its
 * enumerator once per frame while forwarding byte counts to OnProgress, and disposes it. Success
 * or the final failure invokes onDone, which LoadQueue uses to recycle the unit. Failures retry up
 * to 3 times with a one-second wait.
 */
using System;
using System.Collections;
using pure.utils.debug;
using pure.utils.task;
using UnityEngine;

namespace pure.net.http
{
    internal sealed class LoadUnit
    {
        internal Action<LoadUnit> onDone;
        internal Request          request;

        private CoroutineTask _coroutine;

        internal void Start()
        {
            var bar = this.request.progressBar;
            if (bar != null)
            {
                bar.Add(request);
            }

            // Cancels any coroutine left from a previous request before starting a new one.
            this.stop_coroutine();
            this._coroutine = CoroutineTask.StartCoroutine(this.load_process());
        }

        private IEnumerator load_process()
        {
            const int max_retry = 3;
            for (int i = 0; i < max_retry; ++i)
            {
                Request rq = this.request;
                using (ILoadRunner runner = rq.CreateRunner())
                {
                    var it = runner.Start();
                    while (it.MoveNext())
                    {
                        rq.OnProgress(runner.byteLoaded, runner.byteTotal);
                        yield return null;
                    }
                    rq.OnProgress(runner.byteLoaded, runner.byteTotal);
                    // Cleared before onDone so that Clear, which LoadQueue calls from that
                    // handler, finds no coroutine to cancel.
                    this._coroutine = null;
                    if (!runner.error)
                    {
                        this.onDone?.Invoke(this);
                        break;
                    }

                    // A fatal runner skips the remaining retries; HandleError runs first, and
                    // onDone fires even if it throws.
                    if (i == max_retry - 1 || runner.fatal)
                    {
                        GlobalLogger.Error($"Loading error: url = {rq.url}, all retry complete");
                        try
                        {
                            this.request.HandleError();
                            break;
                        }
                        finally
                        {
                            this.onDone?.Invoke(this);
                        }
                    }

                    GlobalLogger.Warn($"Loading warn: retry={i + 1}\r\nurl={rq.url}");
                    float tm = Time.unscaledTime;
                    // Waits one second of unscaled time between attempts.
                    while (Time.unscaledTime - tm < 1f)
                    {
                        yield return null;
                    }
                }
            }
        }

        private void stop_coroutine()
        {
            if (_coroutine != null)
            {
                _coroutine.Cancel();
                _coroutine = null;
            }
        }

        internal void Clear()
        {
            this.request = null;
            this.onDone = null;
            this.stop_coroutine();
        }
    }
}
