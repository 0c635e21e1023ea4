/*
 * Declares the settings of a random sequence composite: the random mode, the min and max counts,
 * and whether to shuffle.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public partial class CpxAct_RandomSequence : CpxAct_Composite
    {
        public int min;
        public int max;
        public bool shuffle;

        public CpxRandomMode randomMode;
    }
}
