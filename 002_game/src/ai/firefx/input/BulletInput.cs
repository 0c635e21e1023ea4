/*
 * A FireFxInput for bullets. It sends time scaling to the bullet itself rather than to the
 * controller. It also keeps a per-bullet hit count for each target alongside the controller's
 * count.
 */
namespace game.ai.firefx.input
{
    using game.ai.entity;
    using game.ai.firefx.bullet.emit;
    using game.ai.firefx.interfaces;
    using pure.utils.timeScale;

    public class BulletInput : FireFxInput
    {
        public BulletEmitBase emit;
        public IBullet bullet;
        public IBulletLauncher launcher;

        public override void AddTimeScale(TimeScaleData val)
        {
            bullet.AddTimeScale(val);
        }

        public override void PopTimeScale()
        {
            bullet.PopTimeScale();
        }

        public override TimeScale GetTimeScale()
        {
            return bullet.timeScale;
        }

        /// <summary>
        /// emit, bullet and launcher are shared by reference, so clones update the same bullet's
        /// targetHit map.
        /// </summary>
        public override FireFxInput Clone()
        {
            BulletInput copy = new BulletInput();
            CopyTo(copy);
            copy.emit = this.emit;
            copy.bullet = this.bullet;
            copy.launcher = this.launcher;
            return copy;
        }

        /// <summary>
        /// Called from AppendTarget after the controller's count is bumped. The first hit stores 1
        /// and each later hit increments it: 1, then 2, then 3.
        /// </summary>
        protected override void OnTargetAdd(IModelEntity m)
        {
            int _HitCount;
            if (bullet.targetHit.TryGetValue(m.id, out _HitCount))
            {
                bullet.targetHit[m.id] = ++_HitCount;
            }
            else
            {
                bullet.targetHit.Add(m.id, 1);
            }
        }
    }
}
