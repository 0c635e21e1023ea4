/*
 * Lists operation codes 0 to 4, from None through LocateEnd, marked LuaCallCSharp and GCOptimize
 * for XLua.
 */
using UnityEngine;
namespace game.ai.entity
{
    using XLua;

    [XLua.LuaCallCSharp]
    [GCOptimize]
    public enum OperationCode
    {

        None = 0,

        Move = 1,

        Fire = 2,

        Locate = 3,

        LocateEnd = 4,

    }

}
