/*
 * A host task that carries only a world position to walk to, reported as GotoLocation.
 */
using UnityEngine;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// 角色行走到指定点
    /// </summary>
    public class HostTask_GoPosition : HostTask
    {
        public Vector3 position;

        public override HostTaskType type
        {
            get { return HostTaskType.GotoLocation; }
        }
    }
}
