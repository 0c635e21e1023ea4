/*
 * NPC function of type RandomShop, with a group number.
 */
namespace game.mono.data.npc {
    public abstract class NpcFuncRandomShop_Dll :NpcFuncData {
		public int group;
		public override int funcType => (int) NpcFunc.RandomShop;
	}
}
