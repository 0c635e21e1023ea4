/*
 * Keeps a rebound hit proof on the host for a set time and reports whether it caught a hit. Start
 * registers the proof with the host's hitProofCollection. Each update either ends the node early
 * on the first hit, or at timeout succeeds if a hit landed and fails otherwise.
 */
using System;
using game.ai.firefx.core;
using game.ai.entity;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;

namespace game.ai.firefx.action.defense
{
    public sealed class FireFxAct_HitRebound : FirefxAction
    {
        private class Context : BTContext
        {
            internal double prevTime, totalPass;
            private HitProof_Rebound _vo;

            internal void Start(FireFxInput input, FireFxOutput output, FireFxAct_HitRebound def)
            {
                _vo = new HitProof_Rebound(input, output, def);
                input.host.hitProofCollection.Add(_vo);
                prevTime = input.now;
                totalPass = 0;
            }

            /// <summary>
            /// Reads zero once Clear has dropped the proof.
            /// </summary>
            internal int count => _vo != null ? _vo.hitCount : 0;

            internal void Clear()
            {
                if (_vo != null)
                {
                    _vo.Exit();
                    _vo = null;
                }

                _vo = null;
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }


        public float duration;
        public TimeScaleType timeScaleType;
        public SightData sight;

        public float stun;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.Start(input, output, this);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.totalPass))
                {
                    // Clear runs after the status is chosen, because it drops the proof. count
                    // then reads zero, so the check below cannot turn a timed-out failure into
                    // success.
                    ctx.status = ctx.count > 0 ? CompStatus.COMPLETE : CompStatus.FAILURE;
                    ctx.Clear();
                }

                // Any hit ends the node with success before the timer runs out. The proof is not
                // cleared here; it stays registered until Clean calls Clear.
                if (ctx.count > 0)
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            var rst = ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
            return rst;
        }
    }
}
