/*
 * Abstract base for emit actions that holds their shared settings: a start time, a duration and a
 * launch delay, each with its own time-scale type, plus a particle count.
 */
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.ai.firefx.core;
using pure.behavior;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet.emit
{
    public abstract class BulletEmitBase:FirefxAction
    {
        public float time;
        public TimeScaleType timeScaleType;
        public float duration;
        public TimeScaleType durationScaleType;

        /// <summary>
        /// 延迟发射
        /// </summary>
        public float delay;
        public TimeScaleType delayScaleType;
        public int numParticle;
    }
}
