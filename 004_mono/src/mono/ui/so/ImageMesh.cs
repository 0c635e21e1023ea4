/*
 * Sealed ImageMesh_Dll subclass that can be created as an asset from Unity's Create menu.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;

namespace mono.ui.so {
    [CreateAssetMenu(menuName = "创建 Sprite Mesh")]
    public sealed class ImageMesh : ImageMesh_Dll {
    }
}
