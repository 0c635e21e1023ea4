/*
 * NPC function of type EventMerchandize, with a cost item and a reward item.
 */
using game.ai.entity;
using pure.assetdb;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncEventMerchandize_Dll : NpcFuncData {
        public NpcMerchandizeItem cost;
        public NpcMerchandizeItem reward;

        public override int funcType => (int) NpcFunc.EventMerchandize;

        /// <summary>
        /// Attaches a plain SimpleLabel with a fixed Lua decoration and skips the moduleId and
        /// labelLua that the base AddLabel uses.
        /// </summary>
        public override void AddLabel(IModelEntity en) {
            if (!headIcon) return;
            en.Attach(new SimpleLabel(headIcon)).Add(new LabelDeco_Lua("npclabel_eventmerchandize"));
        }
    }
}
