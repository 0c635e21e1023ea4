/*
 * Makes a SynchronizationContext awaitable. If code is already on that context, the await
 * continues at once. Otherwise the continuation is posted to the context, so awaiting
 * ThreadSystem.MainThreadContext moves the code onto the main thread. GetResult is empty because
 * the await only switches threads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace pure.utils.task {
	public struct SynchronizationContextAwaiter : INotifyCompletion {
		private static readonly SendOrPostCallback post_callback = state => {
			// Each posted continuation logs the managed id of the thread it runs on before it is
			// invoked.
			Debug.Log("post callback: " + Thread.CurrentThread.ManagedThreadId);
			((Action)state)();
		};
		private SynchronizationContext _ctx;

		public SynchronizationContextAwaiter(SynchronizationContext ctx) {
			this._ctx = ctx;
		}


		public bool IsCompleted => _ctx == SynchronizationContext.Current;

		public void OnCompleted(Action continuation) {
			_ctx.Post(post_callback, continuation);
		}

		public void GetResult() {
		}
	}

	public static class ThreadExtensions {
		public static SynchronizationContextAwaiter GetAwaiter(this SynchronizationContext scontext) {
			return new SynchronizationContextAwaiter(scontext);
		}
	}

}
