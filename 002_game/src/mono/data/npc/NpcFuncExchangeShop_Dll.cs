/*
 * NPC function of type ExchangeShop, naming a loot id and a panel string.
 */
using pure.assetdb;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncExchangeShop_Dll:NpcFuncData {
		public int lootId = -1;
		public string panel;
		public override int funcType => (int)NpcFunc.ExchangeShop;
	}
}
