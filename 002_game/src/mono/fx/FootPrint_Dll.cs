/*
 * Leaves alternating left and right footprint quads along a moving path. AddPoint projects each
 * reported position onto the navigator surface and appends a print once the planar step from the
 * last accepted print exceeds length, storing that print's four corners. Tick looks the scene up
 * lazily and calls rebuild_mesh with the current time. Once running is false and the print list is
 * empty, Tick hands the GameObject back to GameObjectPool. AddPoint and Tick share the print list,
 * _prev, _step and the dirty flag.
 */
using pure.database.structure;
using pure.refactor.attributes;
using UnityEngine;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.utils.task;
using game.mono.mono;
using Factory = game.manager.EntityManager;
using IPhysicScene = game.physic.IPhysicScene;

namespace game.mono.fx
{
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public abstract partial class FootPrint_Dll : TickableMono
    {
        public float alpha = 0.5f;
        public float duration = 0.5f;
        public Vector2 size = new Vector2(0.1f, 0.1f);
        public Material material;
        /// <summary>
        /// Applied as the list capacity in OnEnable; the list itself is constructed with room for
        /// 100.
        /// </summary>
        public int maxCount = 100;
        /// <summary>
        /// Total splay in degrees between the two feet; each print turns by half of it, so 30 gives
        /// +15 for one foot and -15 for the other.
        /// </summary>
        public float angle = 30f;
        /// <summary>
        /// Sideways gap between the feet; each print is shifted by half of it, to the left or to
        /// the right.
        /// </summary>
        public float width = 0.2f;
        /// <summary>
        /// Minimum stride. AddPoint compares the squared ToVec2 distance with length squared, so
        /// with length 1 a 2D offset of (0.6, 0.9) gives 1.17 and a print is added.
        /// </summary>
        public float length = 1f;
        /// <summary>
        /// Navigator layer, cast to short when it is passed to TryGetNavigator.
        /// </summary>
        public int navLayer;

        private Mesh _mesh;

        private static readonly Vector2[] uv_arrays = new[]
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0),
        };

        /// <summary>
        /// One stored print: its creation time, an alpha value, its snapped centre and four
        /// world-space corners laid out as in the summary below.
        /// </summary>
        struct foot_print
        {
            /// <summary>
            ///    opengl ccw
            ///   [0]-------[1]
            ///    |         |
            ///    |         |
            ///   [2]-------[3]
            /// </summary>
            internal double start;

            internal float alpha;
            internal Vector3 v0, v1, v2, v3;
            internal Vector3 position;
        }

        private bool _vertexDirty;
        /// <summary>
        /// Print storage. AddPoint pins it with FixBlock and writes new entries through pointers,
        /// and OnDisable empties it.
        /// </summary>
        private UnsafeRepeatList<foot_print> _foots = new UnsafeRepeatList<foot_print>(100);
        /// <summary>
        /// Centre of the last accepted print. It starts at the origin, so the first point must also
        /// lie farther than length from the origin.
        /// </summary>
        private Vector3 _prev;
        private MeshRenderer _renderer;
        private MeshFilter _filter;
        private IPhysicScene _scene;
        /// <summary>
        /// Counts accepted prints; its parity picks the foot, with even giving dir +1 and odd
        /// giving -1.
        /// </summary>
        private int _step;
        private bool _running;

        /// <summary>
        /// Turning on calls AddToManager and moves the object to height 0.15. Turning off only
        /// clears the flag, and Tick pools the object once the print list is empty.
        /// </summary>
        public bool running
        {
            get { return _running; }
            set
            {
                if (_running == value)
                    return;
                _running = value;
                if (_running)
                {
                    AddToManager();
                    transform.position = new Vector3(0, 0.15F, 0);
                }
            }
        }

        public bool Empty()
        {
            return _foots.Count == 0;
        }

        public int Count
        {
            get { return _foots.Count; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_renderer) _renderer = GetComponent<MeshRenderer>();
            if (!_filter) _filter = GetComponent<MeshFilter>();
            _foots.Capacity = maxCount;
        }

        /// <summary>
        /// Looks the navigator up only while none is held, so a failed lookup is retried on every
        /// Tick; until one is found, AddPoint places prints at y = 0.01.
        /// </summary>
        private void ensure_scene()
        {
            if (_scene != null) return;
            Factory.TryGetNavigator((short)navLayer, out _scene);
        }

        public override void Tick(double now)
        {
            ensure_scene();
            rebuild_mesh(now);
            if (!running && _foots.Count == 0)
            {
                GameObjectPool.Back(gameObject);
            }
        }

        /// <summary>
        /// rotate turns Vector3.forward only for the first print; every later print faces along the
        /// step from the print before it.
        /// </summary>
        public unsafe void AddPoint(double now, Vector3 position, float rotate)
        {
            fixed (foot_print* foots = _foots.FixBlock())
            {
                var final = position;
                if (_scene != null)
                {
                    final = _scene.GetSurface(final);
                }
                else
                {
                    final.y = 0.01F;
                }

                if ((final - _prev).ToVec2().sqrMagnitude > length.Sqr())
                {
                    float dir = _step++ % 2 == 0 ? 1F : -1F;
                    foot_print* new_print = _foots.Add();
                    new_print->start = now;
                    new_print->alpha = 1F;
                    new_print->position = final;
                    float halfWidth = size.x * 0.5F;
                    float halfHeight = size.y * 0.5F;

                    Vector3 forward;
                    if (_foots.Count > 1)
                    {
                        // The print just added is the last entry, so this is the step from the
                        // previous print, flattened and normalised so height changes are ignored.
                        forward = _foots[_foots.Count - 1]->position - _foots[_foots.Count - 2]->position;
                        forward = forward.ToVec2().ToVec3().normalized;
                    }
                    else
                    {
                        forward = VectorMath.Rotate(Vector3.forward, rotate);
                    }
                    // Toe direction, splayed by half the angle toward this foot's side, for
                    // example 15 degrees when angle is 30.
                    Vector3 up = forward.Rotate(angle * 0.5F * dir);
                    Vector3 right = up.ToVec2().GetPerp().ToVec3().normalized;

                    Vector3 perp = forward;
                    perp = perp.ToVec2().GetPerp().ToVec3().normalized;
                    // Lateral offset of half the width, signed opposite to dir so the two feet sit
                    // on opposite sides of the path.
                    perp *= -dir * width * 0.5F;

                    // The corners span size.x along right and size.y along up, centred on the
                    // snapped position plus the lateral offset.
                    new_print->v0 = final - right * halfWidth - up * halfHeight + perp;
                    new_print->v1 = final - right * halfWidth + up * halfHeight + perp;
                    new_print->v2 = final + right * halfWidth + up * halfHeight + perp;
                    new_print->v3 = final + right * halfWidth - up * halfHeight + perp;

                    _prev = final;
                    _vertexDirty = true;
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling drops every print, so a pooled object that is reused starts empty.
            _foots.Clear();
        }

        protected override void OnDestroy()
        {
            if (_mesh) DestroyImmediate(_mesh);
            _mesh = null;
            _scene = null;
            base.OnDestroy();
        }
    }
}
