/*
 * Runs registered one-shot actions filtered by a bit mask of bind methods. It can run them inline
 * or through ThreadSystem while a coroutine polls for completion. All runners share one static
 * binder list. After each pass the finished binders are purged, and once the list is empty it is
 * dropped, so every later run completes at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pure.utils.task;

namespace pure.assetdb
{
    public class BindRunner
    {
        public static Action machineBind;
        public static Action treeBind;
        public static Action propertyBind;
        public static Action luaBind;

        public static void Add(BindMethod method,Action act)
        {
            bindes.Add(new Binder(method, act));
        }
	    public bool isDone { get; private set; }
        public BindMethod   method;


        public BindRunner(BindMethod m)
        {
            method = m;
        }

        static List<Binder> bindes = new List<Binder>();

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift indexes still to be visited.
        /// </summary>
        private static void purge()
        {
            int i = bindes.Count;
            while (--i >= 0)
            {
                if (bindes[i].isDone)
                    bindes.RemoveAt(i);
            }
            if (bindes.Count == 0)
                bindes = null;
        }

        public void Bind()
        {
            if (bindes == null)
            {
                isDone = true; 
                return;
                
            }
            for (int i = 0; i < bindes.Count; i++)
            {
                var b = bindes[i];
                // A binder runs when its flags share at least one bit with the runner's; for
                // example 0b011 against 0b010 runs, against 0b100 it does not.
                if ((b.method & method) != 0)
                    b.Run();
            }
            purge();
            isDone = true;
        }

        /// <summary>
        /// Starts every matching binder through ThreadSystem.Run, then yields each step until all
        /// of them report done, and only then purges; it must be driven as a coroutine.
        /// </summary>
        public IEnumerator  BindAsync()
        {
            if (bindes == null)
            {
                isDone = true;
                yield break;
            }
            List<Binder>  tasks = new List<Binder>();

            for (int i = 0; i < bindes.Count; i++)
            {
                var b = bindes[i];
                if ((b.method & method) != 0)
                    tasks.Add(b);
            }

            for (int i = 0; i < tasks.Count; i++)
            {
                ThreadSystem.Run(tasks[i].Run);
            }

            while (true)
            {
                bool allDone = true;
                for (int i = 0, n = tasks.Count; i < n; i++)
                {
                    if (!tasks[i].isDone)
                        allDone = false;
                }
                if (allDone)
                    break;
                yield return null;
            }
            purge();
	        isDone = true;
        }


        class Binder
        {
            internal BindMethod method { get; private set; }

            private Action      _action;
            internal bool isDone { get; private set; }

            internal Binder(BindMethod m, Action a)
            {
                method = m;
                _action = a;
            }

            /// <summary>
            /// The action is dropped after running, so a binder fires at most once; isDone is set
            /// only after the action returns, so an exception leaves the binder undone.
            /// </summary>
            internal void Run()
            {
                if (_action != null)
                {
                    _action();
                    _action = null;
                }
                isDone = true;
            }

        }
    }
}
