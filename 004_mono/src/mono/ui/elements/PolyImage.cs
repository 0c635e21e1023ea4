using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;

using pure.attributes;
using pure.ui;
using pure.refactor.attributes;

using XLua;

using game.data;

namespace mono.ui.elements {
    /// <summary>
    /// Class is PolyImage while the file is PPolyImage; Lua and prefabs use PolyImage.
    /// </summary>
    [LuaCallCSharp]
    [AddComponentMenu("UI/Poly Image", 35)]
    [ExecuteInEditMode]
    public sealed class PolyImage : PPolyImage_Dll {
    }
}
