/*
 * Calls the show function of the Lua table registered under panel with a station id, then
 * completes without waiting for the panel. The id is found as in the station activation act: by
 * instance id unless station is -1, then from the host's Aux_Npc extra data.
 */
using game.mono.data.npc;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.memory;
using UnityEngine;
using XLua;

namespace game.ai.scenetree
{

    /// <summary>
    /// 打开关卡前傲剧情ui
    /// </summary>
    public sealed class SceneAct_StationPanel : SceneActBase
    {
        public int station;
        public string panel;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);

            LuaManager.TryGet(panel, out LuaTable tab);
            var fun = tab.Get<LuaFunction>("show");
            // show receives the station id as its only argument.
            fun.Action(get_station_id(input.host));
            ctx.status = CompStatus.COMPLETE;
        }

        int get_station_id(ai.entity.IModelEntity host)
        {
            NpcFuncStation_Dll funcStation = station != -1 ? GameObjectUtils.InstanceIdToObject<NpcFuncStation_Dll>(station) : null;
            if (!funcStation)
            {
                if (host.data is ai.entity.Aux_Npc npc)
                {
                    funcStation = npc.GetExtraData<NpcFuncStation_Dll>();
                }
            }
            // Throws a UnityException when no station is found, before show is called and before
            // the node completes.
            if (!funcStation || funcStation == null)
                throw new UnityException("no post found at " + station);
            return funcStation.stationId;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
