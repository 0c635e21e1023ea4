/*
 * Declares the runtime controller of one attack effect, which is both a behaviour tree runner and
 * disposable. It is set up from an AttackVO and an index, and it holds the host, preset target,
 * target position, time scaling, skill id, target limit and fire range multiplier. It creates
 * bullets from emitters and tracks potential targets, total hits, and per-target hit and bounce
 * counts keyed by long ids.
 */
using System;
using game.ai.entity;
using pure.utils.timeScale;
using UnityEngine;

using game.ai.machine.vo;
using pure.behavior;
using pure.ticker;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.input;
using System.Collections.Generic;

namespace game.ai.firefx.interfaces
{
    public interface IFireFxControl : IBTRunner, IDisposable
    {
        bool bulletUnlocked { get; set; }

        ///对应AttackInfo里的StateTime
        double startTime { get; set; }

        IAttackSource fxSource { get; }

        AttackVO vo { get; }

        /// <summary>
        /// Returns an IFireFxControl, so setup calls can be chained after it.
        /// </summary>
        IFireFxControl SetVO(AttackVO vo, int idx);

        /// <summary>
        /// 特效编号
        /// </summary>
        int fxIndex { get; }

        int maxTargets { get; }

        float fireRangeMul { get; }

        bool breakale { get; set; }

        IModelEntity host { get; }

        IModelEntity presetTarget { get; set; }

        TimeScale presetTimeScale { get; }

        TimeScale GetTimeScale(Double now);

        void AddTimeScale(TimeScaleData item);

        void PopTimeScale();

        long skill { get; }

        Vector3 targetPos { get; set; }

        /// <summary>
        /// 创建子弹-通过发射器的IBulletLauncher.Create(threadKey)开始
        /// </summary>
        /// <param name="emitter"></param>
        /// <returns></returns>
        IBullet CreateBullet(BulletEmitBase emitter);

        /// <summary>
        /// 潜在攻击目标
        /// </summary>
        IModelEntity[] potentialTargets { get; }

        int totalHitCount { get; }

        IDictionary<long, int> bulletBounceTargets { get; }

        IDictionary<long, int> targetHit { get; }

        bool isDisposed { get; }
    }
}
