/*
 * Maps a node's stored CompStatus to the BehaviorStatus reported upward; both WAIT and RUNING map
 * to Running.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{

    public static class BehaviorStatusExtension
    {
        public static BehaviorStatus Get(this CompStatus  status)
        {
           
            switch (status)
            {
                // IDLE means the node has not started and has no result yet, so it throws.
                case CompStatus.IDLE:
                    throw new Exception("No behavior status for CompStatus::Idel");
                case CompStatus.WAIT:
                case CompStatus.RUNING:
                    return BehaviorStatus.Running;
                case CompStatus.COMPLETE:
                    return BehaviorStatus.Success;
                case CompStatus.FAILURE:
                    return BehaviorStatus.Failure;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

    }
}
