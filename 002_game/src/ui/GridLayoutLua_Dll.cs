/*
 * Empty abstract subclass that takes all of its layout behaviour from GridLayoutAlign_Dll.
 */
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
using XLua;

namespace game.ui
{
    public abstract class GridLayoutLua_Dll : GridLayoutAlign_Dll
    {
    }

}
