/*
 * A serializable NPC bag holding a loot id, a language key, listed items and a cost list.
 */
using System;
using UnityEngine;


namespace game.mono.data.npc {
	[Serializable]
	public class NpcBag {
		/// <summary>
		/// refer to loot excel
		/// </summary>
		public int lootId;
		public int langKey = -1;

		/// <summary>
		/// 指定物品(列表类型)
		/// </summary>
		public NpcItem[] items = new NpcItem[0];

		public NpcItem[] cost = new NpcItem[0];

		/// <summary>
		/// True only when every item has a prefab and none is a Property; an empty item list also
		/// counts as droppable.
		/// </summary>
		public bool canDrop
		{
			get
			{
				foreach (var item in items)
				{
					if(!item.prefab)return false;
					if (item.type == NpcItemType.Property)return false;
				}
				return true;
			}
		}

		public bool isEmpty => items == null || items.Length==0;
	}
}
