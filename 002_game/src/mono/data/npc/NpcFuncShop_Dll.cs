/*
 * NPC shop function data with group and observe-mode settings, reporting function type 0.
 */
namespace game.mono.data.npc{
public abstract class NpcFuncShop_Dll:NpcFuncData{
	public int group, observeMode;
	
	public override  int funcType => 0;
}
}
