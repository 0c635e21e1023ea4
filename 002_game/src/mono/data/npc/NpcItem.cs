/*
 * A serializable NPC item that is also exposed to Lua; itemType returns its enum kind as an
 * integer, and value and numGroup default to 1.
 */
using System;
using pure.refactor.attributes;
using UnityEngine;
using XLua;

namespace game.mono.data.npc {
    [Serializable]
    [LuaCallCSharp]
    public class NpcItem {
        [EnumDescriptor]
        public NpcItemType type;
        public int itemType => (int) type;
        public int id;
        // 物品Model
        public GameObject prefab;
        public int value = 1;
        public int numGroup = 1;
    }
}
