/*
 * Draws one UI graphic from an OversizeSprite_Dll asset, which supplies a shared texture size, a
 * main sprite and an array of piece sprites, each with its own rect. OnPopulateMesh adds one quad
 * for each piece whose bit is set in the render mask. GetDrawingDimensions and get_padding place
 * each quad by the piece's rect and sprite padding inside the shared texture size, then map that
 * into the pixel-adjusted rect, optionally fitted to the texture's aspect. The main sprite alone
 * decides texture, material, alpha texture and pixelsPerUnit, and layout reports the texture size
 * divided by pixelsPerUnit. The int, Color and string value fields set the mask, the tint, or load
 * a sprite set by file name.
 */
using pure.assetdb;
using pure.utils.debug;
using pure.utils.fileTools;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Sprites;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace pure.ui
{
    /// <summary>
    /// 大图
    /// </summary>
    public abstract class OversizeImage_Dll : MaskableGraphic, IUIElement, ILayoutElement, ICanvasRaycastFilter, IValueField<Color>, IValueField<int>, IValueField<string>
    {
        /// <summary>
        /// Source of textureSize, mainSprite and the piece array; when it is missing the mesh is
        /// left empty and preferred sizes are 0.
        /// </summary>
        [SerializeField] private OversizeSprite_Dll _sprites;
        [SerializeField] private bool _preserveAspect = true;
        /// <summary>
        /// Bit i enables element i of the piece array; the default -1 has every bit set, so every
        /// piece is drawn.
        /// </summary>
        [SerializeField] private int _renderMask = -1;
        /// <summary>
        /// Path resolved by the last string SetValue; it is compared there to skip reloading the
        /// same path, and it is returned by the string GetValue.
        /// </summary>
        private String _file;
        public bool preserveAspect
        {
            get { return _preserveAspect; }
            set
            {
                if (_preserveAspect == value)
                    return;
                _preserveAspect = value;
                // Aspect fitting only moves vertex positions, so only the vertices are rebuilt.
                SetVerticesDirty();
            }
        }
        public OversizeSprite_Dll sprites
        {
            get { return _sprites; }
            set
            {
                if (_sprites == value) return;
                _sprites = value;
                // A new asset can change texture, material and mesh, so everything is marked
                // dirty.
                SetAllDirty();
            }
        }

        public Sprite sprite
        {
            get
            {
                if (!_sprites)
                    return null;
                // Only the main sprite is returned here; the mesh takes its UVs from each piece's
                // own sprite.
                return _sprites.mainSprite;
            }
        }
        public int renderMask
        {
            get { return _renderMask; }
            set
            {
                if (_renderMask == value)
                    return;
                _renderMask = value;
                SetVerticesDirty();
            }
        }
        

        public override Material material
        {
            get
            {
                if (m_Material)
                    return m_Material;

                // If the main sprite has an alpha split texture, the ETC1 material is used so that
                // alpha can come from the separate texture that UpdateMaterial hands to the canvas
                // renderer.
                if (sprite && sprite.associatedAlphaSplitTexture != null)
                    return Image.defaultETC1GraphicMaterial;

                return defaultMaterial;
            }
            set { base.material = value; }
        }
        public override Texture mainTexture
        {
            get { return sprite == null ? s_WhiteTexture : sprite.texture; }
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (!_sprites)
                return;

            var sourceSprites = _sprites.sprites;
            var index = 0;
            // index counts only drawn quads, so vertex indices stay contiguous; e.g. mask 0b101
            // with three pieces draws pieces 0 and 2 as quads 0 and 1, using vertices 0-3 and 4-7.
            for (var i = 0; i < sourceSprites.Length; ++i)
            {
                if ((_renderMask & (1 << i)) == 0)
                    continue;
                gen_sprite(index++, toFill, sourceSprites[i], _preserveAspect);
            }
        }
        

        /// <summary>
        /// Adds four vertices in the order bottom-left, top-left, top-right, bottom-right, with UVs
        /// from the piece sprite's outer UV; a piece with no sprite gets all-zero UVs.
        /// </summary>
        private void gen_sprite(int quad, VertexHelper vh, OversizeSprite_Dll.Info info, Boolean keepAspect)
        {
            var dimensions = GetDrawingDimensions(info, keepAspect);

            var sprite = info.sprite;
            var uv_outer = sprite ? DataUtility.GetOuterUV(sprite) : Vector4.zero;
            var color32 = color;

            vh.AddVert(new Vector3(dimensions.x , dimensions.y), color32, new Vector2(uv_outer.x, uv_outer.y));
            vh.AddVert(new Vector3(dimensions.x , dimensions.w ), color32, new Vector2(uv_outer.x, uv_outer.w));
            vh.AddVert(new Vector3(dimensions.z , dimensions.w ), color32, new Vector2(uv_outer.z, uv_outer.w));
            vh.AddVert(new Vector3(dimensions.z , dimensions.y), color32, new Vector2(uv_outer.z, uv_outer.y));

            // Each quad adds four vertices, so quad * 4 is its first vertex; this depends on
            // toFill having been cleared and on quads being added in order.
            int i = quad << 2;
            vh.AddTriangle(i, i + 1, i + 2);
            vh.AddTriangle(i + 2, i + 3, i);
            
        }

        /// <summary>
        /// Returns (xMin, yMin, xMax, yMax) in local space: the piece's padding is turned into
        /// fractions of the texture size, and those fractions are mapped into the drawing rect.
        /// </summary>
        private Vector4 GetDrawingDimensions(OversizeSprite_Dll.Info info, Boolean keepAspect)
        { 
            var textureSize = _sprites.textureSize;
            var padding = get_padding(info);

            // Fractions for left, bottom, right and top; e.g. padding (1024, 512, 0, 0) on a
            // 2048x1024 texture gives (0.5, 0.5, 1, 1).
            var uv_inner = new Vector4(padding.x / textureSize.x, padding.y / textureSize.y, (textureSize.x - padding.z) / textureSize.x, (textureSize.y - padding.w) / textureSize.y); 

            //计算尺寸
            
            var size = GetPixelAdjustedRect(); 

            // The whole texture's aspect is used, not the piece's, so all pieces shrink together.
            // The spare space is split by pivot; e.g. a 2:1 texture in a 100x100 rect gives height
            // 50, and with pivot y 0.5 the rect moves up by 25.
            if (keepAspect && textureSize.sqrMagnitude > 0.0)
            {
                var aspectRatio = textureSize.x / textureSize.y;
                var rectAspect = size.width / size.height;

                if (aspectRatio > rectAspect)
                {
                    var oldHeight = size.height;
                    size.height = size.width * (1.0f / aspectRatio);
                    size.y += (oldHeight - size.height) * rectTransform.pivot.y;
                }
                else
                {
                    var oldWidth = size.width;
                    size.width = size.height * aspectRatio;
                    size.x += (oldWidth - size.width) * rectTransform.pivot.x;
                }
            }
            // Continuing the example, fractions (0.5, 0.5, 1, 1) in a 200x100 rect starting at
            // (-100, -50) give x from 0 to 100 and y from 0 to 50.
            uv_inner = new Vector4(
                size.x + size.width * uv_inner.x,
                size.y + size.height * uv_inner.y,
                size.x + size.width * uv_inner.z,
                size.y + size.height * uv_inner.w
            );
            return uv_inner;
        }

        /// <summary>
        /// Returns the pixel distance from each texture edge to the piece as (left, bottom, right,
        /// top), with the sprite's own padding added on the left and bottom and subtracted on the
        /// right and top.
        /// </summary>
        private Vector4 get_padding(OversizeSprite_Dll.Info info)
        {
            var sprite = info.sprite;
            var textureSize = _sprites.textureSize; 

            Vector4 padding; 
            {
                var tPadding = sprite ? DataUtility.GetPadding(sprite) : Vector4.zero;
                var rect = info.rect;
                // Flips the rect so its y counts from the bottom edge. Because Rect keeps its
                // height when y changes, yMax also moves. E.g. rect (1024, 0, 1024, 512) in a
                // 2048x1024 texture, with no sprite padding, gives padding (1024, 512, 0, 0).
                rect.y = textureSize.y - rect.yMax;
                padding.x = rect.x+tPadding.x;
                padding.y = rect.y+tPadding.y;
                padding.z = textureSize.x - rect.xMax - tPadding.z;
                padding.w = textureSize.y - rect.yMax - tPadding.w;
            }
            return padding;
        }






        /// <summary>
        /// Accepts any screen point that projects onto the rect's plane; neither the rect bounds
        /// nor sprite alpha is tested.
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            Vector2 local;
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out local);
        }

        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
         
        /// <summary>
        /// Ratio of the main sprite's pixels per unit to the canvas reference, each defaulting to
        /// 100; e.g. a sprite at 200 on a canvas at 100 gives 2, so a 2048-wide texture prefers a
        /// width of 1024.
        /// </summary>
        public float pixelsPerUnit
        {
            get
            {
                var spritePixelsPerUnit = 100f;
                if (sprite)
                    spritePixelsPerUnit = sprite.pixelsPerUnit;

                var referencePixelsPerUnit = 100f;
                if (canvas)
                    referencePixelsPerUnit = canvas.referencePixelsPerUnit;

                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        protected override void UpdateMaterial()
        {
            base.UpdateMaterial();

            // With no main sprite, any earlier alpha texture is cleared from the renderer.
            if (sprite == null)
            {
                canvasRenderer.SetAlphaTexture(null);
                return;
            }

            var alphaTex = sprite.associatedAlphaSplitTexture;
            canvasRenderer.SetAlphaTexture(alphaTex != null ? alphaTex : null);
        }

        #region 自动宽度
        public float minWidth
        {
            get
            {
                return 0f;
            }
        }
        public float preferredWidth
        {
            get
            {
                if (!_sprites)
                    return 0f;
                return _sprites.textureSize.x / pixelsPerUnit;
            }
        }
        public float flexibleWidth
        {
            get
            {
                // -1 means this element adds no flexible size in either axis.
                return -1f;
            }
        }

        public float minHeight
        {
            get
            {
                return 0f;
            }
        }
        public float preferredHeight
        {
            get
            {
                if (!_sprites)
                    return 0f;
                return _sprites.textureSize.y / pixelsPerUnit;
            }
        }
        public float flexibleHeight
        {
            get
            {
                return -1f;
            }
        }
        public int layoutPriority
        {
            get
            {
                return 0;
            }
        }
        #endregion
        /// <summary>
        /// Goes through the renderMask property, so an unchanged mask does not rebuild the mesh.
        /// </summary>
        void IValueField<int>.SetValue(Int32 val)
        {
            renderMask = val;
        }
        Int32 IValueField<int>.GetValue()
        {
            return _renderMask;
        }

        void IValueField<Color>.SetValue(Color val)
        {
            color = val;
        }

        Color IValueField<Color>.GetValue()
        {
            return color;
        }

        /// <summary>
        /// If a LangOversizeImage_Dll sits on the same object, the value is handed to it unchanged.
        /// Otherwise the name is resolved to a path, and an unchanged path returns early. The asset
        /// is loaded with scene life, and a result that is not an OversizeSprite_Dll is logged and
        /// leaves _sprites null, which empties the mesh.
        /// </summary>
        void IValueField<string>.SetValue(string val)
        {
            var lang = GetComponent<LangOversizeImage_Dll>();
            if (lang)
            {
                lang.SetValue(val);
                return;
            }
            
            string file;
            FileNameToPath.Find<Asset_UnityAsset>(val, out file);
            if (file == _file)
                return;
            _file = file;
            var item = AssetUtils.Read<ScriptableObject>(_file, AssetLife.SceneLife) as OversizeSprite_Dll;
            if (!item)
                GlobalLogger.Error(String.Format("{0} is not overize sprite", val));
            // The field is set directly, bypassing the sprites setter, so SetAllDirty is called
            // here instead.
            _sprites = item;
            SetAllDirty();
        }

        String IValueField<string>.GetValue()
        {
            return _file;
        }
        #region IUIElement
        

        /// <summary>
        /// Explicit forwards to the component's own name and transform.
        /// </summary>
        String IUIElement.name
        {
            get
            {
                return base.name;
            }
        }
        Transform IUIElement.transform
        {
            get
            {
                return base.transform;
            }
        }
        #endregion 
    }
}
