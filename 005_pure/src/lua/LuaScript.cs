/*
 * Serializable reference to a function inside a Lua module, resolved through LuaManager on first
 * use and then cached.
 */
namespace pure.lua
{
    using System;
    using UnityEngine;
    using XLua;
    using pure.utils.fileTools;
    using pure.utils.debug;

    [Serializable]
    public class LuaScript
    {
        [refactor.attributes.Asset("lua")]
        public string lua = string.Empty;
        public string funcName = String.Empty;

        LuaTable _table;
        LuaFunction _call;
        /// <summary>
        /// Looks up the module by FileTools.GetFileName of lua, then funcName, logging each
        /// failure. Once _table is set the lookups are skipped, so a missing function keeps
        /// returning false without another log.
        /// </summary>
        public bool TryGet(out LuaTable tb,out LuaFunction call)
        {
            tb = null;
            call = null;
            if (_table == null)
            {
                if (!LuaManager.TryGet(FileTools.GetFileName(this.lua), out _table))
                {
					GlobalLogger.Error($"{this.lua} lost");
					return false;
                }
                if (!_table.TryGet<string, LuaFunction>(this.funcName, out _call))
                {
					GlobalLogger.Error($"{this.lua}.{this.funcName} lost");
					return false;
                }
            }
            tb = _table;
            call = _call;
            return tb != null && _call != null;
        }
    }
}
