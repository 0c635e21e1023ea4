/*
 * Waits out a hit reaction driven by the model's hitCollection. OnStart completes at once when no
 * hit is running or the hit is deadly. Otherwise each OnUpdate calls move_next, which completes
 * when the collection stops running. It may also end the reaction early through try_unlock, which
 * resets the Block animator value and clears the collection.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;
using game.mono.data;
using pure.lua;
using pure.stateMachine.machine;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.machine.action.core
{
    /// <summary>
    /// Waits out a hit reaction. It stays RUNING until the hit collection stops running or the
    /// reaction is broken out of.
    /// </summary>
    public class AIAct_OnHit : CpxAction
    {
        public float animDuration;
        public float awayAnimDuration;
        public int maxAngles;
        public EaseType easeType;
        public float awayFlyDuration;
        public float duration;

        protected override void OnStart(CpxInput input,CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<RpxZero>(input);
            var hit = model.hitCollection;
            // A deadly hit is not waited on here, even while the collection is still running.
            if (!hit.running||hit.deadly)
            {
                ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
                return;
            }
            ctx.status = CompStatus.RUNING;
        }
        


        /// <summary>
        /// Returns true and sets the status to COMPLETE only when the hit is breakable, the model
        /// is not Dead, FakeDead or InActivate, and the current frame is at most one past
        /// breakFrame. For example, frame 100 with breakFrame 99 gives dt 1 and unlocks, while
        /// breakFrame 97 gives dt 3 and keeps waiting.
        /// </summary>
        private static bool try_unlock(IBTContext ctx,IModelEntity model,HitCollection hit)
        {
            if (!hit.breakable) return false;
            switch (model.mode)
            {
                case ActionMode.Dead:
                case ActionMode.FakeDead:
                case ActionMode.InActivate:
                    return false;
            }
            var hitFrame = hit.breakFrame;
            var dt = model.time.frame - hitFrame;
            if (dt <= 1)
            {
                ctx.status = CompStatus.COMPLETE;
                // Setting Block to 0 on unlock is the animator-side end of the reaction.
                new AnimatorSetJob().SetInt(model,AnimatorType.Block,0);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Runs only while RUNING. It completes when the hit ends, or clears the collection once
        /// the break unlock succeeds.
        /// </summary>
        private static void move_next(IBTContext ctx,IModelEntity model)
        {
            if (ctx.status!=CompStatus.RUNING) return;
            var hit = model.hitCollection;
            if (!hit.running)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            if (try_unlock(ctx,model,hit))
            {
                // This runs only after try_unlock has already set COMPLETE, so the cleared
                // collection belongs to a finished node.
                model.hitCollection.Clear();
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input,CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<RpxZero>(input);
            move_next(ctx,model);
            return ctx.status.Get();
        }
    }
}
