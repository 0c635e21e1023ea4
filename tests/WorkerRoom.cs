using System;
using System.Runtime.CompilerServices;
using System.Threading;
using global::pure.utils.task;
using UnityEngine;

namespace tests
{
	// As in the player, the main-thread context is current when the game first runs. ThreadSystem
	// caps the process's thread pool at 2 threads (workers), and the test runner blocks pool threads:
	// HTTP clients, servers and the game's workers need some more while a test runs.
	public class WorkerRoom : IDisposable
	{
		readonly int _workers, _io;

		public WorkerRoom()
		{
			PlayerLoopStandIn.Reset();
			RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
			ThreadPool.GetMaxThreads(out _workers, out _io);
			ThreadPool.SetMaxThreads(16, 16);
		}

		public virtual void Dispose() => ThreadPool.SetMaxThreads(_workers, _io);
	}
}
