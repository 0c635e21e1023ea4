/*
 * Runs IEnumerator coroutines without a MonoBehaviour. Each started coroutine goes into one shared
 * static list and advances one step each time the static Update is called, which something outside
 * this class must do every frame. A coroutine ends when its enumerator runs out, when it throws,
 * when it is cancelled or stopped by life mode, or when its owner object has been destroyed, and
 * finished entries are removed from the list. After the coroutines step, Update also runs
 * callbacks that other threads queued through BackMainThread, on the thread that called Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using pure.utils.memory;

namespace pure.utils.task {
	public class CoroutineTask {
		private static List<CoroutineTask> s_tasks = new List<CoroutineTask>();
		private UnityEngine.Object _owner;
		private bool _requireOwner;
		IEnumerator _process;
		private LifeMode _life;
		private bool _done;

		/// <summary>
		/// Unity's bool conversion treats a destroyed object as false, so an owned coroutine
		/// becomes invalid as soon as its owner is destroyed.
		/// </summary>
		private bool isInvalid() {
			return _requireOwner && !_owner;
		}

		private void update() {
			if (_done) return;
			if (isInvalid()) {
				_done = true;
				return;
			}
			try {
				if (_process != null) {
					if (!_process.MoveNext()) {
						_process = null;
						_done = true;
					}
				}
			} catch {
				// The task is marked done before the rethrow so it is removed rather than throwing
				// again on every frame; the exception reaches whoever called Update or
				// StartCoroutine.
				_done = true;
				throw;
			}
		}

		public void Cancel() {
			_done = true;
		}

		private static bool updating;

		static bool delete_predict(CoroutineTask t) {
			return t._done;
		}

		public static void Update() {
			update_task();
			call_back_main();
		}

		private static void update_task() {
			updating = true;
			// Removing before the loop drops tasks cancelled since the last frame, and removing
			// after it drops tasks that finished this frame. The updating flag stops StopCoroutine
			// from changing the list while this loop walks it by index.
			s_tasks.RemoveAll(delete_predict);
			for (int i = 0; i < s_tasks.Count; i++) {
				s_tasks[i].update();
			}
			s_tasks.RemoveAll(delete_predict);
			updating = false;
		}

		public static void StopCoroutine(LifeMode life) {
			for(int i=0; i<s_tasks.Count; i++) {
				if (s_tasks[i]._life == life) {
					s_tasks[i]._done = true;
				}
			}
			// During update_task the flagged tasks are only marked, and the second RemoveAll in
			// update_task removes them.
			if (!updating) s_tasks.RemoveAll(delete_predict);
		}

		public static CoroutineTask StartCoroutine(IEnumerator run) {
			return StartCoroutine(null, run, LifeMode.LongLife);
		}

		public static CoroutineTask StartCoroutine(UnityEngine.Object owner, IEnumerator run) {
			return StartCoroutine(owner, run, LifeMode.LongLife);
		}

		public static CoroutineTask StartCoroutine(IEnumerator run, LifeMode mode) {
			return StartCoroutine(null, run, mode);
		}

		public static CoroutineTask StartCoroutine(UnityEngine.Object owner, IEnumerator run, LifeMode mode) {
			// !!owner uses Unity's bool conversion, so with a null owner the coroutine never
			// expires because of its owner.
			var helper = new CoroutineTask() { _process = run, _owner = owner, _requireOwner = !!owner, _life = mode, };
			// The first step runs at once, so code before the first yield executes inside
			// StartCoroutine. A coroutine that finishes in that step is never added to the list,
			// and the caller gets null.
			helper.update();
			if (helper._done) return null;
			s_tasks.Add(helper);
			return helper;
		}

		public static IEnumerator Delay(float duration) {
			// Unscaled time makes the wait ignore Time.timeScale, so it still ends while the game
			// is paused.
			var t = Time.unscaledTime;
			while (Time.unscaledTime - t < duration)  yield return null;
		}

		static readonly object main_thread_lock = new object();
		static Action s_main_cb;

		public static void BackMainThread(Action a) {
			lock (main_thread_lock) {
				s_main_cb += a;
			}
		}

		static void call_back_main() {
			Action a;
			lock (main_thread_lock) {
				// The delegate is taken and cleared under the lock and then invoked outside it, so
				// a callback can queue further callbacks without deadlock; those run on the next
				// Update.
				a = s_main_cb;
				s_main_cb = null;
			}
			if (a != null) {
				a();
			}
		}
	}
}
