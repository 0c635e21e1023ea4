/*
 * Emits a volley of bullets from one resolved point toward another. After an optional wait of
 * time, do_emit resolves start and end through get_position and clamps the distance between them.
 * emit_now then creates numParticle bullets on that segment, aimed at the preset target. The node
 * completes at once when duration is zero, or else holds in WAIT until duration has passed.
 */
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.firefx.bullet.emit {
  public sealed class BulletEmitter_Normal : BulletEmitBase {
    public float interval;
    /// <summary>
    /// 是否使用随机延时
    /// </summary>
    public bool useRandomDelay;

    public float maxDistance;
    public float minDistance;

    public BulletPositionMode startMode;
    public BulletPositionMode destinyMode;
    class Context : BTContext {
      internal double prevTime;
      internal double passTime;
      internal Vector3 start;
      internal Vector3 end;

      protected override void Clean() {
        base.Clean();
        prevTime = 0;
        passTime = 0;
        start = Vector3.zero;
        end = Vector3.zero;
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

    /// <summary>
    /// Running waits for time before emitting; the duration phase then holds the node until
    /// passTime exceeds duration.
    /// </summary>
    protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
      var ctx = GetContext<Context>(input);
      if (ctx.status == CompStatus.RUNING) {
        // The wait before emitting is measured with timeScaleType, while the WAIT phase below uses
        // durationScaleType.
        input.GetTimeScale().CalcTime(input.now, timeScaleType, ref ctx.prevTime, ref ctx.passTime);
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

    /// <summary>
    /// Resolves one end of the segment. The two target-based entity modes fall back to the
    /// controller's target position when their entity is missing, and an unlisted mode throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    static Vector3 get_position(FireFxInput input, BulletPositionMode mode) {
      Vector3 position;
      var ownerPos = input.ctrl.targetPos;
      switch (mode) {
        case BulletPositionMode.Host:
          IMovable host = input.host;
          // When driven by a bullet's input, Host means that bullet rather than the owning host.
          if (input is BulletInput bulletInput) {
            host = bulletInput.bullet;
          }

          position = host.position;
          break;
        case BulletPositionMode.Target:
          position = ownerPos;
          break;
        case BulletPositionMode.HitTarget:
          position = input.currentTarget != null ? input.currentTarget.position : ownerPos;
          break;
        case BulletPositionMode.CurrentTarget:
          var target = input.host.targets.Get(TargetType.Current);
          position = target != null ? target.position : ownerPos;
          break;
        default:
          throw new System.ArgumentOutOfRangeException();
      }

      return position;
    }

    void do_emit(Context ctx, FireFxInput input, FireFxOutput output) {
      ctx.start = get_position(input, startMode);
      ctx.end = get_position(input, destinyMode);
      var dir = ctx.end - ctx.start;
      // Clamping keeps the end on the same ray. With minDistance 1 and maxDistance 8, a 12-unit
      // gap pulls the end in to 8 units from start, and a 0.4-unit gap pushes it out to 1. Equal
      // start and end stay equal, since a zero vector normalizes to zero.
      var dis = Mathf.Max(minDistance, Mathf.Min(maxDistance, dir.magnitude));
      dir = dir.normalized * dis;
      ctx.end = dir + ctx.start;
      ctx.prevTime = -1;
      // passTime is zeroed so that the duration phase counts from this emission.
      ctx.passTime = 0;
      emit_now(ctx, input, output);
      ctx.status = duration.Equals(0) ? CompStatus.COMPLETE : CompStatus.WAIT;
    }


    void emit_now(Context ctx, FireFxInput input, FireFxOutput output) {
      var ctrl = input.ctrl;
      IBulletLauncher host = input.host;
      if (input is BulletInput bulletInput) {
        host = bulletInput.bullet;
      }

      var attack = input.host;
      for (var i = 0; i < numParticle; i++) {
        var bullet = ctrl.CreateBullet(this);
        bullet.Init(this, host, input, output);
        bullet.MoveTo(ctx.start);
        bullet.destinty = ctx.end;
        // Each bullet waits delay (scaled by the host's nextRandom when useRandomDelay is set)
        // plus interval times its index. With delay 0.2 and interval 0.1, bullets 0, 1 and 2 wait
        // 0.2, 0.3 and 0.4.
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
