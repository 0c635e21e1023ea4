/*
 * Runtime root of a layered state machine built from a CpxController definition. ChangeSource
 * swaps the definition: it tears down the current machines, loads default parameters, clears the
 * blackboard and builds one RpxMachine per layer. When called during UpdateNow, the swap waits
 * until the next UpdateNow. Parameters and blackboard are read through GetRoot, so nested
 * controllers share the outermost controller's data.
 */
using System;
using pure.utils.debug;

namespace pure.stateMachine.machine
{
    public sealed class RpxController : RpxCore
    {
        private RpxMachine[] _machines;
        private RpxParameter _param = new RpxParameter();
        private Blackboard _bb;
        private bool _updating;
        private CpxController _nextcpx;

        public CpxController source { get; private set; }

        public RpxParameter GetParam()
        {
            return GetRoot()._param;
        }

        public Blackboard blackboard
        {
            get
            {
                var root = GetRoot();
                return root._bb;
            }
        }

        public RpxController GetRoot()
        {
            RpxController rc = this;
            // Follows controller links until one has no parent; the entity's own controller has
            // none.
            while (rc.controller != null)
            {
                rc = rc.controller;
            }
            return rc;
        }

        public RpxController()
        {
            _bb = new Blackboard();
        }

        public void ChangeSource(CpxController src)
        {
            // Null or the already active definition is ignored.
            if (src == null || src == source)
                return;

            _nextcpx = src;
            // Changing machines while UpdateNow iterates them would exit states mid-update, so the
            // change is only queued; change_next at the start of the next UpdateNow applies it.
            if (!_updating)
                change_next();
        }

        private void change_next()
        {
            if (_nextcpx == null)
                return;

            // Old machines exit while the old parameters and blackboard are still in place; then
            // defaults from the new definition are loaded.
            clear_current_machines();
            _param.Set(_nextcpx);
            _bb.Clear();

            source = _nextcpx;
            _nextcpx = null;
            try
            {
                Enter();
            }
            catch (Exception e)
            {
                // An Enter failure is logged, not thrown, and the watch is started in finally
                // either way.
                GlobalLogger.Error(e);
            }
            finally
            {
                _nextcpx = null;
                CpxMachineFactory.StartWatch(this);
            }
        }

        public void AddListener(int ly, Action<string, string> act)
        {
            RpxMachine m = GetMachineAt(ly);
            if (m != null)
                m.AddListener(act);
        }

        public void RemoveListener(int ly, Action<string, string> act)
        {
            RpxMachine m = GetMachineAt(ly);
            if (m != null)
                m.RemoveListener(act);
        }

        public override void Enter()
        {
            // The layer index equals the machine's position in the definition, which is the layer
            // argument of GetMachineAt and the listener methods.
            _machines = new RpxMachine[source.machines.Length];
            for (int i = 0; i < _machines.Length; i++)
            {
                var m = RpxMachine.Get(source.machines[i]);
                _machines[i] = m;
                m.Set(entity, machine, this);
                m.layer = i;
                m.Enter();
            }
        }

        public override void UpdateNow(double now)
        {
            if (_machines == null)
                return;

            // Applies any change queued by ChangeSource before running machines.
            change_next();
            try
            {
                _updating = true;
                for (int i = 0; i < _machines.Length; i++)
                    _machines[i]?.UpdateNow(now);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
                // Logged, then rethrown so the caller's tick still sees the failure; _updating is
                // cleared in finally either way.
                throw;
            }
            finally
            {
                _updating = false;
            }
        }

        public RpxMachine GetMachineAt(int index)
        {
            if (_machines == null)
                return null;
            // Negative or out-of-range layers give null instead of throwing.
            if (index < 0 || index >= _machines.Length)
                return null;
            return _machines[index];
        }

        public RpxState GetRunningStateAt(int machineIndex)
        {
            // Descends into nested machines, so the result is the innermost running state.
            return GetMachineAt(machineIndex)?.GetRunningState();
        }

        private void clear_current_machines()
        {
            if (_machines == null)
                return;
            for (int i = 0; i < _machines.Length; i++)
            {
                _machines[i]?.Exit();
            }
            _machines = null;
        }

        public int machineCount
        {
            // Reads the definition, so it needs a source set by ChangeSource.
            get { return source.machines.Length; }
        }

        public override void Exit()
        {
            clear_current_machines();
            _param.Clear();
            _bb.Clear();
            _machines = null;
            source = null;
            _nextcpx = null;
            base.Exit();
        }
    }
}
