/*
 * On start, pushes a TimeScaleData onto the input's time scaling and completes immediately. The
 * scale is TimeScale.one with scale set for scaleType, and it expires duration after input.now.
 */
namespace game.ai.firefx.hit
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using pure.behavior;
    using pure.database.structure.tree;
    using pure.utils.timeScale;

    public sealed class FireFxHit_Break : FirefxAction
    {
        public float duration;
        public TimeScaleType scaleType;
        public float scale;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);
            // duetime is absolute. With now 12.0 and duration 0.5, the scale lapses at 12.5.
            TimeScaleData _ScaleData = new TimeScaleData() {scale = TimeScale.one.SetScale(scaleType, scale), duetime = duration + input.now};
            input.AddTimeScale(_ScaleData);
            _Context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
