/*
 * Makes the emitter bounce once: when the bullet's emitter is a BulletEmitter_Bounce, it is asked
 * to bounce with this input and output. With any other emitter nothing happens, and the node
 * completes at once with Success either way.
 */
using game.ai.firefx.bullet.emit;
using pure.behavior;
using pure.database.structure.tree;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 产生反弹
    /// </summary>
    public sealed class BulletAct_Bounce : BulletAction
    {
        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var em = input.emit as BulletEmitter_Bounce;
            if (em != null) {
                em.Bounce(input, output);
            }
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
