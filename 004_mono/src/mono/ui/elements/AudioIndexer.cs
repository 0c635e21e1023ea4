/*
 * Lua-callable sealed subclass of AudioIndexer_Dll, declaring no members.
 */
using UnityEngine;

using XLua;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    public sealed class AudioIndexer : AudioIndexer_Dll {
    }
}
