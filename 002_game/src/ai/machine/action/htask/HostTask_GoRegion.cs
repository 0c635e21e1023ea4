/*
 * A host task that names a region by id; GetPosition looks the region up each time it is called
 * and gives its centre.
 */
using game.mono.mono;
using UnityEngine;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// 前往指定区域.
    /// </summary>
    public class HostTask_GoRegion : HostTask
    {
        public long regionId;

        public override HostTaskType type
        {
            get { return HostTaskType.GotoRegion; }
        }

        /// <summary>
        /// Returns false with v left at zero when the region id isn't found.
        /// </summary>
        public bool GetPosition(out Vector3 v)
        {
            v = Vector3.zero;
            if (!Region_Dll.TryGetRegionOut(regionId, out var region))
            {
                return false;
            }

            v = region.GetCenter();
            return true;
        }
    }
}
