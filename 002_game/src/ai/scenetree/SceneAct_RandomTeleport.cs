/*
 * Scene act that calls the Lua random-teleport bridge with the host id and moduleId in OnStart.
 * OnUpdate maps a COMPLETE status to Success and anything else to Failure.
 */
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
	/// <summary>
	/// 随机传送
	/// </summary>
	public sealed class SceneAct_RandomTeleport: SceneActBase
	{
        public int moduleId;
        protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			BridgeCallLua.RandomTeleport(input.host.id, moduleId);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
		}
	}
}
