/*
 * Declares three sealed world map unit classes, for World, Territory and Place, each subclassing
 * its matching MapUnitDll base without members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using pure.refactor.attributes;

using XLua;

using game.ui;

namespace mono.ui.map {
    public sealed class WorldMapUnit_World : MapUnitDll_World {
    }

    public sealed class WorldMapUnit_Territory : MapUnitDll_Territory {
    }

    public sealed class WorldMapUnit_Place : MapUnitDll_Place {
    }
}
