/*
 * NPC function of type Forge, with a group number.
 */
namespace game.mono.data.npc {
    public abstract class NpcFuncForge_Dll : NpcFuncData{
        public int group;
        public override int funcType => (int) NpcFunc.Forge;
    }
}
