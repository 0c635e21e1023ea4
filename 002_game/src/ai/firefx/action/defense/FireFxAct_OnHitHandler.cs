/*
 * Registers a tree-driven hit proof on the host and finishes at once. The node keeps no reference
 * to the proof, so it stays in the host's hitProofCollection after the node completes.
 */
using game.ai.firefx.core;
using game.ai.entity;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action.defense
{
	public sealed class FireFxAct_OnHitHandler : FirefxAction
	{
		public SightData sight;
		protected override void OnStart(FireFxInput input, FireFxOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			HitProof_Tree proof = new HitProof_Tree(input.ctrl, sight, this, input, output); 
			input.host.hitProofCollection.Add(proof);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
