/*
 * NPC function of type Fields, carrying one integer type value.
 */
using game.ai.entity;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncFieldEntrance_Dll : NpcFuncData {
        public int type;

        public override int funcType => (int) NpcFunc.Fields;
    }
}
