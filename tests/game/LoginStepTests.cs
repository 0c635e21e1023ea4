using System.Diagnostics;
using System.Threading;
using global::game.entry;
using global::pure.assetdb;
using global::pure.behavior;
using global::pure.stateMachine.machine;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// Steps of a login machine (LoginAct_*), updated once a frame by the machine as the game does.
	[Collection("UnityPlayerLoop")]
	public class LoginStepTests : WorkerRoom
	{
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
