/*
 * Attaches a slot lock modifier for the configured slot to the bullet's current target on start,
 * and detaches it when the context is cleaned. The status is never changed after OnStart, so
 * OnUpdate keeps returning Running and the lock lasts as long as the node stays active.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.bullet.capture {
  public sealed class BulletCapture_LockSlot : BulletAction {
    public int slot;

    class Context : BTContext {
      internal Aux_SlotLockModifer modifier;
      internal IModelEntity target;

      protected override void Clean() {
        base.Clean();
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
      ctx.modifier = ctx.target.Attach(new Aux_SlotLockModifer() {
        slot = slot
      });
    }

    protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
    }
  }
}
