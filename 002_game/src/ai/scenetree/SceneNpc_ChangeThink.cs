/*
 * Swaps the host's think tree for one phase to the TreeSource<PersonalityRoot> whose instance id
 * is think, and completes on the same tick.
 */
using game.ai.entity;
using game.ai.personality;
using game.mono.ai;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.memory;

namespace game.ai.scenetree {

	public sealed class SceneNpc_ChangeThink: SceneActBase {
		public ThinkPhase phase = ThinkPhase.Idle;
		public int think = -1;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<DefaultContext>(input);
			// Completion is set first, so an id that resolves to nothing logs an error, yet the
			// node still reports Success.
			ctx.status = CompStatus.COMPLETE;
			var source = GameObjectUtils.InstanceIdToObject<TreeSource<PersonalityRoot>>(think);
			if(!source) {
				GlobalLogger.Error($"no think tree found by id ={think}");
				return;
			}
			input.host.thinkCollection.Change(phase, source);
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
