/*
 * Fires an animator trigger by handing off to AnimatorSetJob for the whole model or to
 * AnimatorPartSetJob for one named bone. Both always use the Trigger type with a value of 1.
 */
using UnityEngine;

namespace game.ai.entity
{
    public struct AnimatorPlayJob
    {
        public void Call(IAnimable self, int state)
        {
            var job = new AnimatorSetJob();
            job.Call(self, state, type: AnimatorControllerParameterType.Trigger, 1);
        }
    }

    public struct AnimatorPartPlayJob
    {
        public void Call(IAnimable self, string bone, int state)
        {
            var job = new AnimatorPartSetJob();
            job.Call(self, bone, state, type: AnimatorControllerParameterType.Trigger, 1);
        }
    }
}
