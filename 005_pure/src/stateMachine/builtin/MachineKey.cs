/*
 * Fixed integer keys for machine structure names, each the GUID hash of a string, computed once
 * when the class is first used.
 */
using pure.database.structure.tree;
using pure.utils.mathTools;

namespace pure.stateMachine.builtin
{
    public static class MachineKey
    {
        public static readonly int kParameter = GUID.GetHashCode("parameter");
        public static readonly int kMachine = GUID.GetHashCode("machine");
        public static readonly int kTransition = GUID.GetHashCode("transition");
        public static readonly int kStateMachine = GUID.GetHashCode("state:machine");
        public static readonly int kStateAction = GUID.GetHashCode("action");
        public static readonly int kStateAny = GUID.GetHashCode("any");
        public static readonly int kStateExit = GUID.GetHashCode("exit");
    }    
}
