/*
 * Data auxiliary for server-driven entities, and attaching it marks the entity as
 * server-controlled. SetNpcInfo copies an NPC instance's labels, interaction flags, nearby data
 * and actions onto an NPC entity, then passes the instance to a Lua setup function. The IAux_Data
 * members return fixed defaults. The relation lookup gives the target NPC's configured relation
 * only when asked from the host.
 */
using System;
using game.ai.entity;
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.data.npc;
using pure.assetdb;
using pure.entity.interfaces;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.color;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace game.ai.client {
    /// <summary>
    /// 服务器专用
    /// </summary>
    public class Aux_ServerData : DataAuxilary, IAux_Data, IAux_Relation {
        private NpcInstance_Dll _inst;
        private IModelEntity _entity;

        #region ===================IAux_Relation

        /// <summary>
        /// Self for the own entity. For a Host entity it gives the relation from the target's own
        /// Aux_ServerData instance. Every other case gives None, including a target without that
        /// attachment or without an instance.
        /// </summary>
        Relation IAux_Relation.GetRalationTo(IModelEntity target) {
            if (_entity == target) {
                return Relation.Self;
            }

            if (_entity.entityType == EntityType.Host) {
                var aux = target.GetAttach<Aux_ServerData>();
                if (aux != null && aux._inst) {
                    return aux._inst.npcData.relation;
                }
            }

            return Relation.None;
        }

        #endregion

        #region ===================IAux_Data

        int IAux_Data.pathFindLoopAdd => 0;

        void IAux_Data.SetModeTime(ActionMode mode, double time) {
        }

        double IAux_Data.GetModeTime(ActionMode mode) {
            return 0;
        }

        bool IAux_Data.active => true;
        bool IAux_Data.canPush => true;
        bool IAux_Data.canHitFly => true;
        HitMode IAux_Data.hitMode => 0;
        float IAux_Data.dieAwayPossibility => 0; // 0-1
        AssistData IAux_Data.assist => null;

        #endregion

        public override void SetEntity(IEntity en) {
            _entity = en as IModelEntity;
            if (_entity == null) {
                // Throwing here makes attachment to a non-model entity fail at once.
                throw new Exception("entity is not IModelEntity");
            }

            _entity.serverControl = true;
        }

        /// <summary>
        /// 0 while no instance is set.
        /// </summary>
        public NpcType npcType => _inst ? _inst.npcType : 0;

        //服务器端的
        public void SetNpcInfo(NpcInstance_Dll inst) {
            _inst = inst;
            // A null instance clears the stored one and stops. A non-NPC entity keeps the instance
            // but gets none of the setup below.
            if (!inst) return;
            if ((_entity.entityType & EntityType.Npc) == 0) return;
            // Reuses any existing Aux_Labels, so repeated calls add into the same attachment.
            var lb = _entity.GetAttach<Aux_Labels>() ??
                     _entity.Attach(new Aux_Labels());
            if (inst.npcData) lb.AddLabel(inst.npcData.labels);
            lb.AddLabel(inst.extraLabels);

            _entity.interactive = inst.initData.interactive;
            _entity.focusable = inst.initData.focusable;
            NearbyData data = inst.nearbyData;
            // Nearby data is applied only when present and marked active.
            if (data is {isActive: true}) _entity.nearbyData = data;
            _entity.actionCollection.Set(_inst.actions);
            // The Lua function is loaded once and cached in a static field shared by all
            // instances.
            if (m_setup == null) m_setup = LuaManager.Require<LuaFunction>("npcdefine_serverdata");
            m_setup.Call(_entity.id, inst, (int) _inst.npcType);
        }

        static LuaFunction m_setup;
    }
}
