/*
 * Checks the bullet's life value against a configured length with a chosen comparison, once at
 * start. OnUpdate then reports Success or Failure from the stored status, so it works as a
 * condition node in the bullet's behaviour.
 */
using game.ai.entity;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace game.ai.firefx.bullet
{
    public sealed class BulletCon_Life: BulletAction
    {
        public float                 length;
        public ValueCompareType      compare;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            DefaultContext ctx = GetContext<DefaultContext>(input);
            bool b = input.bulletLife.Compare(length, compare);

            // A failed comparison is stored as FAILURE, which OnUpdate reports as Failure.
            ctx.status = b ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            DefaultContext ctx = GetContext<DefaultContext>(input);
            // Because the result is fixed at start, the condition is not re-evaluated on later
            // updates while the node is active.
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
