/*
 * Scene act that resolves a region object by instance id, tells Lua the region was entered, and
 * settles a pending go-to-region host task for that region.
 */
using game.ai.machine.action.htask;
using game.lua;
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.scenetree
{
	/// <summary>
	/// 进入区域
	/// </summary>
	public sealed class SceneAct_EnterArea: SceneActBase
	{
		public int region; //区域Id
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			var ri = GameObjectUtils.InstanceIdToObject<Region_Dll>(region);
			if (ri)
			{
				BridgeCallLua.EnterRegion(ri.id, ri.flyIcon);
				ctx.status = CompStatus.COMPLETE;
				// Only the task returned by Peek is checked. It is accomplished and removed only
				// when it is a HostTask_GoRegion whose regionId equals this region's id.
				var task = HostTaskManager.Peek<HostTask_GoRegion>();
				if (task != null && task.regionId == ri.id)
				{
					task.Accomplish();
					HostTaskManager.Remove(task);
				}
			}
			else
			{
				ctx.status = CompStatus.FAILURE;
			}
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
		}
	}
}
