/*
 * Adds one buff from the host to the bullet's current target when the node starts, and holds it
 * while the node runs. Nothing here changes the status after OnStart, so OnUpdate keeps returning
 * Running and the buff is removed only when the context is cleaned.
 */
using game.ai.entity;
using game.ai.firefx.input;
using game.ai.machine.vo;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.bullet.capture {
  public sealed class BulletCapture_AddBuff : BulletAction {
    public int buffId;
    public float duration = -1;
    /// <summary>
    /// 叠加数量
    /// </summary>
    public int overlap = -1;

    class Context : BTContext {
      internal long buffId = -1;
      internal IModelEntity target;

      protected override void Clean() {
        base.Clean();
        if (target != null) {
          BridgeSkillUtils.RemoveBuff(target.id, buffId);
        }

        target = null;
        buffId = -1;
      }
    }

    protected override void OnStart(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      ctx.status = CompStatus.RUNING;
      var target = input.currentTarget;
      var vo = new FxBuffVO {
        hostId = input.host.id,
        targetId = target.id,
        buffId = buffId,
        duration = duration,
        maxOverlay = overlap
      };
      var curBuff = BridgeSkillUtils.AddBuff(vo);
      // A result of -1 leaves target null, so Clean skips RemoveBuff; otherwise Clean removes the
      // buff using the returned value stored in buffId.
      if (curBuff != -1) {
        ctx.target = target;
      }

      ctx.buffId = curBuff;
    }

    protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
    }
  }
}
