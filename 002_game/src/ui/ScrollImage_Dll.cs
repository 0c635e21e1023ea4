/*
 * Draws a pannable, zoomable window onto a sprite as a UI graphic, cut to a rectangle or to a
 * regular polygon that approximates a circle. The setters store shape, pan, zoom and sprite and
 * mark the graphic dirty, and Unity later calls OnPopulateMesh. That method clamps the pan offset,
 * builds vertices whose UVs come from calculate_uv, and caches the outline and triangle indices
 * that GetVertics and GetTriangles copy out for IMeshMask. The caches change only on a rebuild
 * that has a sprite, and raycasts never hit this graphic.
 */
namespace game.ui
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Sprites;
    using System.Collections.Generic;
    using pure.ui;
    using pure.utils.mathTools;

    public abstract class ScrollImage_Dll : Graphic, IImage, ICanvasRaycastFilter, IMeshMask
    {
        /// <summary>
        /// Not marked SerializeField, so zoom starts at 1 again whenever the component is loaded.
        /// </summary>
        private float _zoom = 1;
        [SerializeField] private int _numEdge = 20;
        [SerializeField] private Vector2 _position = Vector2.zero;

        public Vector2 anchor = Vector2.zero;

        public float zoom
        {
            get => _zoom;
            set
            {
                // Skipping equal values avoids a mesh and material rebuild when nothing changed.
                if (_zoom.Equals(value)) return;
                _zoom = value;
                SetVerticesDirty();
                SetMaterialDirty();
                SetAllDirty();
            }
        }

        public int numEdge
        {
            get => _numEdge;
            set
            {
                // Values below 3 are raised to 3, so the round shape is at least a triangle.
                value = value < 3 ? 3 : value;
                if (value == _numEdge) return;
                _numEdge = value;
                SetVerticesDirty();
            }
        }

        public Vector2 position
        {
            get => _position;
            set
            {
                if (_position == value) return;
                _position = value;
                SetVerticesDirty();
            }
        }

        [SerializeField] private float _startAngle;

        public float startAngle
        {
            get => _startAngle;
            set
            {
                // The stored angle always lies in the range 0 to 360.
                value = Mathf.Clamp(value, 0, 360);
                if (value.Equals(_startAngle)) return;
                _startAngle = value;
                SetVerticesDirty();
            }
        }

        [SerializeField] private ImageShape _shape;

        public ImageShape shape
        {
            get => _shape;
            set
            {
                if (_shape == value) return;
                _shape = value;
                SetVerticesDirty();
            }
        }

        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get => _sprite;
            set
            {
                if (_sprite == value) return;
                _sprite = value;
                SetMaterialDirty();
                SetVerticesDirty();
            }
        }

        public Sprite overrideSprite { get; set; }

        public override Material material
        {
            get
            {
                // A material assigned explicitly wins. Otherwise, a sprite with an alpha split
                // texture needs the ETC1 material that samples that second texture.
                if (m_Material) return m_Material;
                return _sprite && _sprite.associatedAlphaSplitTexture != null ? Image.defaultETC1GraphicMaterial : defaultMaterial;
            }
            set { base.material = value; }
        }

        public override Texture mainTexture => _sprite != null ? _sprite.texture : s_WhiteTexture;

        private Vector3[] _contours;
        public void GetVertics(List<Vector3> contours)
        {
            // Before the first mesh build with a sprite, the outline is null and nothing is added.
            if (_contours != null) contours.AddRange(_contours);
        }

        private List<int> _triangles = new List<int>();

        public void GetTriangles(List<int> to)
        {
            to.AddRange(_triangles);
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();

            if (!_sprite) return;

            var rL = GetPixelAdjustedRect();

            var rect = new Vector4(rL.x, rL.y, rL.xMax, rL.yMax);

            var uv = DataUtility.GetOuterUV(sprite);
            var orgRect = sprite.rect;

            // Only width and height are scaled, so xMax becomes x + width * zoom while x stays the
            // same.
            orgRect.size *= _zoom;

            var uvRect = new Rect(uv.x, uv.y, uv.z - uv.x, uv.w - uv.y);

            var vectorTrans = rL.size;

            vectorTrans.x *= anchor.x;
            vectorTrans.y *= anchor.y;

            // The anchor shifts the pan by a fraction of the rect size. For a 100x50 rect, anchor
            // (0.5, 0.5) and position (200, 100), imagePos is (150, 75).
            Vector3 imagePos = _position - vectorTrans;

            // The offset is kept between 0 and the zoomed sprite extent minus the rect size. For a
            // 256x256 sprite rect at zoom 1 and a 100-wide rect, x is capped at 156, so 150 stays
            // unchanged.
            if (imagePos.x < 0) imagePos.x = 0;
            if (imagePos.x > orgRect.xMax - rL.width) imagePos.x = orgRect.xMax - rL.width;

            if (imagePos.y < 0) imagePos.y = 0;
            if (imagePos.y > orgRect.yMax - rL.height) imagePos.y = orgRect.yMax - rL.height;

            switch (shape)
            {
                case ImageShape.Rect:
                case ImageShape.RoundRect:
                    // These are shared static buffers, and this code writes indices 0 to 3 of
                    // each.
                    Vector3[] points = VectorMath.verts;
                    UIVertex[] vertex = VectorMath.vertex;

                    points[0] = new Vector3(rect.x, rect.y);
                    points[1] = new Vector3(rect.x, rect.w);
                    points[2] = new Vector3(rect.z, rect.w);
                    points[3] = new Vector3(rect.z, rect.y);

                    for (var i = 0; i < 4; i++)
                    {
                        vertex[i].position = points[i];
                        vertex[i].uv0 = calculate_uv(rL, imagePos, points[i], orgRect, uvRect);

                        vertex[i].color = color;
                    }

                    toFill.AddUIVertexQuad(vertex);
                    // The points are copied into a new array because the shared buffer may be
                    // overwritten by the next mesh build.
                    _contours = new Vector3[] { points[0], points[1], points[2], points[3] };
                    _triangles.Clear();
                    _triangles.AddRange(new[] { 0, 1, 2, 2, 3, 0 });
                    break;
                case ImageShape.Round:
                    var radianPerEdge = Mathf.PI * 2 / numEdge;

                    var center = rL.position + rL.size * 0.5f;

                    // Half the longer side is used, so the circle covers the whole rect and
                    // extends past the shorter sides.
                    var radius = rL.width > rL.height ? rL.width : rL.height;
                    radius *= 0.5f;
                    // Outline and triangles are rebuilt here for the circle; the rectangular
                    // shapes set their own in their branch.
                    _contours = new Vector3[numEdge + 1];
                    _triangles.Clear();
                    // This builds numEdge + 1 rim vertices. The last one, at 2π, lands on the same
                    // spot as the first.
                    for (int i = 0; i <= numEdge; i++)
                    {
                        var radian = radianPerEdge * i;
                        // The x coordinate comes from the cosine, so vertex 0 sits directly right
                        // of the center.
                        float sin = Mathf.Cos(radian);
                        float cos = Mathf.Sin(radian);

                        var pos = new Vector3(center.x + sin * radius, center.y + cos * radius, 0);

                        var uvT = calculate_uv(rL, imagePos, pos, orgRect, uvRect);

                        toFill.AddVert(pos, color, uvT);
                        if (i >= 1)
                        {
                            // The fan is anchored at rim vertex 0 rather than at the center, and
                            // each step joins it to the two newest rim vertices.
                            toFill.AddTriangle(0, i, i - 1);
                            _triangles.Add(0);
                            _triangles.Add(i);
                            _triangles.Add(i - 1);
                        }

                        _contours[i] = pos;
                    }

                    // This closes the fan between the last rim vertex and vertex 1.
                    toFill.AddTriangle(0, numEdge, 1);
                    _triangles.Add(0);
                    _triangles.Add(numEdge);
                    _triangles.Add(1);

                    break;
            }
        }


        private static Vector2 calculate_uv(Rect transformRect, Vector3 offset, Vector3 pos, Rect imageRect, Rect uvR)
        {
            // The point is made relative to the rect's lower left corner and shifted by the
            // clamped pan offset. It is then mapped through the zoomed sprite rect into the
            // sprite's UV rect.
            pos = new Vector3(pos.x - transformRect.x, pos.y - transformRect.y) + offset;

            return GraphicTools.TransferUV(pos, imageRect, uvR);
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // Returning false filters this graphic out of every canvas raycast, so pointer events
            // pass through it.
            return false;
        }

        protected override void UpdateMaterial()
        {
            base.UpdateMaterial();

            // Without a sprite, any alpha texture set earlier is cleared. With a sprite, the alpha
            // texture is set only when the sprite has one.
            if (!sprite)
            {
                canvasRenderer.SetAlphaTexture(null);
                return;
            }

            var t = sprite.associatedAlphaSplitTexture;

            if (!t) return;

            canvasRenderer.SetAlphaTexture(t);
        }

        /// <summary>
        /// This forwards to Behaviour.enabled so IImage users can toggle the component.
        /// </summary>
        bool IImage.enabled
        {
            get => base.enabled;
            set => base.enabled = value;
        }

        Transform IMeshMask.transform => base.transform;
    }
}
