using UnityEngine;

using pure.refactor.attributes;

using game;
using game.ui;

namespace mono.ui.map {
    /// <summary>
    /// 方形区域引导
    /// </summary>
    public sealed class MapGuideRange : MapGuideRange_Dll {
    }
}
