/*
 * Lua-exposed grid fill order: ColumnFirst = 0, RowFirst = 1 in declaration order.
 */
using game.ai;
using UnityEngine;
using UnityEngine.UI;
using game.ai.entity;
using pure.ui;
using UnityEngine.Events;
using pure.utils.events.simple;
using pure.lua;
using XLua;

namespace game.ui
{
    [LuaNameSpace]
    public enum GridPositionPolicy
    {
        ColumnFirst,
        RowFirst
    }
}
