/*
 * Writes the configured layer onto the host's navLayer at start and completes at once, so every
 * update reports success.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetNavLayer : SceneActBase
    {
        public int layer;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            // navLayer is a short, so the cast keeps only the low 16 bits of layer values outside
            // the short range.
            input.host.navLayer = (short)layer;
            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
