/*
 * Attaches a SpeedMuliplier carrying the configured multiple to the bullet's current target when
 * the node starts, and detaches it when the context is cleaned. Nothing here changes the status
 * after OnStart, so OnUpdate reports Running for as long as the node is kept active.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.bullet.capture {
  /// <summary>
  /// 速度减缓
  /// </summary>
  public sealed class BulletCapture_SpeedSlow : BulletAction {
    public float multiple;

    class Context : BTContext {
      internal SpeedMuliplier modifier;
      internal IModelEntity target;

      protected override void Clean() {
        base.Clean();
        // Only the modifier stored from Attach is detached, so a Clean that runs before OnStart
        // does nothing.
        if (modifier != null) {
          target.Detach(modifier);
        }

        target = null;
        modifier = null;
      }
    }

    protected override void OnStart(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      ctx.status = CompStatus.RUNING;
      ctx.target = input.currentTarget;
      ctx.modifier = ctx.target.Attach(new SpeedMuliplier() {
        ceoff = multiple
      });
    }

    protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
    }
  }
}
