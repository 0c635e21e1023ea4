/*
 * Weights are normalised once in OnRead into fractions that sum to one. Start clears the running
 * flag, resets RandomMode to 0 and records the time. Each update, once more than updateInterval
 * has passed since the last pick, compares model.nextRandom with the running sum of those
 * fractions to choose the new mode.
 */
using game.ai.entity;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.animation;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.machine.action.host
{
    /// <summary>
    /// Keeps the entity standing and, at intervals, picks a random idle animation mode by weight.
    /// It stays RUNING until it is stopped.
    /// </summary>
    public sealed class HostAct_Stand : CpxAction
    {
        public string notifyCommand;
        public float updateInterval;
        public int[] weights;

        private float[] _floatWeights;

        /// <summary>
        /// Weights {1,3} sum to 4 and become {0.25,0.75}. All-zero weights divide zero by zero,
        /// giving NaN fractions, so no index is ever picked.
        /// </summary>
        protected override void OnRead()
        {
            _floatWeights = new float[weights.Length];
            var sum = 0f;
            for (var i = 0; i < weights.Length; i++)
            {
                sum += weights[i];
            }

            for (var i = 0; i < weights.Length; i++)
            {
                _floatWeights[i] = weights[i] / sum;
            }
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var context = GetContext<Context>(input);
            context.status = CompStatus.RUNING;
            new AnimatorSetJob().SetBool(model, AnimatorType.IsRunning, false);
            new AnimatorSetJob().SetInt(model, AnimatorType.RandomMode, 0);
            context.time = input.now;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<Context>(input);

            move_next(context, input);
            return context.status.Get();
        }

        private void move_next(Context ctx, CpxInput input)
        {
            // With no weights the mode never changes and the action keeps running.
            if(_floatWeights.Length==0)return;
            var model = input.GetEntity<IModelEntity>();
            var now = input.now;
            // The elapsed time must be strictly greater than the interval, and the clock restarts
            // only when a pick is attempted.
            if (now - ctx.time > updateInterval)
            {
                ctx.time = now;
                // With fractions {0.25,0.75} and r = 0.6, the first sum 0.25 is not above r but
                // the second, 1.0, is, so index 1 is set.
                var r = model.nextRandom;
                var acc = 0f;
                for (var i = 0; i < _floatWeights.Length; i++)
                {
                    // Picks the first index whose cumulative normalised weight is above r, and no
                    // mode is set when none is above r.
                    acc += _floatWeights[i];
                    if (r < acc)
                    {
                        new AnimatorSetJob()
                            .SetInt(model, AnimatorType.RandomMode, i);
                        break;
                    }
                }
            }
        }


        private sealed class Context : RpxContext
        {
            /// <summary>
            /// Time of the last pick, compared against updateInterval.
            /// </summary>
            internal double time;
        }
    }
}
