using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using pure.attributes;
using pure.native.math;
using pure.refactor.attributes;
using pure.refactor.attributes.logics;

using XLua;

using game.model.map;
using game.mono.ui;
using game.ui;

namespace mono.ui.map {
    /// <summary>
    /// World-level map unit; each of the three unit types wraps its own base class and adds
    /// nothing.
    /// </summary>
    public sealed class WorldMapUnit_World : MapUnitDll_World {
    }

    /// <summary>
    /// Territory-level map unit over MapUnitDll_Territory.
    /// </summary>
    public sealed class WorldMapUnit_Territory : MapUnitDll_Territory {
    }

    /// <summary>
    /// Place-level map unit over MapUnitDll_Place.
    /// </summary>
    public sealed class WorldMapUnit_Place : MapUnitDll_Place {
    }
}
