/*
 * Two one-shot scene acts that pass the host entity's id to a bridge call in OnStart, mark their
 * context COMPLETE, and return Success on every update. One fires the building buff for a given
 * phase; the other triggers collection on the host.
 */
using game.ai.firefx.enums;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
	/// <summary>
	/// 建筑BUFF在某阶段生效
	/// </summary>
	public sealed class SceneAct_CallBuildingBuff: SceneActBase
	{
        /// <summary>
        /// Sent together with the host id to BridgeSkillUtils.CallBuildBuff.
        /// </summary>
        public BuffPhase phase;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
			BridgeSkillUtils.CallBuildBuff(input.host.id, phase);
			var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
	}
	/// <summary>
	/// 隐藏采摘物
	/// </summary>
	public sealed class SceneAct_CallGather: SceneActBase
	{
        
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
			BridgeCallLua.Collect(input.host.id);
			var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
	}
}
