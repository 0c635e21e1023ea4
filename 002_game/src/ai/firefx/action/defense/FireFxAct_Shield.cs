/*
 * Keeps a shield hit proof active while the node runs. Start enters a new HitProof_Shield and
 * stores it. Clear exits that proof, both when the duration runs out and when the context is
 * cleaned.
 */
using game.ai.firefx.core;
using game.ai.entity;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;

namespace game.ai.firefx.action.defense
{
    public sealed class FireFxAct_Shield : FirefxAction
    {
        private class Context : BTContext
        {
            internal double prevTime, totalPass;
            private HitProof_Shield _info;

            internal void Start(FireFxInput input, FireFxAct_Shield def)
            {
                prevTime = input.now;
                totalPass = 0;
                // Keeps Enter's return value so that Clear later exits the same proof.
                _info = new HitProof_Shield(input.ctrl, def.sight).Enter();
            }

            internal void Clear()
            {
                if (_info != null)
                {
                    _info.Exit();
                }

                _info = null;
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

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.Start(input, this);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // A duration of zero or less never times out. The node stays Running and the
                // shield stays entered until the context's Clean runs Clear.
                if (duration > 0)
                {
                    if (input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.totalPass))
                    {
                        ctx.Clear();
                        ctx.status = CompStatus.COMPLETE;
                    }
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
