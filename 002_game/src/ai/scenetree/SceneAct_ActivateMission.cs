/*
 * Scene act that activates the mission given by missionId through the Lua bridge in OnStart, then
 * reports Success on every update.
 */
using game.lua;
using pure.behavior;

namespace game.ai.scenetree
{
	/// <summary>
	/// 激活某个任务
	/// </summary>
	public sealed class SceneAct_ActivateMission: SceneActBase
	{
        public int missionId;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
			BridgeCallLua.ActivateMission(missionId);
			GetContext<Context>(input).status = pure.database.structure.tree.CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }

        /// <summary>
        /// Empty context type; only the status it inherits is set.
        /// </summary>
        private class Context : BTContext
        {
		}
	}
}
