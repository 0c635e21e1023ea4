using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using global::game.entry;
using global::pure.assetdb;
using global::pure.behavior;
using global::pure.stateMachine.machine;
using global::pure.utils.task;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// Steps of a login machine (LoginAct_*), updated once a frame by the machine as the game does.
	[Collection("UnityPlayerLoop")]
	public class LoginStepTests : IDisposable
	{
		// ThreadSystem caps the process's thread pool at 2 threads, and the test runner blocks pool
		// threads: the steps' workers need some more.
		readonly int _workers, _io;

		public LoginStepTests()
		{
			PlayerLoopStandIn.Reset();
			RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
			ThreadPool.GetMaxThreads(out _workers, out _io);
			ThreadPool.SetMaxThreads(16, 16);
		}

		public void Dispose() => ThreadPool.SetMaxThreads(_workers, _io);

		[Fact]
		public void Init_mediator_with_a_panel_tree_the_catalogue_lacks_ends_the_step()
		{
			new AssetDB().MakeCurrent();
			var step = new LoginAct_InitMediator { file = "Assets/Res/Data/Output/Tree/Login.bytes" };
			var input = new CpxInput { workData = new BtWorkData(1) };
			var output = new CpxOutput();

			// the panel tree is looked up on a worker; the machine keeps updating the step meanwhile
			var status = step.Update(input, output);
			for (var clock = Stopwatch.StartNew(); status == BehaviorStatus.Running && clock.ElapsedMilliseconds < 5000;)
			{
				Thread.Sleep(10);
				PlayerLoopStandIn.Step();
				status = step.Update(input, output);
			}

			Assert.NotEqual(BehaviorStatus.Running, status);
		}
	}
}
