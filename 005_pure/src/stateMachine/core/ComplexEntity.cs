/*
 * Drives an entity that owns a layered state-machine runtime plus a list of attached auxiliaries.
 * Each Tick first advances the RpxController, then ticks auxiliaries that implement
 * IAuxInternalTick, and finally disposes the entity if it was marked during the frame. Disposal is
 * rechecked between steps because a state or auxiliary may dispose the entity mid-tick. Attach and
 * detach calls pair list membership with Enter and Exit on the auxiliary. Disposal exits the
 * controller before exiting every remaining auxiliary, and after that most members return defaults
 * instead of touching the released controller and list.
 */
using System.Collections.Generic;
using pure.entity.core;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using pure.ticker;
using pure.utils.memory;

namespace pure.stateMachine.core
{
    public abstract class ComplexEntity : Entity, IComplexEntity
    {
        /// <summary>
        /// Update list that hands the current time only to auxiliaries implementing
        /// IAuxInternalTick; other auxiliaries are stored but never ticked here.
        /// </summary>
        private class AuxiliaryQueue : UpdateList<IAuxiliary, double>
        {
            protected override void OnExecute(IList<IAuxiliary> queue, double now)
            {
                for (int i = 0, count = queue.Count; i < count; i++)
                {
                    // Stops the pass as soon as the list is disposed or being cleared, since a
                    // ticked auxiliary can dispose its entity and the list with it.
                    if (disposed || clearing)
                        break;

                    if (queue[i] != null && queue[i] is IAuxInternalTick)
                        ((IAuxInternalTick) queue[i]).Tick(now);
                }
            }
        }

        public bool serverControl { get; set; }

        private AuxiliaryQueue _auxiliaries = new AuxiliaryQueue();

        protected ComplexEntity()
        {
            // The controller gets no parent machine or controller, so it is its own root and owns
            // the shared parameters and blackboard.
            runtimeController = new RpxController();
            runtimeController.Set(this, null, null);
            // States read the current time through this value, for example RpxState.currentTime
            // reads entity.time.time.
            time = GameTicker.GetTime();
        }

        public override void Tick(double now)
        {
            if (isDisposed)
                return;
            UpdateController(now);
            // Controller update can dispose the entity, in which case the auxiliaries must not be
            // ticked.
            if (isDisposed)
                return;
            UpdateAuxiliary(now);
            // Deferred disposal requested through MarkWillDispose happens here, after all of this
            // frame's work has run.
            if (disposeAtEndFrame)
                Dispose();
        }

        public TimeVo time { get; set; }

        public RpxController runtimeController { get; private set; }

        protected void UpdateController(double now)
        {
            if (isDisposed)
                return;
            if (runtimeController == null)
                return;
            runtimeController.UpdateNow(now);
        }

        public T Attach<T>(T aux) where T : IAuxiliary
        {
            if (isDisposed)
                return default(T);
            // SetEntity and Enter run only when Add reports the auxiliary was added, so a rejected
            // add returns aux without entering it again.
            if (_auxiliaries.Add(aux))
            {
                aux.SetEntity(this);
                aux.Enter();
            }
            return aux;
        }

        public virtual T Detach<T>(T aux) where T : IAuxiliary
        {
            if (isDisposed)
                return default(T);
            // Exit is called only for an auxiliary that was actually in the list.
            if (_auxiliaries.Remove(aux))
                aux.Exit();
            return aux;
        }

        public void DetachAll<T>() where T : IAuxiliary
        {
            if (isDisposed)
                return;
            // Walks backwards so removing by index does not shift entries not yet visited; the
            // pre-decrement makes the first index size - 1. Each match is exited before it is
            // removed.
            for (int i = _auxiliaries.size; --i >= 0;)
            {
                if (_auxiliaries[i] is T)
                {
                    _auxiliaries[i].Exit();
                    _auxiliaries.Remove(i);
                }
            }
        }

        public bool Detach(int at)
        {
            if (isDisposed)
                return false;
            // Remove by index returns the removed auxiliary or null, which decides both whether
            // Exit runs and the return value.
            var rm = _auxiliaries.Remove(at);
            if (rm != null)
            {
                rm.Exit();
                return true;
            }
            return false;
        }

        public IAuxiliary Detach(IAuxiliary aux)
        {
            return Detach<IAuxiliary>(aux);
        }

        public T GetAttach<T>()
        {
            if (isDisposed)
                return default(T);
            for (int i = 0; i < _auxiliaries.size; i++)
            {
                if (_auxiliaries[i] is T)
                    return (T) _auxiliaries[i];
            }
            return default(T);
        }

        public T[] GetAttachs<T>()
        {
            if (isDisposed)
                return new T[0];
            // Fills a pooled temporary list and copies it into a new array, so the caller owns the
            // result after the list is recycled.
            using (var l = new RecycleListVO<T>())
            {
                var list = l.list;
                GetAttachs(list);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Counts attached auxiliaries assignable to T; 0 after disposal.
        /// </summary>
        public int GetAttackCount<T>()
        {
            if (isDisposed)
                return 0;
            int count = 0;
            for (int i = 0; i < _auxiliaries.size; i++)
            {
                if (_auxiliaries[i] is T)
                    count++;
            }
            return count;
        }

        protected void UpdateAuxiliary(double now)
        {
            if (isDisposed)
                return;
            _auxiliaries.Execute(now);
        }

        public void GetAttachs<T>(IList<T> to)
        {
            if (isDisposed)
                return;
            for (int i = 0; i < _auxiliaries.size; i++)
            {
                var aux = _auxiliaries[i];
                if (aux is T)
                    to.Add((T) aux);
            }
        }

        /// <summary>
        /// Null-safe because disposal sets the list to null; reports 0 afterwards.
        /// </summary>
        public int countAttaches => _auxiliaries?.size ?? 0;

        public IAuxiliary GetAttachAt(int at)
        {
            // Returns null once disposed.
            return _auxiliaries?[at];
        }

        public void AddListener(int ly, System.Action<string, string> act)
        {
            if (isDisposed)
                return;
            runtimeController.AddListener(ly, act);
        }

        public void RemoveListener(int ly, System.Action<string, string> act)
        {
            if (isDisposed)
                return;
            runtimeController.RemoveListener(ly, act);
        }

        /// <summary>
        /// Jumps the machine on the given layer straight to a named state with arg; a missing
        /// controller, an out-of-range layer or an unknown name is ignored.
        /// </summary>
        public void ChangeState(string stateName, int layer, object arg)
        {
            if (isDisposed)
                return;
            var rpx = runtimeController;
            if (rpx == null)
                return;
            var machine = rpx.GetMachineAt(layer);
            if (machine == null)
                return;
            machine.ChangeState(stateName, arg);
        }

        private void dispose_self()
        {
            // The controller is shut down first, then auxiliaries are exited in reverse attach
            // order, and the list is disposed and dropped.
            if (runtimeController != null)
            {
                runtimeController.Exit();
                runtimeController = null;
            }
            if (_auxiliaries != null)
            {
                for (int i = _auxiliaries.size - 1; i >= 0; i--)
                {
                    var auxiliary = _auxiliaries[i];
                    if (auxiliary != null)
                        auxiliary.Exit();
                }
                _auxiliaries.Dispose();
                _auxiliaries = null;
            }
        }

        protected override void DoDispose(bool disposing)
        {
            // Only an explicit Dispose tears down the controller and auxiliaries; the finalizer
            // path skips them.
            if (disposing)
                dispose_self();
            base.DoDispose(disposing);
        }
    }
}
