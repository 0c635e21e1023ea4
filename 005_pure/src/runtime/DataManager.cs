/*
 * Static gateway from C# to table data held in Lua. Once Lua is initialised, it looks up the Lua
 * table named by BRIDGE, caches its readTypeData, findDataByTypeId and containsByTypeId functions,
 * and forwards each query to them.
 */
using XLua;
using pure.lua;

namespace pure.runtime
{
    public static partial class DataManager
    {
        public const string BRIDGE = "BridgeDataManager";

        public static bool dataReady;

        static LuaFunction read_typedata;

        static LuaFunction find_by_typeid;

        static LuaFunction contains_by_typeid;

        /// <summary>
        /// Resolves the functions only on the first call after Lua is initialised; before that it
        /// returns and leaves them null. readTypeData is required and its absence throws, while the
        /// other two are optional.
        /// </summary>
        static void ensure_manager()
        {
            if (!LuaManager.inited)
                return;
            if (read_typedata == null)
            {
                LuaTable luaTable;
                LuaManager.TryGet(BRIDGE, out luaTable);
                if (luaTable == null)
                    throw new System.Exception("BridgeDataManager.lua lost");
                luaTable.Get("readTypeData", out read_typedata);
                if (read_typedata == null)
                    throw new System.Exception("BridgeDataManager.readTypeDta() lost");
                luaTable.TryGet("findDataByTypeId", out find_by_typeid);
                luaTable.TryGet("containsByTypeId", out contains_by_typeid);
            }
        }

        /// <summary>
        /// Reports every table as present without consulting Lua.
        /// </summary>
        public static bool ContainsSheet(string table)
        {
            return true;
        }

        public static TR ReadTypeData<T1, TR>(string table, T1 id, string param) where T1 : System.IComparable
        {
            ensure_manager();
            return read_typedata.Func<string, T1, string, TR>(table, id, param);
        }

        public static object SelectOne<T>(string tableName, T id)
        {
            ensure_manager();
            if (find_by_typeid == null)
                return null;
            return find_by_typeid.Func<string, T, object>(tableName, id);
        }

        public static bool ContainsByTypeId<T>(string tableName, T id)
        {
            ensure_manager();
            // Returns false when containsByTypeId was not found in the bridge table.
            return contains_by_typeid != null && contains_by_typeid.Func<string, T, bool>(tableName, id);
        }

        public static IExcelReader excelReader;
    }
}
