/*
 * Fills the given map with running trees for an input, keyed by int.
 */
using pure.database.structure.tree;
using System.Collections.Generic;

namespace pure.behavior
{
    public interface IDistributor
    {
        void FindRunning(IBehaviorInput input, Dictionary<int, TreeCore> to);
    }
}
