using pure.database.structure.tree;
using pure.lua;
using pure.refactor.serialize;
using pure.scene;
using UnityEngine;
using pure.ui;
using pure.utils.events.simple;
using pure.utils.json;
using pure.ticker;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;

namespace pure.behavior {
    /// <summary>
    /// BehaviorStatus is the status of behavior task
    /// </summary>
    public enum BehaviorStatus
    {
        /// <summary>
        /// Running behavior task
        /// </summary>
        Running, Success, Failure
    }
}
