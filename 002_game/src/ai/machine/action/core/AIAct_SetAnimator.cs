/*
 * Sets one animator parameter on the entity in a single step. On start it completes its context
 * and passes the parameter id, parameter type and value to an AnimatorSetJob. Updates always
 * report success.
 */
using game.ai.entity;

using pure.behavior;
using pure.stateMachine.machine;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core {

    public class AIAct_SetAnimator : CpxAction {
        /// <summary>
        /// The parameter identifier, passed to the job as it is.
        /// </summary>
        public int anim;
        public AnimatorControllerParameterType type;
        /// <summary>
        /// A single float serves every parameter type, and AnimatorSetJob.Call interprets it
        /// according to the given type.
        /// </summary>
        public float value;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            IModelEntity model = input.GetEntity<IModelEntity>();
            RpxZero ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            AnimatorSetJob job = default(AnimatorSetJob);
            job.Call(model, anim, type, value);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }

    }
}
