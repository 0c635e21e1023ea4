/*
 * NPC function of type MagicBox, linking a rebirth plot, a call plot and an integer type.
 */
using game.ai.entity;
using game.mono.mono;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncMagicBox_Dll :NpcFuncData {
        public Plot_Dll rebirth;
        public Plot_Dll call;
        public int type;

        public override int funcType => (int) NpcFunc.MagicBox;
    }
}
