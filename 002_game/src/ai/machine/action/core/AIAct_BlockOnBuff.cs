/*
 * Stays running while the model's buff state differs from check, and fails as soon as has_buff
 * equals check. The test runs at start and on each update while running. With check true it blocks
 * until a matching buff appears; with check false it blocks until the buff is gone.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    public class AIAct_BlockOnBuff : CpxAction
    {
        public BuffControlMode mode;
        public bool check;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.RUNING;
            internal_update(context, input.GetEntity<IModelEntity>());
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            if (context.status == CompStatus.RUNING)
            {
                internal_update(context, input.GetEntity<IModelEntity>());
            }

            return context.status.Get();
        }

        private void internal_update(IBTContext ctx, IModelEntity model)
        {
            var rs = has_buff(model);
            if (rs == check)
            {
                ctx.status = CompStatus.FAILURE;
            }
        }

        /// <summary>
        /// A zero mode means no buff, so it tests that buffMode is exactly zero. Any other mode is
        /// true if the two share a flag bit. For example, a zero mode with a zero buffMode gives
        /// true.
        /// </summary>
        private bool has_buff(IModelEntity model)
        {
            return mode == (BuffControlMode)0
                    ? model.buffMode == (BuffControlMode)0
                    : (model.buffMode & mode) != 0;
        }
    }
}
