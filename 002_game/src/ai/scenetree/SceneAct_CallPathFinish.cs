/*
 * Scene act that announces a finished path. It resolves the waypoint object from an instance id
 * and passes that waypoint's id, with the host's id, to the Lua bridge.
 */
using game.lua;
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.memory;

namespace game.ai.scenetree
{
	/// <summary>
	/// 叫路径点完成 用于路径完成的宣告
	/// </summary>
	public sealed class SceneAct_CallPathFinish: SceneActBase
	{
		public int path; //方案Id
		
    protected override void OnStart(SceneInput input, SceneOutput output)
    {
		var pro = GameObjectUtils.InstanceIdToObject<PathWayPoint_Dll>(path);
		if (pro)
		{
			BridgeCallLua.PathFinish(input.host.id, pro.id);
		}
		else
		{
			GlobalLogger.Error($"CallPathFinish:path{path} lost");
		}
		// This is reached whether or not the waypoint was found, so a missing path only logs an
		// error and the node still succeeds.
		var ctx = GetContext<DefaultContext>(input);
        ctx.status = CompStatus.COMPLETE;
    }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
	}
}
