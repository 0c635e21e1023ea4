/*
 * Animator state behaviour that raises the integer Block parameter while its state plays. It adds
 * one on entry and removes it once, either when playback passes exitTime or when the state exits,
 * whichever comes first.
 */
using UnityEngine;
using pure.utils.animation;
namespace game.mono.animator
{
	public abstract class AnimStateBlock_Dll : StateMachineBehaviour
	{
		[Range(-1, 1)]
		public float exitTime = 0.95f;
         public bool fixDuration;

        bool _blocked = false;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // _blocked keeps one entry from being counted twice if OnStateEnter repeats before the
            // block is released.
            if (!_blocked)
            {
                var block = animator.GetInteger(AnimatorType.Block) + 1;
                animator.SetInteger(AnimatorType.Block, block);
            }
            _blocked = true;
        }
         public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (exitTime < 0) return;


            // With fixDuration the elapsed time is in seconds, e.g. a 2 s clip at normalizedTime
            // 0.6 gives 1.2; otherwise the normalized value is compared directly. A negative
            // exitTime leaves the release to OnStateExit.
            var time = fixDuration ? (stateInfo.length * stateInfo.normalizedTime) : stateInfo.normalizedTime;
            if (time > exitTime)
            {
                reduct_block(animator);
            }
        }
         public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            reduct_block(animator);
        }

        private void reduct_block(Animator animator)
        {
            if (_blocked)
            {
                int block = animator.GetInteger(AnimatorType.Block) - 1;
                if (block < 0) block = 0;
                animator.SetInteger(AnimatorType.Block, block);
                _blocked = false;
            }
        }
    }
}
