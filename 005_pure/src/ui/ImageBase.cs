using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace pure.ui
{
    /// <summary>
    /// The project's image graphic: an Image whose sprite padding and border come through virtual
    /// hooks, so a subclass (DynImage_Dll) can draw a packed copy of the sprite. A simple sprite is
    /// drawn as one quad inset by the padding, with the sprite's outer UVs.
    /// </summary>
    public abstract class ImageBase : Image
    {
        protected virtual Vector4 GetSpritePadding()
        {
            var s = overrideSprite;
            return s == null ? Vector4.zero : DataUtility.GetPadding(s);
        }

        protected virtual Vector4 GetSpriteBorder()
        {
            var s = overrideSprite;
            return s == null ? Vector4.zero : s.border;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var s = overrideSprite;
            if (s == null || type != Type.Simple)
            {
                base.OnPopulateMesh(vh);
                return;
            }
            var r = GetPixelAdjustedRect();
            var size = s.rect.size;
            var padding = GetSpritePadding();
            // Padding is in sprite pixels; it takes the same share of the drawn rect.
            var x0 = r.xMin + (size.x > 0 ? r.width * padding.x / size.x : 0);
            var y0 = r.yMin + (size.y > 0 ? r.height * padding.y / size.y : 0);
            var x1 = r.xMax - (size.x > 0 ? r.width * padding.z / size.x : 0);
            var y1 = r.yMax - (size.y > 0 ? r.height * padding.w / size.y : 0);
            var uv = DataUtility.GetOuterUV(s);
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(x0, y0), c, new Vector2(uv.x, uv.y));
            vh.AddVert(new Vector3(x0, y1), c, new Vector2(uv.x, uv.w));
            vh.AddVert(new Vector3(x1, y1), c, new Vector2(uv.z, uv.w));
            vh.AddVert(new Vector3(x1, y0), c, new Vector2(uv.z, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    /// <summary>
    /// Materials shared by the project's image graphics.
    /// </summary>
    public static class ImageCore
    {
        /// <summary>The material for sprites whose alpha sits in a separate texture.</summary>
        public static Material defaultETC1GraphicMaterial
        {
            get { return Image.defaultETC1GraphicMaterial; }
        }
    }
}
