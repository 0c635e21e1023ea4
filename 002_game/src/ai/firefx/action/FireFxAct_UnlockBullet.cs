/*
 * Sets the controller's bulletUnlocked flag and completes within the start call, so the node
 * always reports success.
 */
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
	public sealed class FireFxAct_UnlockBullet :  core.FirefxAction
	{
		protected override void OnStart(FireFxInput input, FireFxOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			input.ctrl.bulletUnlocked = true;
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
