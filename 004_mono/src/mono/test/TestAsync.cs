/*
 * Debug button that shows async thread switching. A click calls call, which starts run without
 * awaiting it. run logs whether it is on the main thread, awaits ThreadSystem.Background and logs
 * again, then awaits ThreadSystem.MainThreadContext and logs a third time.
 */
using pure.utils.task;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace mono.test
{
    public class TestAsync:MonoBehaviour
    {
        protected void OnGUI()
        {
            if ( GUI.Button( new Rect(0,0,100,100),"Test"))
            {
                call();

                // This logs after run's first message, because call and run both execute
                // synchronously up to run's first suspending await.
                Debug.Log("after call");
            }
        }

        async void call()
        {
            run();
        }

        /// <summary>
        /// Sleeps for five seconds on the thread pool through Task.Run, writing thread ids into a
        /// shared builder. It then logs that builder and the returned string with the id of the
        /// resuming thread.
        /// </summary>
        async Task async_work()
        {
            StringBuilder sb = new StringBuilder();
            string result   = await Task.Run(() =>
            {
                sb.AppendFormat("Helo I am TimeConsumingMethod. My Thread ID is : {0}\r\n", Thread.CurrentThread.ManagedThreadId);
                Thread.Sleep(5000);
                sb.AppendFormat("Helo I am TimeConsumingMethod after Sleep(5000). My Thread ID is :{0}", Thread.CurrentThread.ManagedThreadId);
                return "Hello I am TimeConsumingMethod";
            });

            Debug.Log(sb);
            Debug.Log(string.Format("{0} thread is : {1}", result, Thread.CurrentThread.ManagedThreadId));
        }

        async void run()
        {
            string msg = "current is main = " + ThreadSystem.isMainThread;
            Debug.Log(msg);

            await ThreadSystem.Background;

            msg             = "current is main = " + ThreadSystem.isMainThread;
            Debug.Log(msg);

            await ThreadSystem.MainThreadContext;

            msg = "final current is main = " + ThreadSystem.isMainThread;
            Debug.Log(msg);
        }
    }
}
