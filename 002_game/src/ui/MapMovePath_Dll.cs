/*
 * Draws the host task's current path as a dotted line on the map and hides the dots the followed
 * entity has already passed. On each tick fetch_path reads HostTaskManager.Peek(); when the array
 * reference changes, make flattens its waypoints and make_graphic_node samples them into map
 * positions in _vertics. find_pass_point then advances _index, and OnPopulateMesh emits one quad
 * per remaining sample from _index onward.
 */
using System.Collections.Generic;
using game.ai;
using game.ai.machine.action.htask;
using game.manager;
using pure.ticker;
using pure.ui;
using UnityEngine;
using UnityEngine.UI;
using pure.physic;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.tween.calc;

namespace game.ui {
    public class MapMovePath_Dll : MaskableGraphic, IMapControl, ITicker
    {
        /// <summary>
        /// Compared by reference in Tick, so only a new array triggers a rebuild.
        /// </summary>
        private NavCppPath[]     _paths;
        public  Sprite           sprite;
        /// <summary>
        /// World distance between dots: the dot count is totalDistance / step truncated, so 25.5
        /// with step 1 gives 25 dots.
        /// </summary>
        public  float            step = 1f;
        public  float            dotSize;

        public  MapControl_Dll control;

        public Vector2 offset { get; set; }

        public void OnSceneChange() { }

        private static NavCppPath[] fetch_path() {
            var tasks = HostTaskManager.Peek();
            return tasks != null ? tasks.paths : null;
        }

        public override Material material {
            get => m_Material
                       ? m_Material
                       : sprite                             && sprite.associatedAlphaSplitTexture != null
                           ? Image.defaultETC1GraphicMaterial
                           : defaultMaterial;
            set => base.material = value;
        }

        public override Texture mainTexture =>
            sprite != null
                ? sprite.texture
                : s_WhiteTexture;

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

        private readonly PathInterpolator _interpolator = new PathInterpolator();
        private          Vector2[]        _vertics;
        private          int              _index;

        /// <summary>
        /// Samples at t = i/length, so with length 4 it uses 0, 0.25, 0.5 and 0.75 and the final
        /// waypoint is not drawn. A new path resets _index so that all dots show again.
        /// </summary>
        private void make_graphic_node(IList<Vector3> pos) {
            _interpolator.waypoints = pos;
            var length = (int)(_interpolator.totalDistance / step);
            _vertics = new Vector2[length];
            _index   = 0;
            // Shifts points into the pivot-relative frame; find_pass_point applies the same shift
            // so that the comparisons match.
            var offset = rectTransform.pivot * rectTransform.rect.size;
            for (int i = 0; i < length; i++) {
                var p = _interpolator.Interpolate((float)i / length);
                control.TryWorld2Map(p, out var mapPos);
                _vertics[i] = mapPos-offset;
            }
            SetVerticesDirty();
        }

        /// <summary>
        /// A null path clears the dots.
        /// </summary>
        private void make() {
            if (_paths == null) {
                _vertics = null;
                SetVerticesDirty();
                return;
            }

            using (RecycleListVO<Vector3>.Make(out var pack)) {
                var buffers = pack.list;
                foreach (var p in _paths) {
                    p.GetWaypoint(pack.list);
                }

                make_graphic_node(buffers.ToArray());
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            make();
        }

        public void Tick(double now) {
            var paths = fetch_path();
            if (paths != _paths) {
                _paths = paths;
                make();
            }

            if (_vertics != null) {
                var find = find_pass_point();
                if (find != _index) {
                    _index = find;
                    SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// Searches forward from _index for the first neighbouring pair where the vectors to the
        /// player point in opposite directions (negative dot product). Example: p0 (0,0), p1 (2,0),
        /// player (1,0.5) gives -1 + 0.25 &lt; 0, so dots up to p0 are hidden. The result never
        /// goes below _index.
        /// </summary>
        private int find_pass_point() {
            var player = SceneCenter.followTarget;
            if (player == null) return _index;
            if (!control.TryWorld2Map(player.position, out var p)) return _index;
            var offset = rectTransform.pivot * rectTransform.rect.size;
            p -= offset;

            for (int i = _index; i < _vertics.Length - 1; i++) {
                var p0 = _vertics[i];
                var p1 = _vertics[i + 1];
                var d  = VectorMath.Dot(p0 - p, p1 - p);
                if (d < 0) {
                    return i + 1;
                }
            }

            return _index;
        }

        protected override void OnPopulateMesh(VertexHelper vh) {
            vh.Clear();
            if (sprite && _vertics != null) {
                for (int i = _index; i < _vertics.Length; i++) {
                    add_quad(_vertics[i],vh);
                }
        }
    }
    /// <summary>
    /// Builds one dot by growing a zero-size rect at v by dotSize through RectMath2F.Extend, and
    /// maps each corner into the sprite's outer UV rect through TransferUV.
    /// </summary>
    private void add_quad(Vector2 v,VertexHelper toFill) {
        var rect   = RectMath2F.Extend(new Rect(v.x, v.y, 0f, 0f), dotSize, dotSize);
        var uvRect = UnityEngine.Sprites.DataUtility.GetOuterUV(sprite);
        var uv = new Rect((uvRect.x), (uvRect.y), (uvRect.z - uvRect.x), (uvRect.w - uvRect.y));
        v = rect.position;
        var s_Xy = VectorMath.verts;
        var s_VertexTemp = VectorMath.vertex;
        s_Xy[0] = new Vector3(rect.x, rect.y); //0
        s_Xy[1] = new Vector3(rect.x, rect.yMax);//1
        s_Xy[2] = new Vector3(rect.xMax, rect.yMax);//2
        s_Xy[3] = new Vector3(rect.xMax, rect.y);//3
        for (var y = 0; y < 4; y++) {
            var vy = s_VertexTemp[y];
            vy.position = s_Xy[y];
            vy.uv0      = GraphicTools.TransferUV(s_Xy[y],rect,uv);
            vy.color    = color;
            s_VertexTemp[y] = vy;
        }

        toFill.AddUIVertexQuad(s_VertexTemp);
    }
}
}
