using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AssetBundles;

using pure;
using pure.ui;
using pure.attributes;
using pure.logic.data;
using pure.net.http;
using pure.refactor.attributes;

using game.data;
using game.model;
using game.mono.action;

namespace mono.ui.image {
    /// <summary>
    /// Shape wraps ShapeImage_Dll; the attachable name is Shape.
    /// </summary>
    public sealed class Shape : ShapeImage_Dll {        
    }
}
