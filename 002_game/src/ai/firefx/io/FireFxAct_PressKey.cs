/*
 * Waits for a key press on slot. It runs until KeyHold reports the key held or, with a positive
 * duration, until the scaled elapsed time exceeds duration, and then succeeds. Both outcomes give
 * Success, so the status alone does not tell a timeout from a press.
 */
namespace game.ai.firefx.io
{
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using game.ai.machine.vo;
    using pure.behavior;
    using pure.database.structure.tree;
    using pure.utils.timeScale;

    /// <summary>检测按键被按下行为</summary>
    public sealed class FireFxAct_PressKey : FirefxAction
    {
        public int slot;
        public TimeScaleType timeScaleType;
        public float duration;  //如果小于等于0，就代表监测按键按下一次

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            Context _Context = GetContext<Context>(input);
            _Context.prevTime = input.now;
            _Context.passTime = 0;
            _Context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            Context _Context = GetContext<Context>(input);

            if (_Context.status == CompStatus.RUNING)//开始计时
            {
                //判定情形
                input.TimeUp(timeScaleType, duration, ref _Context.prevTime, ref _Context.passTime);
                // With duration 0, only the key check can end it. With duration 1.5, it also ends
                // at the first update where passTime exceeds 1.5.
                if ((duration > 0f && _Context.passTime > duration)
                    || KeyHold.IsHold(input.host, slot)
                    )
                {
                    _Context.status = CompStatus.COMPLETE;
                }
            }

            return _Context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        private class Context : BTContext
        {
            internal double prevTime;
            internal double passTime;
        }
    }
}
