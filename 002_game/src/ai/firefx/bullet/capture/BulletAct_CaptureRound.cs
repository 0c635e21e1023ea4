/*
 * Keeps a set of per-target capture runners in step with whatever the bullet finds, for a fixed
 * duration. On each update while running, it searches around the bullet and starts a CaptureRunner
 * for every newly found entity. It then exits and drops runners whose entity is no longer found,
 * and ticks all remaining runners. Once the duration has run out the node reports Success, but the
 * runners are exited only when the context is cleaned.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet.capture {
  /// <summary>
  /// 圆形捕获
  /// </summary>
  public sealed class BulletAct_CaptureRound : BulletAction {
    public SightData sightData;
    public Relation mode;
    public float duration;
    public TimeScaleType timeScaleType;
    public float radius;
    class Context : BTContext {
      internal double prevTime;
      internal double passTime;
      /// <summary>
      /// Live runners keyed by captured entity; this dictionary is what stops a second runner from
      /// starting for the same target.
      /// </summary>
      internal Dictionary<IModelEntity, CaptureRunner> entities = new Dictionary<IModelEntity, CaptureRunner>();

      protected override void Clean() {
        base.Clean();
        prevTime = 0;
        passTime = 0;
        foreach (var item in entities.Values) {
          item.Exit();
        }

        entities.Clear();
      }
    }

    protected override void OnStart(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      ctx.prevTime = input.now;
      ctx.passTime = 0;
      ctx.status = CompStatus.RUNING;
    }

    protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      if (ctx.status == CompStatus.RUNING) {
        // On the update where TimeUp first returns true, the status turns COMPLETE, so no search
        // or tick happens on that frame.
        if (input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.passTime)) {
          ctx.status = CompStatus.COMPLETE;
        }
      }

      if (ctx.status == CompStatus.RUNING)
        search(input, output);

      return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
    }

    void search(BulletInput input, BulletOutput output) {
      var ctx = GetContext<Context>(input);
      var bullet = input.bullet;
      var entities = ctx.entities;
      var now = input.now;
      using (var leaveds = new RecycleListVO<IModelEntity>())
      using (var found = new RecycleListVO<IModelEntity>()) {
        var list = found.list;
        input.SearchTarget(bullet.position, bullet.orientation, sightData, mode, false, list);
        for (var i = 0; i < list.Count; i++) {
          var target = list[i];
          if (entities.ContainsKey(target)) continue;
          var runner = new CaptureRunner(this).SetInput(input, output);
          runner.SetTarget(input.host, target);
          runner.Enter();
          entities.Add(target, runner);
        }

        // Departed keys are collected first and removed in a separate loop, because removing from
        // a Dictionary while enumerating its keys throws.
        foreach (var key in entities.Keys) {
          if (!list.Contains(key)) {
            leaveds.list.Add(key);
          }
        }

        foreach (var leaved in leaveds.list) {
          if (entities.TryGetValue(leaved, out var runner)) {
            runner.Exit();
            entities.Remove(leaved);
          }
        }

        leaveds.list.Clear();

        // Runners added earlier in this call are ticked on the same update in which they were
        // entered.
        foreach (var runner in entities) {
          runner.Value.Tick(now);
        }
      }
    }
  }
}
