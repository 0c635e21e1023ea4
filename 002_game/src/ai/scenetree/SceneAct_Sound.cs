/*
 * Plays or stops the AudioSource found by instance id, depending on play, and completes in
 * OnStart. A missing source is ignored. The node never waits for the clip, and Unity's Play
 * restarts a clip that is already playing.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_Sound : SceneActBase
    {
        public bool play;
        public int sound;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var source = GameObjectUtils.InstanceIdToObject<AudioSource>(sound);
            if (source)
            {
                if (play)
                {
                    source.Play();
                }
                else
                {
                    source.Stop();
                }
            }
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
