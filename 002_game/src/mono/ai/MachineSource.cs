/*
 * Base for state-machine sources; at scene start it calls GetControl once, so the controller is
 * loaded before it is used.
 */
using pure.stateMachine.machine;
using UnityEngine;

namespace game.mono.ai
{
	public abstract class MachineSource : game.mono.mono.AwakableMono
	{
		public abstract CpxController GetControl();

		public override void OnSceneStart()
		{
			GetControl();
		}
	}
}
