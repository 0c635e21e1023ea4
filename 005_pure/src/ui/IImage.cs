/*
 * Image surface with sprite, override sprite, material, color and enabled state, plus calls that
 * mark its material or vertices dirty.
 */
using UnityEngine;

namespace pure.ui
{
    public interface IImage
    {
        Sprite sprite { get; set; }

        Sprite overrideSprite { get; set; }

        Material material { get; set; }

        Color color { get; set; }

        bool enabled { get; set; }

        void SetMaterialDirty();

        void SetVerticesDirty();
    }
}
