/*
 * Draws destination guidance on the minimap. MapGuidePath_Dll is a UI Graphic that, on a throttled
 * tick, asks the followed entity's nav scene for a path to the Map guide location and stores the
 * result in _paths. Its OnPopulateMesh then converts each path point to map coordinates through
 * the parent MapControl_Dll and emits one textured quad per segment, clipped to the rect or to its
 * inscribed circle. MapGuideRange_Dll decides from configured ranges whether a guide is shown and
 * whether a position counts as arrived. MapGuideSymbol_Dll places a marker at the destination on
 * each tick, pinned to the map edge when it falls outside, and MapLabel_Dll waits for the scene
 * root before showing its name sprite.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.machine.action.htask;
using game.manager;
using game.mono.range;
using pure;
using pure.lua;
using pure.physic;
using pure.ticker;
using pure.ui;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace game.ui {
    public abstract class MapGuidePath_Dll :  Graphic, ILayoutElement, IMapControl,ITicker
    {
        /// <summary>
        /// Half of the drawn band width: the segment normal is scaled by this value and then both
        /// added and subtracted, so 10 gives a 20-unit strip. Data serialized under the field name
        /// width still loads into this field.
        /// </summary>
        [FormerlySerializedAs("width")] [SerializeField] private float       _thickness = 10;
        /// <summary>
        /// Chooses clipping in OnPopulateMesh: Circle clips to the inscribed circle, Rect clips to
        /// the rect, and any other value draws segments unclipped.
        /// </summary>
        public ImageShape          shape      = ImageShape.Rect;

        /// <summary>
        /// Minimum gap between path queries in Tick, in the same units as the now argument.
        /// </summary>
        public float interval   = 1f;
        /// <summary>
        /// Distance the entity must move since the last query, measured after ToVec2 and compared
        /// squared, before the path to an unchanged destination is requested again.
        /// </summary>
        public float threshold = 1;
        /// <summary>
        /// When the entity is closer than this to the destination, no path is requested and any
        /// drawn path is cleared.
        /// </summary>
        public float minDistance = 10;

        private        Vector2      _offset;

        /// <summary>
        /// Subtracted from every converted map point in OnPopulateMesh, so changing it rebuilds the
        /// mesh.
        /// </summary>
        public Vector2 offset {
            get => _offset;
            set {
                if (_offset != value) {
                    _offset = value;
                    SetVerticesDirty();
                }
            }
        }

        public void OnSceneChange() { }

        public float thickness {
            get => _thickness;
            set {
                if (!value.Equals(_thickness)) {
                    _thickness = value;
                    SetVerticesDirty();
                }
            }
        }

        [SerializeField] private Sprite _sprite;

        public Sprite sprite {
            get => _sprite;
            set {
                if (_sprite != value) {
                    _sprite = value;
                    SetMaterialDirty();
                    SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// An explicit material wins; otherwise a sprite with an alpha-split texture gets the ETC1
        /// default material, and anything else gets the Graphic default.
        /// </summary>
        public override Material material {
            get => m_Material
                       ? m_Material
                       : _sprite                                     && _sprite.associatedAlphaSplitTexture != null
                           ? Image.defaultETC1GraphicMaterial
                           : defaultMaterial;
            set => base.material = value;
        }

        public override Texture mainTexture => _sprite != null ? _sprite.texture : s_WhiteTexture;

        /// <summary>
        /// Written by Tick and read by OnPopulateMesh; null means nothing is drawn.
        /// </summary>
        private NavCppPath[] _paths;

        [SerializeField] private MapControl_Dll _control;

        /// <summary>
        /// OnPopulateMesh converts world positions through _control, so when none is assigned the
        /// nearest MapControl_Dll among the parents is used.
        /// </summary>
        protected override void OnEnable() {
            base.OnEnable();
            if (!_control) { _control = GetComponentInParent<MapControl_Dll>(); }
        }

        /// <summary>
        /// Time of the last accepted tick, used for the interval throttle.
        /// </summary>
        private double  _prevTime;
        /// <summary>
        /// Destination and entity position from the last query, kept so that a path is not
        /// requested again when neither has changed enough.
        /// </summary>
        private Vector3 _prevDst;

        private Vector3 _prevSrc;

        /// <summary>
        /// Example with threshold 1: if the destination is unchanged and the entity has moved 0.5
        /// units since the last query, nothing runs; after it has moved 1.2 units (1.44 &gt;= 1) a
        /// new path is requested.
        /// </summary>
        public void Tick(double now) {
            if (SceneCenter.followTarget is not IModelEntity model) return;
            var scene = model.navScene;
            if (scene == null) return;
            // The throttle runs before any destination check, so a tick inside the interval
            // neither recomputes nor clears the path.
            if (now - _prevTime < interval) return;
            _prevTime = now;
            var pos = model.position;

            // minDistance is compared squared, so a value of 10 means a squared distance of 100; a
            // missing or too-close destination falls through to the branch that clears the path.
            if (PathGuideManager.TryFindLocation(GuideType.Map, out var destiny) &&
                (pos - destiny).sqrMagnitude >= minDistance.Sqr()) {
                if (destiny != _prevDst || (pos - _prevSrc).ToVec2().sqrMagnitude >= threshold.Sqr()) {
                    _prevDst = destiny;
                    _prevSrc = pos;
                    var context = new PathFindContext { source = pos, destiny = destiny, radius = model.radius, loopAdd = model.data.pathFindLoopAdd, };
                    // Only the Success bit of the result matters; on failure a previously drawn
                    // path is dropped so that it does not stay on screen.
                    if ((scene.FindPath(context, out _paths) & PathFoundResult.Success) != 0) {
                        SetVerticesDirty();
                    }
                    else if (_paths != null) {
                        _paths = null;
                        SetVerticesDirty();
                    }
                }
            }
            else if (_paths != null) {
                _paths = null;
                SetVerticesDirty();
            }

            _prevTime = now;
        }

        /// <summary>
        /// Clears the mesh and draws nothing without both a sprite and a non-empty path. It first
        /// gathers all path points into map-space nodes and then builds the quads.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill) {
            toFill.Clear();
            if (!_sprite) return;
            if (_paths == null || _paths.Length == 0) return;
            var rect   = GetPixelAdjustedRect();
            var pivot  = rectTransform.pivot;
            var size   = rect.size;
            // Together with rect.position below, each map point w becomes w - this.offset +
            // size*pivot + rect.position.
            var offset = this.offset - new Vector2(size.x * pivot.x, size.y * pivot.y);
            using (RecycleListVO<Vector3>.Make(out var coords)) {
                var nodes = coords.list;
                for (var i = 0; i < _paths.Length; i++) {
                    var path = _paths[i];
                    var pre  = Vector3.zero;
                    for (var j = 0; j < path.paths.Length; j++) {
                        var pos = path.paths[j].ToVec3();
                        _control.TryWorld2Map(pos, out var w);
                        var v = (Vector3)(w - offset + rect.position);
                        // Skips consecutive repeated points so that no zero-length segment is
                        // produced; pre restarts at zero for each path.
                        if (nodes.Count == 0 || v != pre) {
                            nodes.Add(v);
                            pre = v;
                        }
                    }
                }

                // At least two nodes are needed to form a segment.
                if (nodes.Count > 1) {
                    var uvRect = DataUtility.GetOuterUV(_sprite);
                    // s_v..[0] bottom left, [1] top left, [2] top right, [3] bottom right
                    var s_Xy  = VectorMath.verts;
                    var v     = VectorMath.vertex;
                    var s_Uv0 = VectorMath.uvs;
                    s_Uv0[0] = new Vector2(uvRect.x, uvRect.y); //0
                    s_Uv0[1] = new Vector2(uvRect.x, uvRect.w); //1
                    s_Uv0[2] = new Vector2(uvRect.z, uvRect.w); //2
                    s_Uv0[3] = new Vector2(uvRect.z, uvRect.y); //3
                    var prev = Vector3.zero;
                    var pn   = Vector3.zero;
                    var hasPn   = false;
                    // Center and radius of the circle inscribed in the rect, used for Circle
                    // clipping; for example, a 200x100 rect gives r = 50.
                    var center = (Vector3)(rect.position + rect.size * 0.5f);
                    var r = (rect.width > rect.height ? rect.height : rect.width) * 0.5f;
                    for (var i = 0; i < nodes.Count; i++) {
                        var cur = nodes[i];
                        // The first node only seeds prev, because a segment needs two ends.
                        if (i == 0) { prev = cur; }
                        else {
                            if (cur == prev) { continue; }
                            // At interior nodes the incoming and outgoing directions are averaged
                            // so that neighbouring quads meet along a shared edge; for example,
                            // incoming (1,0) and outgoing (0,1) give (0.707,0.707).
                            var n = (cur - prev).normalized;
                            if (i != nodes.Count - 1) {
                                var next = nodes[i + 1];
                                var dir  = (next - cur).normalized;
                                n = (n + dir).normalized;
                            }

                            // Rotates the direction 90 degrees counter-clockwise to get the side
                            // offset, then scales it by thickness.
                            n = new Vector3(-n.y, n.x, 0) * _thickness;
                            // The first segment has no earlier normal, so its start edge reuses
                            // its own end normal.
                            if (!hasPn) {
                                pn = n;
                                hasPn = true;
                            }

                            // The adjust functions clip these copies in place, which leaves prev
                            // and cur unchanged for the next segment.
                            var p0 = (Vector2)prev;
                            var p1 = (Vector2)cur;

                            // af is false when the segment lies entirely outside the clip shape;
                            // the quad is skipped, but pn and prev still advance.
                            var af = shape switch {
                                                     ImageShape.Circle => AddjustRoundSegment(center, r, ref
                                                                              p0, ref p1),
                                                     ImageShape.Rect => AddjustRectSegment(rect, ref p0, ref p1),
                                                     _ => true,
                                                 };
                            if (af) {
                                // The start edge uses the previous normal pn and the end edge uses
                                // n, so each quad's start matches the end of the one before it.
                                s_Xy[0] = new Vector3(p0.x, p0.y) - pn;
                                s_Xy[1] = new Vector3(p0.x, p0.y) + pn;
                                s_Xy[2] = new Vector3(p1.x, p1.y) + n;
                                s_Xy[3] = new Vector3(p1.x, p1.y) - n;
                                for (var y = 0; y < 4; y++) {
                                    var vy = v[y];
                                    vy.position  = s_Xy[y];
                                    vy.uv0       = s_Uv0[y];
                                    vy.color     = color;
                                    v[y] = vy;
                                }

                                toFill.AddUIVertexQuad(v);
                            }

                            pn   = n;
                            prev = cur;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If both ends lie within radius r of center, the segment is kept unchanged. Otherwise the
        /// result of SegmentCircleIntersect is read as flags: 0 drops the segment, bit 1 moves a to
        /// p0, and bit 2 moves b to p1.
        /// </summary>
        static bool AddjustRoundSegment(Vector2 center, float r, ref Vector2 a, ref Vector2 b) {
            var o  =  a     - center;
            var t  =  b     - center;
            var oo = o.sqrMagnitude;
            var to = t.sqrMagnitude;
            if (oo <= r.Sqr()     && to <= r.Sqr()) {
                return true;
            }

            var ra = LineMath2F.SegmentCircleIntersect(a, b, center, r, out var p0, out var p1);
            if (ra == 0) return false;
            if ((ra & 1) != 0) a = p0;
            if ((ra & 2) != 0) b = p1;
            return true;
        }

        /// <summary>
        /// Keeps a segment that is fully inside. Otherwise it tests the left, top, right and bottom
        /// edges in that order and takes the first hit: if a is inside, b moves to the hit, and
        /// otherwise a does. With no hit the segment is dropped.
        /// </summary>
        static bool AddjustRectSegment(Rect rect, ref Vector2 a, ref Vector2 b) {
            var aa = rect.Contains(a);
            var ab = rect.Contains(b);
            if (aa && ab) return true;
            if (LineMath2F.SegmentsIntersect(a, b, new Vector2(rect.x,    rect.y),    new Vector2(rect.x,    rect.yMax),  out var p0) ||
                LineMath2F.SegmentsIntersect(a, b, new Vector2(rect.x,    rect.yMax), new Vector2(rect.xMax, rect.yMax),  out p0) ||
                LineMath2F.SegmentsIntersect(a, b, new Vector2(rect.xMax, rect.yMax), new Vector2(rect.xMax, rect.y),     out p0) ||
                LineMath2F.SegmentsIntersect(a, b, new Vector2(rect.xMax, rect.y),    new Vector2(rect.x,    rect.y),     out p0)) {
                if (aa) b = p0;
                else a    = p0;
                return true;
            }

            return false;
        }

        public void CalculateLayoutInputHorizontal() { }

        public void CalculateLayoutInputVertical() { }

        /// <summary>
        /// Ratio of sprite pixels per unit to the canvas reference, each defaulting to 100; for
        /// example, 200 over 100 gives 2, which halves the preferred sizes.
        /// </summary>
        public float pixelsPerUnit {
            get {
                var spritePixelsPerUnit = 100f;
                if (_sprite) spritePixelsPerUnit = _sprite.pixelsPerUnit;

                var referencePixelsPerUnit = 100f;
                if (canvas) referencePixelsPerUnit = canvas.referencePixelsPerUnit;

                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>
        /// Clears the alpha texture when there is no sprite, and sets it only when the sprite has
        /// an alpha-split texture.
        /// </summary>
        protected override void UpdateMaterial() {
            base.UpdateMaterial();

            if (!sprite) {
                canvasRenderer.SetAlphaTexture(null);
                return;
            }

            var texture = sprite.associatedAlphaSplitTexture;

            if (!texture) return;

            canvasRenderer.SetAlphaTexture(texture);
        }

        public float minWidth => 0;

        /// <summary>
        /// Preferred size is the sprite's pixel size divided by pixelsPerUnit, or 0 without a
        /// sprite.
        /// </summary>
        public float preferredWidth => _sprite ? (_sprite.rect.size.x / pixelsPerUnit) : 0;

        /// <summary>
        /// -1 leaves flexible sizing unset for layout groups.
        /// </summary>
        public float flexibleWidth => -1;

        public float minHeight => 0;

        public float preferredHeight => _sprite ? (_sprite.rect.size.y / pixelsPerUnit) : 0;

        public float flexibleHeight => -1;

        public int layoutPriority => 0;
    }

    public abstract class MapGuideRange_Dll :  MonoBehaviour {
        [SerializeField] private Range_Guide[] _ranges = new Range_Guide[0];

        /// <summary>
        /// Returns the first range whose type flags overlap the requested type, so the order of
        /// _ranges decides between overlapping entries.
        /// </summary>
        public bool TryGetRange(GuideType type, out Range_Guide range) {
            for (var i = 0; i < _ranges.Length; i++) {
                if ((_ranges[i].type & type) != 0) {
                    range = _ranges[i];
                    return true;
                }
            }

            range = null;
            return false;
        }

        public bool ShowGuide(Vector3 position, Vector3 center, GuideType type) {
            // With no matching range configured, the guide is always shown.
            return !TryGetRange(type, out var range) || range.InRange(position, center);
        }

        /// <summary>
        /// Only distance is used: arriveRange 10 means a squared distance below 100.
        /// </summary>
        public bool Arrived(Vector3 position, Vector3 center, GuideType type) {
            return (position - center).sqrMagnitude < arriveRange.Sqr();
        }

        public float arriveRange = 10;
    }

    public abstract class MapGuideSymbol_Dll : UIBehaviour,IMapControl,ITicker {
        public float maxArea      = 5;
        public float visibleRange = 5;

        public RectTransform symbol;

        public Animation symbolAnim;

        private RectTransform _rectTransform;

        public RectTransform rectTransform => _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());

        [SerializeField] private MapControl_Dll _control;

        /// <summary>
        /// Falls back to Circle when no control is found.
        /// </summary>
        protected ImageShape shape => _control ? _control.shape : ImageShape.Circle;

        /// <summary>
        /// Resolves the control and RectTransform before base.OnEnable runs.
        /// </summary>
        protected override void OnEnable() {
            if (!_control) _control       = GetComponentInParent<MapControl_Dll>();
            if (!_rectTransform) _rectTransform = GetComponent<RectTransform>();
            base.OnEnable();
        }

        /// <summary>
        /// Hides the symbol when there is no model target, no control or no destination, or when
        /// the destination cannot be converted to map space. The animation plays only when the
        /// symbol goes from hidden to shown.
        /// </summary>
        public void Tick(double now) {
            if (SceneCenter.followTarget is not IModelEntity || !_control) {
                GameObjectUtils.SetActive(symbol.gameObject, false);
            }
            else {
                if (!PathGuideManager.TryFindLocation(GuideType.Map, out var destiny) ||
                    !_control.TryWorld2Map(destiny, out var dst)) {
                    GameObjectUtils.SetActive(symbol.gameObject, false);
                }
                else {
                    if (!symbol.gameObject.activeSelf) {
                        symbol.gameObject.SetActive(true);
                        if (symbolAnim) symbolAnim.Play();
                    }

                    var rect   = rectTransform.rect;
                    var size   = rect.size;
                    var pivot  = rectTransform.pivot;
                    // Rebases the rect so that its origin is the pivot, which matches the frame of
                    // the converted map point.
                    rect.position = -Vector2.Scale(size, pivot);
                    var center = rect.center;
                    var r      = Mathf.Min(size.x, size.y) * 0.5f;
                    var p      = dst - offset;
                    if (shape == ImageShape.Circle) {
                        // Clamps the length from the pivot origin to r; for example, with r = 100,
                        // p = (300,0) becomes (100,0).
                        p = Vector2.ClampMagnitude(p, r);
                    }
                    else {
                        // For non-circle maps, p is replaced by the point that RectMath2F.Interset
                        // reports for the line from center to p, when there is one.
                        if (RectMath2F.Interset(rect, center, p, out var inter)) {
                            p = inter;
                        }
                    }
                    // Converts the pivot-relative point to an anchoredPosition relative to the
                    // symbol's anchorMin; for example, size 200x200, pivot 0.5 and anchorMin 0 add
                    // (100,100).
                    var symbolPivot = symbol.anchorMin;
                    var vec = Vector2.Scale(size, pivot - symbolPivot);
                    p            += vec;
                    symbol.anchoredPosition = p;
                }
            }
        }

        public Vector2 offset { get; set; }

        public void OnSceneChange() { }
    }

    [RequireComponent(typeof(IImage))]
    public abstract class MapLabel_Dll :   UIBehaviour {
        protected override void OnEnable() {
            base.OnEnable();
            // The coroutine polls once per frame until SceneCenter.root exists, then assigns the
            // name sprite once.
            StartCoroutine(Draw());
        }

        System.Collections.IEnumerator Draw() {
            while (!SceneCenter.root) {
                yield return null;
            }

            var img = GetComponent<IImage>();
            if (img != null) img.sprite = SceneCenter.root.nameSprite;
        }
    }
}
