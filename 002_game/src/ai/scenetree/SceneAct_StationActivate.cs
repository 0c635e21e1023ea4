/*
 * Passes a station id to BridgeCallLua.ActivateStation and completes in OnStart. The id comes from
 * a NpcFuncStation_Dll found by instance id. If station is -1 or the lookup finds nothing, it
 * comes from the extra data of the host's Aux_Npc instead.
 */
using game.lua;
using game.mono.data.npc;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    /// <summary>
    /// 激活实例 细节在客户端
    /// </summary>
    public sealed class SceneAct_StationActivate : SceneActBase
    {

        public int station;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);

            BridgeCallLua.ActivateStation(get_station_id(input.host));
            ctx.status = CompStatus.COMPLETE;
        }

        int get_station_id(ai.entity.IModelEntity host)
        {
            // A value of -1 skips the instance-id lookup and goes straight to the host's NPC data.
            NpcFuncStation_Dll funcStation = station != -1 ? GameObjectUtils.InstanceIdToObject<NpcFuncStation_Dll>(station) : null;
            if (!funcStation)
            {
                if (host.data is ai.entity.Aux_Npc npc)
                {
                    funcStation = npc.GetExtraData<NpcFuncStation_Dll>();
                }
            }
            // If neither source yields a station, the method throws, so OnStart stops before the
            // status is set to COMPLETE.
            if (!funcStation || funcStation == null)
                throw new System.Exception("no post found at " + station);
            return funcStation.stationId;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
