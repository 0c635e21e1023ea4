/*
 * Fires bullets that chain from target to target. The first emit happens on start, or after time
 * has passed, and aims from the host or the controller's target position at the nearest eligible
 * entity. Each later hop comes through Bounce with a bullet's input and starts from the current
 * target. Hop limit and search radius are summed from the node's own values and buff properties.
 * The controller's bulletBounceTargets counts how often each entity has been bounced from, which
 * steers later hops away from repeats.
 */
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.firefx.bullet.emit {
  /// <summary>
  /// 反弹发射器
  /// </summary>
  public sealed class BulletEmitter_Bounce : BulletEmitBase {
    public float interval;
    /// <summary>
    /// 是否使用随机延时
    /// </summary>
    public bool useRandomDelay;
    public BulletPositionMode startMode;
    public BulletPositionMode destinyMode;
    public BuffPropertySource rangeSource;
    public float bounceRange;
    public BuffPropertySource countSource;
    public int maxBounce;
    public Relation searchRelation;

    public NpcType npcType;

    class Context : BTContext {
      internal double prevTime;
      internal double passTime;

      protected override void Clean() {
        base.Clean();
        prevTime = 0;
        passTime = 0;
      }
    }

    protected override void OnStart(FireFxInput input, FireFxOutput output) {
      var ctx = GetContext<Context>(input);
      // When time equals 0, the first volley goes out immediately and the node completes on start.
      if (time.Equals(0)) {
        do_emit(input, output, true);
        ctx.status = CompStatus.COMPLETE;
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
        if (ctx.passTime > time) {
          do_emit(input, output, true);
          ctx.status = CompStatus.COMPLETE;
        }
      }

      if (ctx.status == CompStatus.WAIT) {
        input.GetTimeScale().CalcTime(input.now, durationScaleType, ref ctx.prevTime, ref ctx.passTime);
        if (ctx.passTime > time) {
          ctx.status = CompStatus.COMPLETE;
        }
      }

      return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
    }

    Vector3 get_start(FireFxInput input, bool first) {
      Vector3 ret;
      if (first)
        ret = startMode == BulletPositionMode.Host
          ? input.host.position
          : input.ctrl.targetPos;
      else {
        ret = input.currentTarget.position;
      }

      return ret;
    }

    bool get_destiny(FireFxInput input, Vector3 center, float radius, bool first, out IModelEntity dst) {
      var sightData = new SightData { radius = radius };
      var ctrl = input.ctrl;
      var bounces = ctrl.bulletBounceTargets;
      dst = null;
      using (var found = new RecycleListVO<IModelEntity>()) {
        var candidates = found.list;
        input.SearchTarget(center, input.host.orientation, sightData, searchRelation, false, candidates);
        // The entity the chain is on (presetTarget for the first hop, currentTarget afterwards)
        // and the host are never chosen.
        candidates.Remove(first ? ctrl.presetTarget : input.currentTarget);
        candidates.Remove(input.host);

        if (candidates.Count == 0) return false;

        var dis = float.PositiveInfinity;
        for (var i = 0; i < candidates.Count; i++) {
          var entity = candidates[i];
          var auxNpc = entity.data as Aux_Npc;
          // Entities whose data is not an Aux_Npc pass this filter; an Aux_Npc passes only if its
          // type shares a flag with npcType.
          if (auxNpc != null && (auxNpc.type & npcType) == 0)
            continue;
          var sqrDis = (entity.position - center).sqrMagnitude;
          if (bounces.TryGetValue(entity.id, out var t)) {
            // Each earlier bounce from this entity adds 1e7 to its squared distance, so a fresh
            // entity wins. One at 50 units (2500) beats one at 3 units that was bounced from once
            // (9 + 1e7).
            sqrDis += t * 1e7f;
          }

          if (sqrDis < dis) {
            dis = sqrDis;
            dst = entity;
          }
        }
      }

      return dst != null;
    }

    public void Bounce(BulletInput input, BulletOutput output) {
      do_emit(input, output, false);
    }

    void do_emit(FireFxInput input, FireFxOutput output, bool first) {
      var numBounce = 0;
      if ((countSource & BuffPropertySource.Self) != 0)
        numBounce += maxBounce;
      if ((countSource & BuffPropertySource.Buff) != 0)
        numBounce += (int) input.fxSource.getBuffProperty((int)BuffProperty.BulletBounceCount);

      var fRange = 0f;
      if ((rangeSource & BuffPropertySource.Self) != 0)
        fRange += bounceRange;
      if ((rangeSource & BuffPropertySource.Buff) != 0) {
        fRange += input.fxSource.getBuffProperty((int)BuffProperty.BulletBounceRange);
      }

      var cntBounce = first
        ? 0
        : ((BulletInput) input).bullet.cntBounce;
      // The first emit counts as hop 0, so a total of 0 emits nothing at all; otherwise the chain
      // stops once a bullet's cntBounce reaches the total.
      if (cntBounce >= numBounce) return;

      if (!first) {
        var current = input.currentTarget;
        var bounceTargets = input.ctrl.bulletBounceTargets;
        // The current target's count is raised before the search, so it is already penalised when
        // the next destination is picked. The count stays raised even if no destination is found.
        if (bounceTargets.ContainsKey(current.id))
          bounceTargets[current.id] = bounceTargets[current.id] + 1;
        else
          bounceTargets.Add(current.id, 1);
      }

      var start = get_start(input, first);
      if (!get_destiny(input, start, fRange, first, out var destiny)) return;

      var dst_pos = destiny.position;

      var ctrl = input.ctrl;
      var emitNum = numParticle;

      IBulletLauncher host = input.host;
      if (input is BulletInput bulletInput) {
        host = bulletInput.bullet;
      }

      var attack = input.host;
      for (var i = 0; i < emitNum; i++) {
        var bullet = ctrl.CreateBullet(this);

        bullet.Init(this, host, input, output);
        bullet.destinty = dst_pos;
        bullet.MoveTo(start);

        // The random factor always comes from the host, even when the launcher is the bullet; the
        // interval staggers each bullet by its index.
        var delay = useRandomDelay ? this.delay * attack.nextRandom : this.delay;
        bullet.delay = delay + interval * i;
        bullet.index = i;
        // Passing cntBounce + 1 on is what lets the limit check above end the chain.
        bullet.cntBounce = cntBounce + 1;
        bullet.target = destiny;
        bullet.Start();
      }
    }
  }
}
