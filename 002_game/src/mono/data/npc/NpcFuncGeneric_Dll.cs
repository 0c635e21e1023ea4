/*
 * NPC function of type Generic, holding a list of UnionValue entries; the base useBackground
 * always gives it a background.
 */
using game.ai.entity;
using pure.database.structure;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncGeneric_Dll : NpcFuncData {
        public override int funcType => (int) NpcFunc.Generic;

        public UnionValue[] values = new UnionValue[0];
    }
}
