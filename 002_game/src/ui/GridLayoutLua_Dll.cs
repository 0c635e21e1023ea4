using System;
using UnityEngine;
using UnityEngine.Events;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.unity;
using pure.utils.recorder.accessor;
using pure.utils.recorder;
using pure.utils.module;
using XLua;
using game.element;

namespace game.ui
{
    /// <summary>
    /// Alignment layout kept as its own type.
    /// </summary>
    public abstract class GridLayoutLua_Dll : GridLayoutAlign_Dll
    {
    }

}
