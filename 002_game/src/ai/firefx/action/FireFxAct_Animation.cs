/*
 * Drives an animator on one entity as a timed behavior-tree action. OnStart picks the host, the
 * preset target or the current target by animTarget. It then plays a clip or sets a parameter, on
 * the whole body or on the part named by bone, and sets the animator speed from the input's time
 * scale for timeScaleType. The start time and the elapsed time live in a per-input Context, so
 * OnUpdate measures duration against the same scaled clock.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_Animation : FirefxAction
    {
        public float duration;
        public AnimatorActionType actionType;
        public int anim;
        public int paramName;
        public AnimatorControllerParameterType paramType;
        public float paramValue;
        public AnimatorTarget animTarget;
        public AnimatorPart animPart;
        public string bone;
        public TimeScaleType timeScaleType;

        /// <summary>
        /// Per-run state fetched through GetContext; Clean zeroes both clocks so a reused context
        /// starts fresh.
        /// </summary>
        private class Context : BTContext
        {
            internal double startTime;
            internal double passTime;

            protected override void Clean()
            {
                base.Clean();
                startTime = 0;
                passTime = 0;
            }
        }

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            // This records the reference point that TimeUp measures from; passTime then builds up
            // scaled time from it.
            context.startTime = input.now;
            context.passTime = 0;
            IModelEntity me;
            switch (animTarget)
            {
                case AnimatorTarget.Self:
                    me = input.host;
                    break;
                case AnimatorTarget.Target:
                    me = input.presetTarget;
                    break;
                case AnimatorTarget.CurrentTarget:
                    me = input.currentTarget;
                    break;
                default:
                    me = null;
                    break;
            }

            // A null entity, which includes any animTarget outside the three handled cases, ends
            // the action as complete rather than failed, and no animator is touched.
            if (me == null)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            /* 播放动画
             */
            if (animPart == AnimatorPart.Body)
            {
                if (actionType == AnimatorActionType.Play)
                {
                    new AnimatorPlayJob().Call(me, anim);
                }
                else
                {
                    new AnimatorSetJob().Call(me, paramName, paramType, paramValue);
                }
            }
            else
            {
                if (actionType == AnimatorActionType.Play)
                {
                    new AnimatorPartPlayJob().Call(me, bone, anim);
                }
                else
                {
                    new AnimatorPartSetJob().Call(me, bone, paramName, paramType, paramValue);
                }
            }

            // The speed is read once here; OnUpdate never calls the speed job again, so later
            // changes to the scale are not pushed to the animator.
            input.timeScaleType = timeScaleType;
            var speed = input.GetTimeScale().GetScale(timeScaleType);
            new AnimatorSpeedJob().Call(me, speed);
            // A duration under 0.001 finishes at once; otherwise OnUpdate stays RUNING until
            // TimeUp reports the scaled time has passed.
            context.status = duration < 0.001f ? CompStatus.COMPLETE : CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            // Only a RUNING context checks the clock; a COMPLETE one returns Success on every
            // later call.
            if (context.status == CompStatus.RUNING)
            {
                // TimeUp takes startTime and passTime by ref, so it can carry them forward in the
                // context from frame to frame.
                if (input.TimeUp(timeScaleType, duration, ref context.startTime, ref context.passTime))
                {
                    context.status = CompStatus.COMPLETE;
                }
            }

            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
