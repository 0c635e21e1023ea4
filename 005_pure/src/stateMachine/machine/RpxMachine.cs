/*
 * Runs one layer of a state machine. It holds the current runtime state, an any-state whose
 * transitions apply from every state, and listeners told of each switch. ChangeState compares
 * priorities to decide whether a target may replace the current state, remembers a refused target,
 * and later falls back to it, then to an any-state pick, then to the default state. A new state is
 * entered after the previous one exits, and the old runtime goes back to its source's pool. A
 * counter cleared on each Enter and UpdateNow throws when more than ten switches chain without an
 * update. Instances come from and return to RpxPool.
 */
using System;
using System.Text;
using pure.utils.debug;
using pure.utils.events.simple;

namespace pure.stateMachine.machine
{
    public sealed class RpxMachine : RpxCore
    {
        private readonly SimpleEvent<string, string> _events;

        /// <summary>
        /// Returns a pooled instance bound to a definition; Set and Enter must follow before use.
        /// </summary>
        internal static RpxMachine Get(CpxMachine source)
        {
            var m = RpxPool<RpxMachine>.Get();
            m.SetSource(source);
            return m;
        }

        public RpxMachine()
        {
            _events = new SimpleEvent<string, string>();
        }

        /// <summary>
        /// Number of state switches since the last Enter or UpdateNow.
        /// </summary>
        private int _recruisiveCount;
        internal int layer;
        /// <summary>
        /// Target refused by the priority check, retried the next time the machine changes state
        /// with no target.
        /// </summary>
        private CpxState _blockState;

        public CpxMachine sourceMachine { get; private set; }
        internal RpxState currentState { get; private set; }

        internal RpxState_Any anyState { get; private set; }

        private void SetSource(CpxMachine cpx)
        {
            sourceMachine = cpx;
            anyState = cpx.anyState.GetRuntime() as RpxState_Any;
            currentState = null;
        }

        /// <summary>
        /// Shared scratch buffer for the recursion error text.
        /// </summary>
        private static StringBuilder error = new StringBuilder();

        private void clear_recruisive()
        {
            _recruisiveCount = 0;
        }

        private int update_recruisive(RpxState state)
        {
            _recruisiveCount++;
            return _recruisiveCount;
        }

        private string get_recruite_info(RpxState state, bool clearInfo)
        {
            error.Length = 0;
            error.AppendFormat("[{0}] Machine:recrusive {1}:\r\ncurrentStatue={2}\r\nnextState={3}", this.entity, this.entity.name, currentState, state);
            if (clearInfo)
                clear_recruisive();
            return error.ToString();
        }

        public override void Enter()
        {
            clear_recruisive();
            anyState.Set(entity, this, controller);
            anyState.Enter();
            // The any-state is entered before the first real state so its transitions are ready
            // when the enter state runs.
            ChangeState(sourceMachine.enterState);
        }

        private static bool self_block(CpxState to, CpxTransition trans, RpxState state)
        {
            // Blocks only a transition to the state already running whose definition forbids
            // self-transfer; a change with no transition is never self-blocked.
            if (trans == null || trans.canTransferToSelf)
                return false;
            if (state == null)
                return false;
            return state.source == to;
        }

        internal bool ChangeState(CpxState state, CpxTransition trans = null)
        {
            if (trans != null && self_block(state, trans, currentState))
            {
                return false;
            }
            if (state == null)
            {
                // With no target, tries the remembered blocked state, then the first any-state
                // transition valid now, then the default state. Example: a running state of
                // priority 5 refused a target with forecast priority 3; when the running state
                // ends and calls ChangeState(null), the remembered target is entered.
                state = _blockState;
                _blockState = null;
                double now = entity.time.time;
                state = state ?? anyState.Think(now);
                state = state ?? sourceMachine.defaultState;
                change_state(state.GetRuntime(), null);
                return true;
            }
            
            // A switch to a different state is refused while the running state's priority exceeds
            // the target's forecast priority; equal priorities pass.
            bool blocked = currentState != null && currentState != null && currentState.source != state &&
                            currentState.priority > state.forcastPriority;

            // Forced transitions ignore priority.
            if (trans != null && trans.force)
                blocked = false;
            
            if (blocked)
            {
                _blockState = state;
                return false;
            }
            _blockState = null;
            change_state(state.GetRuntime(), null);
            return true;
        }

        public void ChangeState(string stateName, object data)
        {
            CpxState state = sourceMachine.GetStateByName(stateName);
            if (state == null)
                return;
            // Jumps directly, with no self or priority check, and data goes on the root blackboard
            // under TEMP_DATA. Unknown names are ignored.
            change_state(state.GetRuntime(), data);
        }

        private void change_state(RpxState state, object temp)
        {
            // The eleventh switch without an intervening Enter or UpdateNow throws, which stops
            // states that keep switching to each other.
            if (update_recruisive(state) > 10)
                throw new Exception(get_recruite_info(state, true));
            RpxState current = currentState;
            // The old source is captured before exit_current because RpxState.Exit clears source,
            // and it is needed to return the old runtime to its pool.
            CpxState currentSource = current?.source;
            exit_current();

            currentState = state;
            if (currentState != null)
            {
                // Temporary data goes on the blackboard before Enter so the new state can read it
                // while entering.
                if (temp != null)
                    controller.blackboard.Set<object>(CpxState.TEMP_DATA, temp);
                currentState.Set(entity, this, controller);
                currentState.Enter();
            }

            if (currentSource != null)
                currentSource.BackPool(current);

            string from = current != null ? current.stateName : string.Empty;
            string to = state != null ? state.stateName : string.Empty;
            _events.Invoke(from, to);
        }

        private void exit_current()
        {
            if (currentState != null)
                currentState.Exit();
            currentState = null;
        }

        public override void UpdateNow(double now)
        {
            clear_recruisive();
            if (currentState == null)
                return;
            currentState.UpdateNow(now);
        }

        public RpxState GetRunningState()
        {
            // Nested machine states delegate downwards until a non-machine state is found.
            RpxState_Machine rsm = currentState as RpxState_Machine;
            if (rsm == null)
                return currentState;
            return rsm.childMachine.GetRunningState();
        }

        internal void AddListener(Action<string, string> act)
        {
            _events.AddListener(act);
        }

        internal void RemoveListener(Action<string, string> act)
        {
            _events.RemoveListener(act);
        }

        public override void Exit()
        {
            // Listeners are dropped so a reused pooled instance starts without them.
            _events.RemoveAllListeners();
            _blockState = null;
            exit_current();
            if (anyState != null)
            {
                anyState.Exit();
                anyState = null;
            }
            sourceMachine = null;
            _recruisiveCount = 0;
            // References are cleared before the instance goes back to the pool.
            base.Exit();
            RpxPool<RpxMachine>.Release(this);
        }
    }
}
