/*
 * Runs a state's action list in order, optionally looping, and reports RUNING while work is
 * pending or COMPLETE after the last loop. Each update advances the actions, then checks Run
 * transitions while running or End transitions once finished; with no End transition it asks the
 * machine for a fallback state. The action priority feeds the machine's blocking check, and a
 * finished state drops to a very low priority so a waiting state can take over. Exit stops every
 * action and returns the work data to the definition.
 */
using System;
using pure.database.structure.tree;
using pure.utils.debug;

namespace pure.stateMachine.machine
{
    public sealed class RpxState_Action : RpxState
    {
        private int _currentIndex;
        private int _currLoop;
        private int _maxLoop;
        private CompStatus _status;
        private readonly CpxInput _input = new CpxInput();
        private readonly CpxOutput _output = new CpxOutput();

        public override void Enter()
        {
            CpxState_Action action;
            if ((action = source as CpxState_Action) == null)
            {
                throw new Exception(string.Format("{0} is not cpx_state action", source));
            }
            _currLoop = 0;
            _currentIndex = 0;
            // A loop count of 0 means repeat without limit.
            _maxLoop = action.loops == 0 ? int.MaxValue : action.loops;
            _input.workData = action.GetWorkData();
            _input.entity = entity;
            _input.control = controller;
            _input.machine = machine;
            _input.state = this;
            var now = currentTime;

            _status = CompStatus.RUNING;
            // Actions run once on entry, so a state can finish in the same frame it is entered.
            update_actions(now, ref _status);
            if (UpdateTransition(now, CpxTransition.CheckMode.Enter))
                return;

            // If no Enter transition fired and the actions already finished, End transitions get
            // their chance at once.
            if (_status == CompStatus.COMPLETE)
                UpdateTransition(now, CpxTransition.CheckMode.End);
        }

        public override void UpdateNow(double now)
        {
            update_actions(now, ref _status);
            if (_status == CompStatus.WAIT || _status == CompStatus.RUNING)
            {
                if (UpdateTransition(now, CpxTransition.CheckMode.Run))
                    return;
            }
            if (_status == CompStatus.COMPLETE || _status == CompStatus.FAILURE)
            {
                if (!UpdateTransition(now, CpxTransition.CheckMode.End))
                {
                    // No End transition applied, so ChangeState(null) picks a blocked, any-state
                    // or default state.
                    machine.ChangeState(null);
                }
            }
        }

        private pure.behavior.BehaviorStatus update_tree()
        {
            CpxState_Action action;
            if ((action = source as CpxState_Action) == null)
                return pure.behavior.BehaviorStatus.Running;
            var length = action.actions.Length;
            // An empty action list never finishes, leaving the state running until a transition
            // leaves it.
            if (length == 0)
                return pure.behavior.BehaviorStatus.Running;
            var root = action.actions;
            // _currentIndex persists across calls, so a Running action resumes at the same
            // position next update; succeeded actions are stopped and skipped.
            while (_currentIndex < length)
            {
                var current = root[_currentIndex];
                var sta = current.Update(_input, _output);
                switch (sta)
                {
                    case pure.behavior.BehaviorStatus.Running:
                        return sta;
                    case pure.behavior.BehaviorStatus.Success:
                        current.Stop(_input, _output);
                        _currentIndex++;
                        continue;
                    // Failure ends the pass like success; update_actions counts it as a finished
                    // loop.
                    case pure.behavior.BehaviorStatus.Failure:
                        current.Stop(_input, _output);
                        return sta;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return pure.behavior.BehaviorStatus.Success;
        }

        private void reset_children()
        {
            CpxState_Action action;
            if ((action = source as CpxState_Action) == null)
                return;
            var actions = action.actions;
            foreach (CpxAction current in actions)
                current.Reset(_input, _output);
            _currentIndex = 0;
        }

        private void update_actions(double now, ref CompStatus st)
        {
            try
            {
                st = CompStatus.RUNING;
                _input.now = now;
                // Actions may raise this during the pass; it is the state priority when
                // useStatePriority is off.
                _output.priority = 0;
                int dead = 0;
                while (true)
                {
                    pure.behavior.BehaviorStatus status = update_tree();
                    // A transition fired from inside an action can exit this state, clearing
                    // entity, and the loop then stops.
                    if (entity == null)
                        break;
                    if (status == pure.behavior.BehaviorStatus.Running)
                    {
                        st = CompStatus.RUNING;
                        break;
                    }
                    // Example: with loops 2 and actions that all succeed at once, the first pass
                    // sets _currLoop to 1, resets and reruns, and the second pass reaches 2 and
                    // completes.
                    if (++_currLoop >= _maxLoop)
                    {
                        st = CompStatus.COMPLETE;
                        break;
                    }
                    reset_children();
                    // Limits repeats whose actions all finish instantly: on the 22nd finished pass
                    // in one update it logs and reports running.
                    if (dead++ > 20)
                    {
                        st = CompStatus.RUNING;
                        GlobalLogger.Error(string.Format("{0}.move_next dead loops", this));
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the last status is kept.
                GlobalLogger.Error(string.Format("updating {0}\r\n{1}", stateName, e));
            }
        }

        internal override int priority
        {
            get
            {
                // Finished states rank far below others so any target passes the machine's
                // priority check.
                if (_status == CompStatus.COMPLETE)
                    return -10000000;
                CpxState_Action action;
                if ((action = source as CpxState_Action) == null)
                    return -10000;
                return action.useStatePriority ? action.priority : _output.priority;
            }
        }

        private void release()
        {
            CpxState_Action action;
            if ((action = source as CpxState_Action) == null)
                return;
            _input.now = currentTime;
            // Every action is stopped, including ones that already finished or never ran.
            foreach (CpxAction current in action.actions)
                current.Stop(_input, _output);
            action.BackWorkData(_input.workData);
            _input.workData = null;
            _input.machine = null;
            _input.entity = null;
            _input.state = null;
        }

        public override void Exit()
        {
            release();
            base.Exit();
        }

        public override string ToString()
        {
            CpxState_Action action;
            if ((action = source as CpxState_Action) != null)
                return action.stateName;
            return string.Empty;
        }
    }
}
