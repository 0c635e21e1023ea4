/*
 * Scene act node that either plays an animator state or sets an animator parameter, on the host
 * or, when forHost is set, on the scene's follow target. It then waits duration seconds before
 * succeeding. The animation is applied at start, and applied again on resume if the node had
 * already completed. A duration of exactly zero, or Quick mode, completes at start.
 */
using game.ai.entity;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_Animation : SceneActBase
    {
        public int anim;
        public AnimatorActionType actionType;
        public int paramName;
        public AnimatorControllerParameterType paramType;
        public float paramValue = 0f;
        public AnimatorPart animPart;
        public string bone;
        public float duration;
        public bool forHost;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            set_anim(input);
            Context context = GetContext<Context>(input);
            // Example: duration 1.5 starting at now 10 gives duetime 11.5. The first update with
            // now above 11.5 then completes the node.
            if (duration.Equals(0f) || input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            else
            {
                context.status = CompStatus.RUNING;
                context.duetime = input.now + duration;
            }
        }
        private void set_anim(SceneInput input)
        {
            // If forHost is set and the follow target is not an IModelEntity, nothing is played,
            // but the node still runs its timing.
            IModelEntity target_entity = forHost ? SceneCenter.followTarget as IModelEntity : input.host;
            if (target_entity == null)
                return;

            // Play uses anim. Any other action type goes to the set job with the parameter name,
            // type and value.
            if (actionType == AnimatorActionType.Play)
            {
                var job = new AnimatorPlayJob();
                job.Call(target_entity, anim);
            }
            else
            {
                var job = new AnimatorSetJob();
                job.Call(target_entity, paramName, paramType, paramValue);
            }
        }
        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            Context context = GetContext<Context>(input);
            // Only a node that has already completed applies the animation again. A node still
            // RUNING is left as it is.
            if (context.status == CompStatus.COMPLETE)
            {
                set_anim(input);
            }
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            Context context = GetContext<Context>(input);
            // The comparison is strict, so completion happens on the first update after duetime.
            // The Quick check comes after it, so Quick mode completes the node whatever the time.
            if (context.status == CompStatus.RUNING && input.now > context.duetime)
            {
                context.status = CompStatus.COMPLETE;
            }
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private class Context : BTContext
        {
            internal double duetime;
            protected override void Clean()
            {
                base.Clean();
                duetime = 0;
            }
        }
    }
}
