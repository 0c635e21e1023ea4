/*
 * Value bundle holding the transition, controller, machine, state, entity and current time for one
 * transition call.
 */
using pure.stateMachine.interfaces;
using UnityEngine;
using XLua;

namespace pure.stateMachine.machine
{
    [LuaCallCSharp] public struct TransitionContext
    {
        public CpxTransition transtion;

        public RpxController control;

        public RpxMachine machine;

        public RpxState state;

        public IEntity entity;

        public double now;
    }
}
