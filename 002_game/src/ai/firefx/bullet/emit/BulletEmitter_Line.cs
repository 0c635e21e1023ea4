/*
 * Emits a set of bullets along one straight segment. After an optional wait of time, do_emit picks
 * the launcher (the bullet when driven by a bullet input, otherwise the host). It resolves start
 * and end from the launcher position and the controller's target position, clamps the segment
 * length and launches the bullets. The node then either completes or holds for duration before
 * reporting Success.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet.emit {
  public sealed class BulletEmitter_Line : BulletEmitBase {
    public float interval;
    /// <summary>
    /// 是否使用随机延时
    /// </summary>
    public bool useRandomDelay;

    public float maxDistance;
    public float minDistance;
    public BulletPositionMode startMode;
    public BulletPositionMode destinyMode;

    public EmitQtyMode lineMode;
    public float space;

    public EmitDir dirMode;

    class Context : BTContext {
      internal float orient;
      internal double prevTime;
      internal double passTime;
      internal Vector3 start;
      internal Vector3 end;
      internal Vector3 dir;

      protected override void Clean() {
        base.Clean();
        orient = 0;
        prevTime = 0;
        passTime = 0;
        start = Vector3.zero;
        end = Vector3.zero;
        dir = Vector3.zero;
      }
    }

    protected override void OnStart(FireFxInput input, FireFxOutput output) {
      var ctx = GetContext<Context>(input);
      if (time.Equals(0)) {
        do_emit(ctx, input, output);
        if (duration.Equals(0)) ctx.status = CompStatus.COMPLETE;
      }
      else {
        ctx.prevTime = input.now;
        ctx.passTime = 0;
        ctx.status = CompStatus.RUNING;
      }
    }

    protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
      var ctx = GetContext<Context>(input);
      if (ctx.status == CompStatus.RUNING) {
        input.GetTimeScale().CalcTime(input.now, timeScaleType, ref ctx.prevTime, ref ctx.passTime);
        // do_emit resets the timers and moves the status to WAIT or COMPLETE, so this emit happens
        // only once.
        if (ctx.passTime > time)
          do_emit(ctx, input, output);
      }

      if (ctx.status == CompStatus.WAIT) {
        input.GetTimeScale().CalcTime(input.now, durationScaleType, ref ctx.prevTime, ref ctx.passTime);
        if (ctx.passTime > duration) {
          ctx.status = CompStatus.COMPLETE;
        }
      }

      return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
    }

    void do_emit(Context ctx, FireFxInput input, FireFxOutput output) {
      var ctrl = input.ctrl;
      var target = ctrl.targetPos;
      IBulletLauncher attack = input.host;
      if (input is BulletInput bulletInput)
        attack = bulletInput.bullet;

      if (dirMode == EmitDir.Orient) {
        // Orient mode keeps the distance to the target position but swings the aim onto the
        // launcher's facing. With the launcher at the origin and targetPos at (3,0,4), the target
        // becomes Vector3.forward rotated by the launcher's orientation, scaled to 5.
        var offset = VectorMath.Rotate(Vector3.forward, attack.orientation) * (target - attack.position).magnitude;
        target = offset + attack.position;
      }
      else {
        target = ctrl.targetPos;
      }

      var pos = attack.position;

      ctx.start = startMode == BulletPositionMode.Host ? pos : target;
      ctx.end = destinyMode == BulletPositionMode.Host ? pos : target;

      ctx.dir = ctx.end - ctx.start;
      ctx.orient = Mathf.Atan2(ctx.dir.z, ctx.dir.x) * Mathf.Rad2Deg;
      if (float.IsNaN(ctx.orient)) ctx.orient = 0;
      // The length is clamped into [minDistance, maxDistance]: with 2 and 10, a raw length of 15
      // becomes 10 and 0.5 becomes 2. A zero-length segment stays zero, because its normalized
      // direction is the zero vector.
      var dis = Mathf.Max(minDistance, Mathf.Min(maxDistance, ctx.dir.magnitude));

      ctx.dir = ctx.dir.normalized * dis;
      ctx.end = ctx.dir + ctx.start;

      ctx.passTime = 0;
      // Restarting the clock here makes the WAIT phase measure duration from the moment of
      // emission.
      ctx.prevTime = input.now;

      emit_bullet(ctx, input, output);

      ctx.status = duration.Equals(0) ? CompStatus.COMPLETE : CompStatus.WAIT;
    }


    void emit_bullet(Context ctx, FireFxInput input, FireFxOutput output) {
      if (lineMode == EmitQtyMode.ByDistance) {
        // ByDistance overwrites the inherited numParticle field with one bullet per space units,
        // and at least one. A length of 10 with space 3 gives 3, and a length of 1 gives 1. The
        // new count persists on the node.
        numParticle = (int) Mathf.Max(1, ctx.dir.magnitude / space);
      }

      IBulletLauncher host = input.host;
      if (input is BulletInput bulletInput) {
        host = bulletInput.bullet;
      }

      var attack = input.host;
      for (var i = 0; i < numParticle; i++) {
        var bullet = input.ctrl.CreateBullet(this);
        bullet.delayScaleType = delayScaleType;
        bullet.Init(this, host, input, output);
        bullet.MoveTo(ctx.start);
        bullet.destinty = ctx.end;

        var delay = useRandomDelay ? this.delay * attack.nextRandom : this.delay;
        bullet.delay = delay + interval * i;
        bullet.index = i;
        bullet.cntSibling = numParticle;
        bullet.target = input.presetTarget;
        bullet.Start();
      }
    }
  }
}
