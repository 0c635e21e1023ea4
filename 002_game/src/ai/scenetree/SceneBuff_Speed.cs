/*
 * Attaches a SpeedMuliplier with coefficient ceoff to the host. OnUpdate always returns Running,
 * so the buff stays until the context is cleaned. Cleaning then detaches it from the host recorded
 * at start.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneBuff_Speed : SceneActBase
    {

        public float ceoff;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.host = input.host;
            ctx.multiplier = new SpeedMuliplier() { ceoff = ceoff };

            input.host.Attach(ctx.multiplier);

            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Running;
        }

        class Context : BTContext
        {
            internal SpeedMuliplier multiplier;
            internal IModelEntity host;

            protected override void Clean()
            {
                base.Clean();
                // The fields are cleared before Detach, so a second Clean finds nothing and does
                // not detach again.
                var h = host;
                var m = multiplier;
                host = null;
                multiplier = null;
                if (h != null && m != null)
                {
                    h.Detach(m);
                }

            }
        }
    }

}
