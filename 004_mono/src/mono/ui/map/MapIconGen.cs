/*
 * Declares three sealed classes, Simple, Lua and Movie, each subclassing the matching
 * MapIconGen_Dll base without members.
 */
using UnityEngine;

using XLua;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.map {
    public sealed class MapIconGen_Simple : MapIconGen_Dll_Simple {
    }

    public sealed class MapIconGen_Lua : MapIconGen_Dll_Lua {
    }

    public sealed class MapIconGen_Movie : MapIconGen_Dll_Movie{
    }
}
