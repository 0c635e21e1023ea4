/*
 * Asks a new PlaySoundJob to play soundPart from asset on the host, then completes at once. The
 * job is not kept, so this node cannot stop or wait for the sound.
 */
using game.ai.entity;
using game.ai.scenetree;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SoundSource : SceneActBase
    {
        public string asset;
        public string soundPart;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var playSoundJob = new PlaySoundJob();
            playSoundJob.Call(input.host, soundPart, asset);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
