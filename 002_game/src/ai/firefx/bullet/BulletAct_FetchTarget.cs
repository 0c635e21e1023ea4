/*
 * Copies the host's target of the configured type onto the bullet and completes immediately, so
 * later actions such as look-at can read bullet.target.
 */
using game.ai.entity;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.bullet
{
    public class BulletAct_FetchTarget: BulletAction
    {
        public TargetType targetType;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            DefaultContext ctx = GetContext<DefaultContext>(input);

            input.bullet.target = input.host.targets.Get(targetType);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
