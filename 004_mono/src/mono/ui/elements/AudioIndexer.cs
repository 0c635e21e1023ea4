using UnityEngine;

using XLua;

using pure.refactor.attributes;
using pure.algorithm;

using game.mono.ui;
using game.ui;

namespace mono.ui.elements {
    /// <summary>
    /// Exposed to Lua; scripts call inherited audio indexing through this type.
    /// </summary>
    [LuaCallCSharp]
    public sealed class AudioIndexer : AudioIndexer_Dll {
    }
}
