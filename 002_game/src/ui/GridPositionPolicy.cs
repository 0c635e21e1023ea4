using game.ai;
using UnityEngine;
using UnityEngine.UI;
using game.ai.entity;
using game.data;
using game.gos.data;
using pure.ui;
using pure.loader;
using UnityEngine.Events;
using CellFade_Dll;
using pure.utils.events.simple;
using game.ai.firefx.impl;
using game.mono.op;
using game.data.bundle;
using pure.lua;
using XLua;

namespace game.ui
{
    /// <summary>
    /// Values follow declaration order, ColumnFirst = 0 and RowFirst = 1, and Lua uses them under
    /// those integers.
    /// </summary>
    [LuaNameSpace]
    public enum GridPositionPolicy
    {
        ColumnFirst,
        RowFirst
    }
}
