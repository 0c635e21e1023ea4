/*
 * Abstract base for a worker pool hosted on a MonoBehaviour. Destroying the component clears
 * ThreadSystem.isRunning and then calls Stop. Subclasses supply task queuing, the task count,
 * status text and the starting of a given number of workers.
 */
using UnityEngine;

using pure.utils.debug;

#pragma warning disable 1591
namespace pure.utils.task {
    /// <summary>
    /// 线程池脚本
    /// 不允许反复创建，否则线程消耗会极大
    /// </summary>
    internal abstract class MonoThreadPool : MonoBehaviour {
        protected void OnDestroy() {
            ThreadSystem.isRunning = false;
            Stop();
        }

        protected abstract void Stop();

        internal abstract void AddTask(IThreadTask t);
        internal abstract int countTasks { get; }

        internal abstract string GetStatus();

        internal abstract void Work(int cnt);
    }
}
