/*
 * Integer id of the dispose trigger, derived from a string's hash code.
 */
using pure.behavior;
using pure.stateMachine.machine;
using pure.stateMachine.core;
using game.mono.mono;

namespace game.entity.scene
{
    public static class SceneMachineType
    {
        public static readonly int TRIGGER_DISPOSE = "dispose".GetHashCode();
    }
}
