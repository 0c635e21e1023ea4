/*
 * Marks the action's context complete as soon as it starts, then gives the model entity a
 * CircleShadowRenderer built from material and radius, but only if it has none yet; OnUpdate
 * always reports Success.
 */
using game.ai.entity;
using pure.stateMachine.machine;

namespace dl.sequence.entity {


    public class AIAct_CircleShadown : CpxAction
    {
        public string material;
        public float radius;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var entity = input.GetEntity<IModelEntity>();
            base.GetContext<RpxZero>(input).status =
                pure.database.structure.tree.CompStatus.COMPLETE;
            // The existence check keeps repeated starts from stacking a second shadow renderer on
            // the same entity.
            if (entity.GetAttach<CircleShadowRenderer>() == null) {
                entity.Attach(new CircleShadowRenderer(material, radius));
            }
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return pure.behavior.BehaviorStatus.Success;
        }
    }
}
