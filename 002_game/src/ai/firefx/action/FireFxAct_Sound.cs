/*
 * Plays the asset sound on the host's soundPart through one call of a default PlaySoundJob in
 * OnStart. The step completes at once without waiting for playback, and OnUpdate always reports
 * Success.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 播放声音
    /// </summary>
    public sealed class FireFxAct_Sound : FirefxAction
    {
        public string asset;
        public string soundPart;
      

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
            PlaySoundJob job = default(PlaySoundJob);
            job.Call(input.host, soundPart, asset);
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
