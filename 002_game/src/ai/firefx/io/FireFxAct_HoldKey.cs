/*
 * A hold-key action. On start it locks the host's attack collection and begins timing. Each update
 * advances the elapsed time through the input's time scale and ends when the key is released or,
 * with a positive duration, when the elapsed time exceeds it. On ending it records a hold longer
 * than EPSILON in input.keyholds under slot, unlocks the attack collection and succeeds. OnStop
 * unlocks only if still running, so Lock and Unlock stay paired.
 */
namespace game.ai.firefx.io
{
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using game.ai.machine.vo;
    using pure.behavior;
    using pure.database.structure.tree;
    using pure.utils.timeScale;

    /// <summary>按键长按</summary>
    public sealed class FireFxAct_HoldKey : FirefxAction
    {
        public int slot;
        public TimeScaleType timeScaleType;
        public float duration;  //如果小于等于0，就表示长按一直有效直到没有按住
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            Context _Context = GetContext<Context>(input);
            _Context.prevTime = input.now;
            _Context.passTime = 0;
            _Context.status = CompStatus.RUNING;

            //让出攻击区域的控制权
            input.host.attackCollection.Lock();
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            Context _Context = GetContext<Context>(input);

            if (_Context.status == CompStatus.RUNING) //长按中
            {
                // The TimeUp return value is ignored. Only the updated passTime is used, compared
                // against duration below.
                input.TimeUp(timeScaleType, duration, ref _Context.prevTime, ref _Context.passTime);
                if ((duration > 0f && _Context.passTime > duration)
                    || !KeyHold.IsHold(input.host, slot)
                    )
                {
                    // A release after 0.3 elapsed stores 0.3 for slot. A release on a tick with no
                    // elapsed time stores nothing, though the collection is still unlocked.
                    if (_Context.passTime > FireFxInput.EPSILON)
                    {
                        input.keyholds.Add(slot, (float)_Context.passTime);
                    }
                    //释放攻击区域
                    input.host.attackCollection.Unlock();
                    _Context.status = CompStatus.COMPLETE;
                }
            }

            return _Context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;

        }

        protected override void OnStop(FireFxInput input, FireFxOutput output)
        {
            Context _Context = GetContext<Context>(input);
            // Stopped while still held: release the attack area; COMPLETE keeps a later stop from
            // releasing it again.
            if (_Context.status == CompStatus.RUNING)
            {
                input.host.attackCollection.Unlock();
                _Context.status = CompStatus.COMPLETE;
            }
        }

        /// <summary>
        /// Timing state kept in the behavior context and read back through GetContext on each tick.
        /// </summary>
        private class Context : BTContext
        {
            internal double prevTime;
            internal double passTime;
        }
    }
}
