/*
 * Adds a protect hit proof to the host and, depending on mode, keeps it for the node's lifetime.
 * Forever completes at once and leaves the proof in place. The other modes run until their end
 * condition, then exit the proof and report success only if it caught a hit.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;

namespace game.ai.firefx.action.defense
{
    public sealed class FireFxAct_SkillProtect : FirefxAction
    {
        private class Context : BTContext
        {
            internal double prevTime, passTime;
            internal HitProof vo;

            /// <summary>
            /// Exits the proof if the node is cleaned while it is still running.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                if (vo != null)
                {
                    vo.Exit();
                    vo = null;
                }

                prevTime = 0;
                passTime = 0;
            }
        }


        public SightData sight;

        public SkillProtectMode mode;

        public float duration;
        public TimeScaleType timeScaleType;


        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.COMPLETE;
            var proof = new HitProof_Protect(input.ctrl, sight);
            input.host.hitProofCollection.Add(proof);
            // Forever mode completes at once and keeps no reference, so the proof stays on the
            // host with nothing here to exit it.
            if (mode == SkillProtectMode.Forever)
            {
                // right now enter forever mode, so complete immediately
            }
            else
            {
                ctx.vo = proof;
                ctx.status = CompStatus.RUNING;
                ctx.prevTime = input.now;
                ctx.passTime = 0;
            }
        }

        /// <summary>
        /// StopOnHit ends as soon as the proof records a hit; other modes end only on timeout. The
        /// Forever branch is never reached from OnUpdate, because that mode never leaves the node
        /// Running.
        /// </summary>
        private bool done(FireFxInput input, Context ctx)
        {
            if (mode == SkillProtectMode.Forever)
            {
                return false;
            }
            else if (mode == SkillProtectMode.StopOnHit && ctx.vo.hitCount > 0)
            {
                return true;
            }
            else
            {
                return input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.passTime);
            }
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (done(input, ctx))
                {
                    var vo = ctx.vo;
                    ctx.vo = null;
                    vo.Exit();
                    // Example: StopOnHit with duration 2 and a hit at 0.5 succeeds at that update,
                    // and with no hit by 2 it fails. Other timed modes wait the full duration and
                    // then succeed only if a hit landed.
                    ctx.status = vo.hitCount > 0 ? CompStatus.COMPLETE : CompStatus.FAILURE;
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
