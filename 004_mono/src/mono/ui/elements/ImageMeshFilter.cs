/*
 * Declares ImageMeshEditor and ImageMeshFilter, sealed subclasses of their matching _Dll bases,
 * both without members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
    public sealed class ImageMeshEditor : ImageMeshEditor_Dll {
    }
    public sealed class ImageMeshFilter : ImageMeshFilter_Dll {
    }
}
