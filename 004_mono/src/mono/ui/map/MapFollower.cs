using UnityEngine;
using UnityEngine.EventSystems;

using pure.native.math;
using pure.refactor.attributes;

using game;
using game.ui;
using game.model.ui;

namespace mono.ui.map {
    /// <summary>
    /// Class name MapFollower differs from the file and base names; scenes bind to MapFollower.
    /// </summary>
    public sealed class MapFollower : MapFollow_Dll {
    }
}
