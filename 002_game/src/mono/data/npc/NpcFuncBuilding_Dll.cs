/*
 * NPC function data of type Building, carrying one integer type value.
 */
namespace game.mono.data.npc {
    public abstract class NpcFuncBuilding_Dll : NpcFuncData {
        public int type;
        public override int funcType =>(int) NpcFunc.Building;
    }
}
