/*
 * Builds a trail of points as a position is fed in, for a mesh rebuilt each tick. AddPoint snaps
 * each position to the navigation surface for navLayer, or to y = 0 when there is none. It keeps a
 * point only after the horizontal move exceeds length, then gives the newest point left and right
 * edges perpendicular to the last segment, at a random width. Setting running to true registers
 * with the manager. Tick calls rebuild_mesh and, once running is false and no lines remain,
 * returns the GameObject to the pool.
 */
using game.manager;
using game.mono.mono;
using pure.database.structure;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;

namespace game.mono.fx {
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public abstract partial class Scratch_Dll : TickableMono {

        /// <summary>
        /// Minimum and maximum full width of the trail. Each edge pair uses a random value in this
        /// range.
        /// </summary>
        public Vector2 width = new Vector2(0.3f, 0.5f);

        public float length = 1f;
        
        [Range(0.1f, 1)]
        public float alpha = 0.5f;
        
        /// <summary>
        /// Becomes the line list's capacity in OnEnable, replacing the initial 100.
        /// </summary>
        public int maxCount = 100;

        public float duration = 0.5f;
        public short navLayer = 0;
        
        struct Line {
            internal double start;
            internal float alpha;
            internal Vector3 startPos;
            internal Vector3 left;
            internal Vector3 right;
            internal float v;
        }

        private static readonly int[] indics = new int[6];

        Mesh _mesh;
        private UnsafeRepeatList<Line> _lines = new UnsafeRepeatList<Line>(100);
        [UnityEngine.Serialization.FormerlySerializedAs("meterial")]
        public Material material;
        private bool _vertexDirty;
        private Vector3 _prev;
        private MeshRenderer _renderer;
        private MeshFilter _filter;
        private physic.IPhysicScene _scene;
        private bool _running;
        /// <summary>
        /// Only a change to true registers the component and moves it to a fixed height of 0.15.
        /// Setting false only clears the flag, which lets Tick pool the object once all lines are
        /// gone.
        /// </summary>
        public bool running {
            get => _running;
            set {
                if (_running == value) return;
                _running = value;
                if (_running) {
                    AddToManager();
                    transform.position = new Vector3(0f, 0.15f, 0f);
                }
            }
        }

        protected override void OnEnable() {
            if (!_renderer)
                _renderer = GetComponent<MeshRenderer>();
            if (!_filter)
                _filter = GetComponent<MeshFilter>();
            _lines.Capacity = maxCount;
        }

        public bool Empty() {
            return _lines.Count == 0;
        }

        public override void Tick(double now) {
            rebuild_mesh(now);
            if (!running && _lines.Count == 0) {
                GameObjectPool.Back(gameObject);
            }
        }
        
        private void ensure_scene() {
            if (_scene != null)
                return;
            // If no navigator is found, _scene stays null, the lookup is retried on the next
            // AddPoint, and points fall back to y = 0.
            EntityManager.TryGetNavigator(navLayer, out _scene);
        }
        
        public unsafe void AddPoint(double now, Vector3 position, float rotate) {
            // Pins the line storage so the Line pointers taken below can be written through
            // directly.
            fixed (Line* lines = _lines.FixBlock()) {
                ensure_scene();

                Vector3 apoint = position;
                if (_scene != null) {
                    apoint = _scene.GetSurface(apoint);
                } else {
                    apoint.y = 0;
                }

                var dir = (apoint - _prev).ToVec2();
                // Compares squared lengths to avoid a square root. With length 1, a move of (0.6,
                // 0.9) gives 1.17 > 1 and is kept.
                if (dir.sqrMagnitude > length.Sqr()) {
                    // Alternates 0 and 1 with each kept point: the first point gets 0, the second
                    // 1, and so on.
                    var win = _lines.Count % 2 == 0 ? 0 : 1;
                    var line = _lines.Add();
                    line->startPos = apoint;
                    line->start = now;
                    line->alpha = 1;
                    line->v = win;
                    _prev = apoint;
                    _vertexDirty = true;
                }

                // A direction needs two points, so edges are only set from the second point on.
                if (_lines.Count < 2)
                    return;
                var last = _lines[_lines.Count - 1];
                var lastpre = _lines[_lines.Count - 2];
                dir = (last->startPos - lastpre->startPos).ToVec2();
                var w = UnityEngine.Random.Range(width.x, width.y);
                // The perpendicular is scaled to half the width, so each edge sits w/2 from the
                // centre. For example, w = 0.4 puts each edge 0.2 away.
                dir = dir.GetPerp().normalized * w * 0.5f;
                var offset = dir.ToVec3();
                // The newest point's edges are recomputed on every call, even when no point was
                // added, around the current surface position.
                last->left = apoint + offset;
                last->right = apoint - offset;
                // The first point has no segment of its own, so it borrows the offset of the first
                // segment.
                if (_lines.Count == 2) {
                    lastpre->left = lastpre->startPos + offset;
                    lastpre->right = lastpre->startPos - offset;
                }
            }
        }

        protected override void OnDisable() {
            base.OnDisable();
            // Emptying the lines means a pooled object starts a fresh trail when reused.
            _lines.Clear();
        }

        protected override void OnDestroy() {
            if (_mesh)
                DestroyImmediate(_mesh);
            _mesh = null;
            base.OnDestroy();
        }
    }
}
