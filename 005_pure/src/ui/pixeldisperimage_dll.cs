/*
 * Draws a sprite as a grid of separate quads for a custom shader. rebuild slices the sprite into
 * cells of pixels.x by pixels.y source pixels. It gives every quad uv0 into the sprite and a uv1
 * holding that cell's normalised grid position. UpdateGeometry uploads the result and regenerates
 * it only after something has marked the mesh dirty. The material is created on first use from
 * shader and given the sprite texture, an optional split alpha, and the mask and gradient
 * textures. update_material pushes ratio, distance and the two colours tinted by the graphic
 * colour, and also runs when animation changes properties. Layout sizes come from the sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace pure.ui
{
    [RequireComponent(typeof(CanvasRenderer))]
    [ExecuteInEditMode]
    public abstract class PixelDisperImage_Dll : MaskableGraphic, IImage, IUIElement, ILayoutElement, ICanvasRaycastFilter
    {
        [SerializeField]
        private Sprite _sprite;
        public Shader shader;
        public Texture2D mask;
        public Texture2D gradient;
        /// <summary>
        /// Source pixels per cell horizontally and vertically, truncated to int when used; a zero
        /// in either axis leaves the mesh empty.
        /// </summary>
        public Vector2 pixels = new Vector2(2, 2);

        [Range(0, 1)]
        public float ratio;

        /// <summary>
        /// Passed to the material as _Distance; beginColor and endColor are sent multiplied by the
        /// graphic colour.
        /// </summary>
        public Vector2 distance = new Vector2(100, 0);
        public Color beginColor = Color.white;
        public Color endColor = Color.white;

        [SerializeField]
        private bool _preserveAspect = true;

        /// <summary>
        /// Created lazily in set_material; the material setter ignores assignments, so the graphic
        /// always reports this instance.
        /// </summary>
        private Material _material;

        /// <summary>
        /// The mesh is rebuilt only while this is set; Awake and every vertex-dirty mark set it
        /// (sprite, preserveAspect, a resize, SetVerticesDirty after a pixels change).
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Mesh buffers kept between rebuilds; rebuild fills them in step, four vertices and six
        /// indices per cell.
        /// </summary>
        private List<Vector3> _vertices = new List<Vector3>();
        private List<Vector2> _uvs0 = new List<Vector2>();
        private List<Vector2> _uvs1 = new List<Vector2>();
        private List<int> _indices = new List<int>();

        public Sprite sprite
        {
            get { return _sprite; }
            set
            {
                if (_sprite != value)
                {
                    _sprite = value;
                    _dirty = true;
                    SetAllDirty();
                }
            }
        }

        public Sprite overrideSprite
        {
            get;
            set;
        }

        public bool preserveAspect
        {
            get { return _preserveAspect; }
            set
            {
                if (_preserveAspect != value)
                {
                    _preserveAspect = value;
                    _dirty = true;
                    SetVerticesDirty();
                }
            }
        }

        public override Material material
        {
            get { return _material; }
            set { }
        }

        public override Texture mainTexture
        {
            get
            {
                // Without a sprite the graphic falls back to the shared white texture.
                if (!sprite)
                {
                    return s_WhiteTexture;
                }

                return sprite.texture;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _dirty = true;
            // The shader reads uv1, so the canvas must pass extra texture channels. They are added
            // to the channels the canvas already passes for its other graphics.
            canvas.additionalShaderChannels |= AdditionalCanvasShaderChannels.TexCoord1 | AdditionalCanvasShaderChannels.TexCoord2;
        }

        public override void SetVerticesDirty()
        {
            _dirty = true;
            base.SetVerticesDirty();
        }

        protected override void UpdateGeometry()
        {
            // Replaces the base mesh generation: the lists are written straight into workerMesh,
            // which is how the uv1 channel reaches the shader.
            rebuild();

            // An empty result (no sprite, a zero pixels axis, or too many cells) clears the
            // renderer instead of uploading an empty mesh.
            if (_vertices.Count > 0)
            {
                workerMesh.Clear();
                workerMesh.SetVertices(_vertices);
                workerMesh.SetUVs(0, _uvs0);
                workerMesh.SetUVs(1, _uvs1);
                workerMesh.SetIndices(_indices.ToArray(), MeshTopology.Triangles, 0);
                canvasRenderer.SetMesh(workerMesh);
            }
            else
            {
                canvasRenderer.Clear();
            }
        }

        protected override void OnDidApplyAnimationProperties()
        {
            // Animated public fields such as ratio or the colours reach the material only through
            // this call.
            update_material();
        }

        private void clear_vertex()
        {
            _indices.Clear();
            _vertices.Clear();
            _uvs0.Clear();
            _uvs1.Clear();
        }

        // 重构网格
        private void rebuild()
        {
            // When not dirty the previous lists are kept, and UpdateGeometry uploads them again
            // unchanged.
            if (!_dirty)
            {
                return;
            }

            _dirty = false;

            clear_vertex();

            if (!sprite)
            {
                return;
            }

            // 计算投影尺寸
            var dimensions = sprite ? UnityEngine.Sprites.DataUtility.GetOuterUV(sprite) : Vector4.zero;
            var border = get_dimensions(_preserveAspect);
            // 算出反复颇频次，不使用像素都定
            var row_reper = (int)pixels.x;
            var col_reper = (int)pixels.y;

            if (col_reper == 0 || row_reper == 0)
            {
                return;
            }

            // Grid size is the sprite size divided by the cell size, truncated. For example, a
            // 200×100 sprite with pixels (2,2) gives 100 by 50 cells: 5000 quads, 20000 vertices
            // and 30000 indices.
            var width = (int)(sprite.rect.width / row_reper);
            var height = (int)(sprite.rect.height / col_reper);

            // Capping at 16000 cells keeps the mesh at no more than 64000 vertices, under the
            // 65535 a mesh with 16-bit indices can address; a larger grid is logged and drawn
            // empty.
            if (width * height > 16000)
            {
                Debug.LogError(String.Format("mesh overside :{0}", width * height));
                return;
            }

            // 步长
            var unitSizeV = new Vector2((border.z - border.x) / width, (border.w - border.y) / height);
            var unitSizeT = new Vector2((dimensions.z - dimensions.x) / width, (dimensions.w - dimensions.y) / height);
            var unitSizeM = new Vector2(1f / width, 1f / height);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // v0 is the cell's lower corner and v1 its upper corner, in local space and
                    // texture space alike.
                    var v0 = new Vector2(border.x + unitSizeV.x * x, border.y + unitSizeV.y * y);
                    var v1 = new Vector2(border.x + unitSizeV.x * (x + 1), border.y + unitSizeV.y * (y + 1));
                    var t0 = new Vector2(dimensions.x + unitSizeT.x * x, dimensions.y + unitSizeT.y * y);
                    var t1 = new Vector2(dimensions.x + unitSizeT.x * (x + 1), dimensions.y + unitSizeT.y * (y + 1));

                    // 构建四边形
                    _vertices.Add(new Vector3(v0.x, v0.y));
                    _uvs0.Add(new Vector2(t0.x, t0.y));


                    _vertices.Add(new Vector3(v0.x, v1.y));
                    _uvs0.Add(new Vector2(t0.x, t1.y));

                    _vertices.Add(new Vector3(v1.x, v1.y));
                    _uvs0.Add(new Vector2(t1.x, t1.y));

                    _vertices.Add(new Vector3(v1.x, v0.y));
                    _uvs0.Add(new Vector2(t1.x, t0.y));

                    // All four corners get the same uv1, the cell's lower corner in 0–1 grid
                    // space, so the shader sees one value per cell. For example, column 25 of 100
                    // and row 10 of 50 give (0.25, 0.2).
                    var uv1 = new Vector2(unitSizeM.x * x, unitSizeM.y * y);
                    _uvs1.Add(uv1);
                    _uvs1.Add(uv1);
                    _uvs1.Add(uv1);
                    _uvs1.Add(uv1);

                    // Cells are added row by row, four vertices each, so this is the cell's first
                    // vertex; triangles (0,1,2) and (2,3,0) cover the quad.
                    var idx = (y * width + x) * 4;
                    _indices.Add(idx);
                    _indices.Add(idx + 1);
                    _indices.Add(idx + 2);
                    _indices.Add(idx + 2);
                    _indices.Add(idx + 3);
                    _indices.Add(idx);
                }
            }
        }

        private void set_material()
        {
            // Nothing is created or updated without a sprite; the material is built from shader on
            // the first call that has one.
            if (!sprite)
            {
                return;
            }
            if (!_material)
            {
                _material = new Material(shader) { name = "__PIXEL_DISPER_MATERIAL__" };
                material = _material;
            }

            _material.SetTexture("_MainTex", sprite.texture);

            var alpha = sprite.associatedAlphaSplitTexture;
            // The SPRITE_ETC1 keyword is switched on exactly when the sprite has a split alpha
            // texture and _AlphaTex is set.
            if (alpha)
            {
                _material.SetTexture("_AlphaTex", alpha);
                _material.EnableKeyword("SPRITE_ETC1");
            }
            else
            {
                _material.DisableKeyword("SPRITE_ETC1");
            }

            _material.SetTexture("_Mask", mask);
            _material.SetTexture("_Gradient", gradient);
            update_material();
        }

        private void update_material()
        {
            if (!_material)
            {
                return;
            }
            _material.SetFloat("_Ratio", ratio);
            // Both colours are multiplied by the graphic colour. For example, a white beginColor
            // with a half-alpha graphic colour sends _Color at half alpha.
            _material.SetColor("_Color", beginColor * color);
            _material.SetColor("_DstColor", endColor * color);
            _material.SetVector("_Distance", distance);
        }


        public void CalculateLayoutInputHorizontal()
        {
        }

        public void CalculateLayoutInputVertical()
        {
        }

        public float pixelsPerUnit
        {
            get
            {
                var spritePixelsPerUnit = 100f;
                if (sprite)
                {
                    spritePixelsPerUnit = sprite.pixelsPerUnit;
                }

                var referencePixelsPerUnit = 100f;
                if (canvas)
                {
                    referencePixelsPerUnit = canvas.referencePixelsPerUnit;
                }

                // Example: a sprite at 200 pixels per unit on a canvas at 100 gives 2, so the
                // preferred size is half the sprite size.
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        protected override void UpdateMaterial()
        {
            if (sprite)
            {
                // Runs whenever the material is marked dirty, so sprite and texture changes are
                // pushed again before the base class applies the material.
                set_material();

                var alpha = sprite.associatedAlphaSplitTexture;
                if (alpha)
                {
                    canvasRenderer.SetAlphaTexture(alpha);
                }
            }
            else
            {
                // Without a sprite any previous alpha texture on the renderer is cleared.
                canvasRenderer.SetAlphaTexture(null);
            }

            base.UpdateMaterial();
        }

        public float minWidth
        {
            get { return 0; }
        }

        public float preferredWidth
        {
            get
            {
                if (!sprite)
                {
                    return 0;
                }

                // For example, a 200-pixel-wide sprite with pixelsPerUnit 2 prefers a width of
                // 100.
                return sprite.rect.width / pixelsPerUnit;
            }
        }

        public float flexibleWidth
        {
            // −1 tells the layout system that no flexible width is requested.
            get { return -1; }
        }

        public float minHeight
        {
            get { return 0; }
        }

        public float preferredHeight
        {
            get
            {
                if (!sprite)
                {
                    return 0;
                }

                return sprite.rect.height / pixelsPerUnit;
            }
        }

        public float flexibleHeight
        {
            get { return -1; }
        }

        public int layoutPriority
        {
            get { return 0; }
        }

        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            if (!sprite)
            {
                // Without a sprite every hit is accepted.
                return true;
            }

            Vector2 local;
            // The result only reports whether the screen point projects onto the rectangle's
            // plane; it does not check the point against the rectangle's bounds or the sprite's
            // pixels.
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out local);
        }

        private Vector4 get_dimensions(bool shouldPreserveAspect)
        {
            var padding = sprite ? UnityEngine.Sprites.DataUtility.GetPadding(sprite) : Vector4.zero;
            var size = sprite ? new Vector2(sprite.rect.width, sprite.rect.height) : Vector2.zero;

            var rect = GetPixelAdjustedRect();
            var spriteW = Mathf.RoundToInt(size.x);
            var spriteH = Mathf.RoundToInt(size.y);

            // Padding is turned into fractions of the sprite size. For example, a 100-pixel-wide
            // sprite with 10 pixels of left padding and 5 of right gives x 0.1 and z 0.95.
            var dimensions = new Vector4(padding.x / spriteW, padding.y / spriteH, (spriteW - padding.z) / spriteW, (spriteH - padding.w) / spriteH);
            if (shouldPreserveAspect && size.sqrMagnitude > 0.0)
            {
                var spriteRatio = size.x / size.y;
                var rectRatio = rect.width / rect.height;

                // The side the sprite overflows is shrunk to keep its ratio and shifted by the
                // pivot. For example, a 200×100 sprite in a 100×100 rect gets height 50, moved up
                // 25 with pivot y 0.5 so it stays centred.
                if (spriteRatio > rectRatio)
                {
                    var oldHeight = rect.height;
                    rect.height = rect.width * (1.0f / spriteRatio);
                    rect.y += (oldHeight - rect.height) * rectTransform.pivot.y;
                }
                else
                {
                    var oldWidth = rect.width;
                    rect.width = rect.height * spriteRatio;
                    rect.x += (oldWidth - rect.width) * rectTransform.pivot.x;
                }
            }

            // 返回顶点
            return new Vector4(rect.x + rect.width * dimensions.x, rect.y + rect.height * dimensions.y, rect.x + rect.width * dimensions.z, rect.y + rect.height * dimensions.w);
        }

        #region IImage
        bool IImage.enabled
        {
            // IImage.enabled maps straight to the component's enabled flag, which PIcon_Dll
            // toggles.
            get { return enabled; }
            set { enabled = value; }
        }
        String IUIElement.name { get { return base.name; } }
        Transform IUIElement.transform { get { return base.transform; } }
        #endregion
    }
}
