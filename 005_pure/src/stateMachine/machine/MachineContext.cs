/*
 * Run-state objects built on BTContext. RpxZero carries no extra data. RpxProgress advances an
 * IEnumerator one step per MoveNext call and turns its status from RUNING to COMPLETE when the
 * enumerator ends.
 */
using UnityEngine;
using pure.behavior;
using pure.refactor.serialize;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.task;
using System.Collections;
using System.Collections.Generic;
using pure.utils.memory;
using pure.utils.debug;
using pure.database.structure;
using pure.utils.timeScale;
using pure.stateMachine.interfaces;

using XLua;

namespace pure.stateMachine.machine
{
    /// <summary>
    ///     运行状态保存
    /// </summary>
    [XLua.BlackList]
    public abstract class RpxContext : BTContext
    {
    }


    sealed public class RpxZero : RpxContext
    {
    }

    sealed public class RpxProgress : RpxContext
    {
        private IEnumerator _progress;
        private object      _debug;

        public RpxProgress Start(IEnumerator p)
        {
            this._progress = p;
            this.status = CompStatus.RUNING;
            return this;
        }

        public RpxProgress SetDebug(object val)
        {
            this._debug = val;
            return this;
        }

        /// <summary>
        /// When a debug label is set, each step is timed by a TimeWatcher named "update: " plus the
        /// label.
        /// </summary>
        public BehaviorStatus MoveNext()
        {
            if (_debug != null)
            {
                using (new TimeWatcher(string.Format("update: {0}", _debug)))
                    move();
            }
            else move();

            return this.status.Get();
        }

        private void move()
        {
            // Steps only while RUNING, so a finished progress is never advanced again; a null
            // enumerator leaves the status RUNING.
            if (status == CompStatus.RUNING && null != _progress && !_progress.MoveNext())
            {
                status = CompStatus.COMPLETE;
            }
        }

        protected override void Clean()
        {
            _progress = null;
        }
    }
}
