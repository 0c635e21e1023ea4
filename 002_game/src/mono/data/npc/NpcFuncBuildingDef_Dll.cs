/*
 * NPC function data of type BuildingDef, carrying a building id and a level.
 */
namespace game.mono.data.npc {
    public abstract class NpcFuncBuildingDef_Dll : NpcFuncData {
        public int buildingId;
        public int level;

        public override int funcType => (int) NpcFunc.BuildingDef;
    }
}
