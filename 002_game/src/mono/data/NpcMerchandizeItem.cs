/*
 * A serializable goods entry made of a source table, an id and an amount; ToJson writes them under
 * the keys table, data and value, with the table written as its enum integer.
 */
using System;
using pure.lua;
using pure.utils.json;
using UnityEngine;


namespace game.mono.data {
    [Serializable]
    public class NpcMerchandizeItem {
        /// <summary>
        /// The order sets the integers that ToJson writes, Currency 0 and Props 1, so reordering
        /// changes the output.
        /// </summary>
        [LuaNameSpace]
        public enum ItemTable {
            Currency,
            Props,
        }

        public ItemTable type;

        /// <summary>
        ///   Item的Id，货币的Id是物品的数据库Id
        /// </summary>
        public int id;

        /// <summary>
        /// item的数量
        /// </summary>
        public float value;

        public JsonObject ToJson() {
            var r = new JsonObject {
                ["table"] = (int) type,
                ["data"] = id,
                ["value"] = value,
            };
            return r;
        }
    }
}
