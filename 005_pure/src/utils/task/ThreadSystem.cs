/*
 * Central entry point for running delegates off the main thread. The static constructor records
 * the main thread and its SynchronizationContext, limits the .NET thread pool, and in play mode
 * adds a MonoThreadTaskArray component to a long-lived object and starts its workers. Each Run
 * overload wraps the delegate and its arguments in a Runner, and add_task passes it to that
 * component, or to the .NET thread pool when there is no component. A shared counter goes up when
 * a task is queued and down when its Call finishes. A task given a Unity host object is skipped if
 * the host has been destroyed by the time it runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

using pure.utils.debug;
using pure.utils.memory;

using Action = System.Action;

namespace pure.utils.task {
	public static class ThreadSystem {
		public static ThreadPoolType poolType = ThreadPoolType.Queue;

		public const string MAIN_THREAD = "main";

		private const int MIN_THREADS = 1;
		private const int MAX_THREADS = 2;
		/// <summary>
		/// THREAD_COUNT is the number of workers passed to s_pool.Work.
		/// </summary>
		internal const int THREAD_COUNT = 7;

		private static Thread main_thread;
		/// <summary>
		/// This is correct only if the static constructor first ran on the main thread, because
		/// that is when main_thread was captured.
		/// </summary>
		public static bool isMainThread { get { return Thread.CurrentThread == main_thread; } }

		public static SynchronizationContext MainThreadContext;
		public static SynchronizationContext Background;

		public static bool isRunning { get; internal set; }

		internal static MonoThreadPool s_pool;

		/// <summary>
		/// The static constructor runs on the first use of ThreadSystem, and it takes main_thread
		/// and MainThreadContext from whichever thread that is.
		/// </summary>
		static ThreadSystem() {
			Background = new SynchronizationContext();
			main_thread = Thread.CurrentThread;
			MainThreadContext = SynchronizationContext.Current;
			if (main_thread.Name != MAIN_THREAD) {
				main_thread.Name = MAIN_THREAD;
			}
			// The minimum is lowered before the maximum is set, because the maximum cannot be set
			// below the minimum. The return values of both calls are ignored.
			ThreadPool.SetMinThreads(MIN_THREADS, MIN_THREADS);
			ThreadPool.SetMaxThreads(MAX_THREADS, MAX_THREADS);
			// Outside play mode no component is created. add_task then falls back to
			// ThreadPool.QueueUserWorkItem, and isRunning stays false.
			if (Application.isPlaying) {
				s_pool = GameObjectUtils.longLiveObject.AddComponent<MonoThreadTaskArray>();
				s_pool.Work(THREAD_COUNT);
				isRunning = true;
			}
		}

		public static void Run(Action action) {
			add_task(Runner.Get(action));
		}

		/// <summary>
		/// RunClean builds a new Runner whose release does nothing, so that instance is never
		/// returned to the pool or reused.
		/// </summary>
		public static void RunClean(Action action) {
			add_task(Runner.NewInstance(action));
		}

		/// <summary>
		/// Overloads that take a host object skip the action if the host has been destroyed before
		/// the task runs.
		/// </summary>
		public static void Run(UnityEngine.Object obj, Action action) {
			add_task(Runner.Get(action, obj));
		}

		public static void Run<T>(Action<T> action, T arg) {
			add_task(Runner<T>.Get(action, arg));
		}

		public static void Run<T>(UnityEngine.Object h, Action<T> action, T arg) {
			add_task(Runner<T>.Get(action, arg, h));
		}

		/// <summary>
		/// The returned task returns to its pool once it has run, so the reference should not be
		/// used after that point.
		/// </summary>
		public static IThreadTask Run<T0, T1>(Action<T0, T1> action, T0 arg0, T1 arg1) {
			return add_task(Runner<T0, T1>.Get(action, arg0, arg1));
		}

		public static void Run<T0, T1>(UnityEngine.Object h, Action<T0, T1> action, T0 arg0, T1 arg1) {
			add_task(Runner<T0, T1>.Get(action, arg0, arg1, h));
		}

		public static void Run<T0, T1, T2>(Action<T0, T1, T2> action, T0 arg0, T1 arg1, T2 arg2) {
			add_task(Runner<T0, T1, T2>.Get(action, arg0, arg1, arg2));
		}

		public static IThreadTask Run<T0, T1, T2>(UnityEngine.Object h, Action<T0, T1, T2> action, T0 arg0, T1 arg1, T2 arg2) {
			return add_task(Runner<T0, T1, T2>.Get(action, arg0, arg1, arg2, h));
		}

		public static IThreadTask Run<T0, T1, T2, T3>(Action<T0, T1, T2, T3> action, T0 arg0, T1 arg1, T2 arg2, T3 arg3) {
			return add_task(Runner<T0, T1, T2, T3>.Get(action, arg0, arg1, arg2, arg3));
		}

		public static IThreadTask Run<T0, T1, T2, T3>(UnityEngine.Object h, Action<T0, T1, T2, T3> action, T0 arg0, T1 arg1, T2 arg2, T3 arg3) {
			return add_task(Runner<T0, T1, T2, T3>.Get(action, arg0, arg1, arg2, arg3, h));
		}

		/// <summary>
		/// The counter is raised before the task is queued, so countTask already includes it.
		/// Runner.Call lowers it in its finally block.
		/// </summary>
		static IThreadTask add_task(IThreadTask task) {
			Interlocked.Increment(ref thread_idx);
			// The component is tested with Unity's bool conversion, so if it has been destroyed,
			// tasks go to the .NET thread pool instead.
			if (s_pool) {
				s_pool.AddTask(task);
			} else {
				ThreadPool.QueueUserWorkItem(run_action, task);
			}
			return task;
		}

		public static string GetRunningStatus() {
			if (!s_pool) return "null pool";
			return s_pool.GetStatus();
		}

		/// <summary>
		/// Despite its name, this counts tasks that are queued but not yet finished. countTask
		/// reports it cast to int.
		/// </summary>
		private static long thread_idx;

		public static int countTask {
			get { return (int)thread_idx;}
		}

		/// <summary>
		/// This is the WaitCallback for the .NET pool. Runners catch their own errors, so this
		/// catch only handles exceptions thrown outside the action.
		/// </summary>
		static void run_action(object action) {
			var task = (IThreadTask)action;
			try {
				task.Call();
			} catch (Exception e) {
				GlobalLogger.Error(e);
			}
		}

		/// <summary>
		/// Wrapper for a parameterless action. _from_pool separates instances from Get, which go
		/// back to the pool, from NewInstance ones, which are simply dropped.
		/// </summary>
		class Runner : IThreadTask {
			static ObjectPool<Runner> pool = new ObjectPool<Runner>();
			System.Action _action;
			private bool _require_host;
			UnityEngine.Object _host;
			private bool _from_pool;

			/// <summary>
			/// A host is required only when obj is non-null by Unity's rules, so a null host means
			/// the action always runs.
			/// </summary>
			internal static Runner Get(Action action, UnityEngine.Object obj = null) {
				var run = pool.Get();
				run._from_pool = true;
				run._action = action;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			internal static Runner NewInstance(Action action, UnityEngine.Object obj = null) {
				var run = new Runner();
				run._from_pool = false;
				run._action = action;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			/// <summary>
			/// Only pooled instances are cleared and released. The delegate and host references are
			/// cleared so a runner sitting in the pool does not keep them alive.
			/// </summary>
			void release() {
				if (!_from_pool) return;
				_action = null;
				_host = null;
				pool.Release(this);
			}

			/// <summary>
			/// A skipped action, one that runs, and one that throws all reach finally, so the
			/// counter is always lowered and the runner released. A thrown exception is logged with
			/// the worker thread's name.
			/// </summary>
			void IThreadTask.Call() {
				try {
					if (!_require_host ||  _host) {
						_action();
					}
				} catch (Exception e) {
					Thread th = Thread.CurrentThread;
					GlobalLogger.Error(string.Format("thread:{0} error\r\n{1}", th.Name, e));
				} finally {
					Interlocked.Decrement(ref thread_idx);
					release();
				}
			}

			public override string ToString() {
				return string.Format("{0}()", _action);
			}
		}

		/// <summary>
		/// Same pattern as Runner with one argument, but these runners always come from the pool.
		/// release resets the argument to default so the pool does not hold on to it.
		/// </summary>
		class Runner<T> : IThreadTask {
			static ObjectPool<Runner<T>> pool = new ObjectPool<Runner<T>>();
			System.Action<T> _action;
			private bool _require_host;
			UnityEngine.Object _host;
			T _arg;

			internal static Runner<T> Get(Action<T> action, T arg0, UnityEngine.Object obj = null) {
				var run = pool.Get();
				run._action = action;
				run._arg = arg0;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			void release() {
				_arg = default(T);
				_action = null;
				_host = null;
				pool.Release(this);
			}

			void IThreadTask.Call() {
				try {
					if (!_require_host || _host) {
						_action(_arg);
					}
				} catch (Exception e) {
					Thread th = Thread.CurrentThread;
					GlobalLogger.Error(string.Format("thread:{0} error\r\n{1}", th.Name, e));
				} finally {
					Interlocked.Decrement(ref thread_idx);
					release();
				}
			}

			public override string ToString() {
				return string.Format("{0}({1})", _action, _arg);
			}
		}
		/// <summary>
		/// Two-argument form of the same runner: taken from its pool, skipped if the host is
		/// destroyed, then counted down and released in finally.
		/// </summary>
		class Runner<T0, T1> : IThreadTask {
			static ObjectPool<Runner<T0, T1>> pool = new ObjectPool<Runner<T0, T1>>();
			System.Action<T0, T1> _action;
			private bool _require_host;
			UnityEngine.Object _host;
			T0 _arg0;
			T1 _arg1;

			internal static Runner<T0, T1> Get(Action<T0, T1> action, T0 arg0, T1 arg1, UnityEngine.Object obj = null) {
				var run = pool.Get();
				run._action = action;
				run._arg0 = arg0;
				run._arg1 = arg1;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			void release() {
				_arg0 = default(T0);
				_arg1 = default(T1);
				_action = null;
				_host = null;
				pool.Release(this);
			}

			void IThreadTask.Call() {
				try {
					if (!_require_host || _host) {
						_action(_arg0, _arg1);
					}
				} catch (Exception e) {
					Thread th = Thread.CurrentThread;
					GlobalLogger.Error(string.Format("thread:{0} error\r\n{1}", th.Name, e));
				} finally {
					Interlocked.Decrement(ref thread_idx);
					release();
				}
			}

			public override string ToString() {
				return string.Format("{0}({1}, {2})", _action, _arg0, _arg1);
			}
		}

		/// <summary>
		/// Three-argument form, following the same pooling, host check and release order as the
		/// other runners.
		/// </summary>
		class Runner<T0, T1, T2> : IThreadTask {
			static ObjectPool<Runner<T0, T1, T2>> pool = new ObjectPool<Runner<T0, T1, T2>>();
			System.Action<T0, T1, T2> _action;
			private bool _require_host;
			UnityEngine.Object _host;
			T0 _arg0;
			T1 _arg1;
			T2 _arg2;


			
			internal static Runner<T0, T1, T2> Get(Action<T0, T1, T2> action, T0 arg0, T1 arg1, T2 arg2, UnityEngine.Object obj = null) {
				var run = pool.Get();
				run._action = action;
				run._arg0 = arg0;
				run._arg1 = arg1;
				run._arg2 = arg2;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			void release() {
				_arg0 = default(T0);
				_arg1 = default(T1);
				_arg2 = default(T2);
				_action = null;
				_host = null;
				pool.Release(this);
			}

			void IThreadTask.Call() {
				try {
					if (!_require_host || _host) {
						_action(_arg0, _arg1, _arg2);
					}
				} catch (Exception e) {
					Thread th = Thread.CurrentThread;
					GlobalLogger.Error(string.Format("thread:{0} error\r\n{1}", th.Name, e));
				} finally {
					Interlocked.Decrement(ref thread_idx);
					release();
				}
			}

			public override string ToString() {
				return string.Format("{0}({1}, {2}, {3})", _action, _arg0, _arg1, _arg2);
			}
		}

		/// <summary>
		/// Four-argument form. Its release clears all four arguments before the runner goes back to
		/// the pool.
		/// </summary>
		class Runner<T0, T1, T2, T3> : IThreadTask {
			static ObjectPool<Runner<T0, T1, T2, T3>> pool = new ObjectPool<Runner<T0, T1, T2, T3>>();
			System.Action<T0, T1, T2, T3> _action;
			private bool _require_host;
			UnityEngine.Object _host;
			T0 _arg0;
			T1 _arg1;
			T2 _arg2;
			T3 _arg3;


			
			internal static Runner<T0, T1, T2, T3> Get(Action<T0, T1, T2, T3> action, T0 arg0, T1 arg1, T2 arg2, T3 arg3, UnityEngine.Object obj = null) {
				var run = pool.Get();
				run._action = action;
				run._arg0 = arg0;
				run._arg1 = arg1;
				run._arg2 = arg2;
				run._arg3 = arg3;
				run._host = obj;
				run._require_host = !!obj;
				return run;
			}

			void release() {
				_arg0 = default(T0);
				_arg1 = default(T1);
				_arg2 = default(T2);
				_arg3 = default(T3);
				_action = null;
				_host = null;
				pool.Release(this);
			}

			void IThreadTask.Call() {
				try {
					if (!_require_host || _host) {
						_action(_arg0, _arg1, _arg2, _arg3);
					}
				} catch (Exception e) {
					Thread th = Thread.CurrentThread;
					GlobalLogger.Error(string.Format("thread:{0} error\r\n{1}", th.Name, e));
				} finally {
					Interlocked.Decrement(ref thread_idx);
					release();
				}
			}

			public override string ToString() {
				return string.Format("{0}({1}, {2}, {3}, {4})", _action, _arg0, _arg1, _arg2, _arg3);
			}
		}
	}
}
