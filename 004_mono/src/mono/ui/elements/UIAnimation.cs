using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Profiling;
using UnityEngine.AssetBundles;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;

using XLua;

using pure.algorithm;
using pure.attributes;
using pure.refactor.attributes;

using game;
using game.ui;
using game.mono;
using game.model.ui;

namespace mono.ui.elements {
    /// <summary>
    /// Sealed component over UIAnimation_Dll; all tweening logic is inherited.
    /// </summary>
    public sealed class UIAnimation : game.ui.UIAnimation_Dll {
    }
}
