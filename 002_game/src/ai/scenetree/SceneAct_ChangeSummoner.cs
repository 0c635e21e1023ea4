/*
 * Scene act node that changes whom the host follows as its summoner. It clears the host's targets,
 * sets the Follow target to the new host (null when clear is set or the lookup fails), informs the
 * Lua side and optionally swaps the controller. It then recomputes the host's relation. All work
 * happens in OnStart, and the update always returns Success.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.lua;
using game.mono.data.npc;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.stateMachine.machine;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_ChangeSummoner : SceneActBase
    {
        public TargetObject target;
        public bool clear;
        public string machine;
        /// <summary>
        /// Returns null when clear is set or when target cannot be resolved from self, and both
        /// cases are handled as removing the summoner.
        /// </summary>
        private IModelEntity get_host(IModelEntity self)
        {
            if (clear)
            {
                return null;
            }
            return target.TryGet(self, out IModelEntity result) ? result : null;
        }
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            context.status = CompStatus.COMPLETE;
            var host = input.host;
            var new_host = get_host(input.host);
            // All earlier targets are dropped before the Follow target is set, even when that
            // target is null.
            host.targets.Clear().Set(TargetType.Follow, new_host);
            BridgeCallLua.SetSummonHost(host, new_host);
            if (MachineFileUtils.TryGet(machine, out CpxController och))
            {
                input.host.runtimeController.ChangeSource(och);
            }
            if (new_host != null)
            {
                // Example: if the new host isHost, the relation becomes Ally; otherwise the host
                // copies the new host's relation. With no new host, the relation comes from an
                // NpcData_Dll in the host's children, and it stays unchanged if there is none.
                host.relation = new_host.isHost ? Relation.Ally : new_host.relation;
            }
            else
            {
                var data = host.GetComponentInChildren<NpcData_Dll>();
                if (data) host.relation = data.relation;
            }
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
