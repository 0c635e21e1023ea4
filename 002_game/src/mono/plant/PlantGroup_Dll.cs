/*
 * Scatters many copies of prefab meshes at random spots inside an event area and renders them
 * either as one merged mesh built on the CPU or through GPU instanced draws, while bending them
 * away from nearby moving entities. On enable the component picks a mode, creates the matching
 * view object and stores it in _vo; each tick forwards to that view. The view tests whether the
 * widened area bounds are on screen, builds its geometry through plant_builder the first time they
 * are, and runs a native force update on a worker thread against collider spheres taken from the
 * entity list. That list is filled by enter and exit callbacks from the area invoke object. A
 * three-state status field keeps at most one force update in flight per view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.manager;
using game.mono.area;
using game.mono.mono;
using game.physic;
using pure.physic;
using pure.ticker;
using pure.utils.debug;
using pure.utils.material;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.task;
using UnityEngine;
using Graphics = UnityEngine.Graphics;
using Object = UnityEngine.Object;

namespace game.mono.plant
{
    /// <summary>
    /// Holds the serialized settings shared by both render modes and owns the active view object.
    /// The MeshRenderer is switched off on enable; only the CPU view switches it back on, while the
    /// GPU view draws straight through Graphics and leaves the renderer off.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    [ExecuteInEditMode]
    public abstract class PlantGroup_Dll : TickableMono
    {
        /// <summary>
        ///     GPU模式的最大数量
        /// </summary>
        private const int MAX_GPU_ARRAY = 511;

        /// <summary>
        /// Prototypes to scatter. In CPU mode a weighted random pick chooses one per plant; in GPU
        /// mode only the first sample is used, and its vertex count alone decides whether any
        /// plants are built.
        /// </summary>
        [SerializeField]
        private Sample[] _samples = new Sample[0];

        /// <summary>
        /// Requested plant count. In CPU mode the builder lowers it so the merged mesh stays within
        /// 65500 vertices, e.g. a 40-vertex sample caps it at 1637.
        /// </summary>
        [SerializeField]
        [Range(10, 50000)]
        private int _count = 10;

        [SerializeField]
        [Range(1, 50f)]
        private float _forceMultiple = 3f;

        /// <summary>
        /// Multiplies every collider radius before it is handed to the native force update.
        /// </summary>
        [SerializeField]
        [Range(1, 50)]
        private float _rangeMultiple = 2f;

        /// <summary>
        /// Passed unchanged to the native force update together with the force multiplier.
        /// </summary>
        [Range(0, 1), SerializeField]
        private float _lerp = .2f;

        [SerializeField]
        private Color _color = Color.white;

        [SerializeField]
        [Range(0, 10)]
        private float _emission = 1;

        /// <summary>
        /// Entities currently inside the area, kept free of duplicates; read on the main thread by
        /// Helper.set_collider each time a force update starts.
        /// </summary>
        private List<IMovable> _collideList = new List<IMovable>();

        [SerializeField]
        private MeshFilter _filter;

        [SerializeField]
        private MeshRenderer _renderer;

        [SerializeField]
        private Material _material;

        [SerializeField]
        private EventArea_Dll _area;

        /// <summary>
        /// Seeds the System.Random of every builder, so each rebuild with unchanged settings draws
        /// the same random sequence.
        /// </summary>
        [SerializeField]
        private int _randomSeed;

        [SerializeField]
        private EventAreaInvoke_Dll _invoke;

        /// <summary>
        /// Only when set does OnEnable subscribe to the area's enter and exit events.
        /// </summary>
        public bool collidable;
        public bool gpuInstancing;
        /// <summary>
        /// Margin used to widen the area bounds for the camera visibility test.
        /// </summary>
        public float expend = 3;
        /// <summary>
        /// Time the CPU view waits after the area leaves the screen before destroying its mesh, in
        /// the clock units passed to Tick.
        /// </summary>
        public float delayDestroy = 10;

        /// <summary>
        /// Area rectangle widened by expend, or Rect.zero when there is no area; its x and y are
        /// treated as world x and z by Helper.detect_camera.
        /// </summary>
        private Rect _bounds;
        private IPlaneVO _vo;

        private bool _using_gpu;
        /// <summary>
        /// The view objects copy these values when they are constructed, so changing them has no
        /// effect on the active view until the component is enabled again.
        /// </summary>
        internal MeshFilter filter { get => _filter;            set => _filter   = value; }
        internal MeshRenderer meshRenderer { get => _renderer;     set => _renderer = value; }
        internal Material material { get => _material;           set => _material = value; }
        internal EventArea_Dll area { get => _area;               set => _area     = value; }
        internal Sample[] samples { get => _samples;             set => _samples  = value; }
        internal int count { get => _count;                   set => _count    = value; }
        internal float forceMultiple { get => _forceMultiple;     set => _forceMultiple = value; }
        internal float rangeMultiple { get => _rangeMultiple;     set => _rangeMultiple = value; }
        internal float emission { get => _emission;              set => _emission = value; }
        internal EventAreaInvoke_Dll invoke { get => _invoke;             set => _invoke = value; }
        internal float lerp { get => _lerp;                  set => _lerp     = value; }
        internal Color color { get => _color;                 set => _color    = value; }

        /// <summary>
        /// Components and bounds are resolved before the view object is created, because both view
        /// constructors read the filter, renderer and material. The view is created before
        /// AddToManager, so it already exists when ticks start arriving.
        /// </summary>
        protected override void OnEnable()
        {
            if (!_filter)
                _filter = GetComponent<MeshFilter>();
            if (!_renderer)
                _renderer = GetComponent<MeshRenderer>();
            // Hidden until the CPU view finds the area on screen.
            if (_renderer) _renderer.enabled = false;
            if (collidable && _invoke)
            {
                _invoke.AddListener(on_entity_in_out);
            }

            _bounds = _area ? RectMath2F.Extend(_area.bounds, expend, expend) : Rect.zero;

            // GPU mode needs both the flag and platform support; otherwise the group falls back to
            // the CPU view.
            _using_gpu = gpuInstancing && check_gpuinstancing_capability();

            // Disposes any view left from a previous enable, so its runtime material and mesh are
            // destroyed before a new view replaces it.
            release_vo();

            if (_using_gpu)
            {
                _vo = new plant_gpu_vo(this);
            }
            else
            {
                _vo = new plant_cpu_vo(this);
            }

            AddToManager();
        }

        private void release_vo()
        {
            if (_vo != null)
            {
                _vo.Dispose();
                _vo = null;
            }
        }

        private static bool check_gpuinstancing_capability()
        {
            if (!SystemInfo.supportsInstancing)
                return false;
            return true;
        }

        private void on_entity_in_out(IMovable obj, bool enter)
        {
            if (enter)
            {
                Insert(obj);
            }
            else
            {
                Remove(obj);
            }
        }

        /// <summary>
        /// The Contains check keeps the list free of duplicates when an entity reports entering
        /// twice; it costs a linear scan.
        /// </summary>
        public void Insert(IMovable en)
        {
            if (!_collideList.Contains(en))
            {
                _collideList.Add(en);
            }
        }

        /// <summary>
        /// Removes one occurrence; an entity that is not listed is ignored.
        /// </summary>
        public void Remove(IMovable en)
        {
            _collideList.Remove(en);
        }

        /// <summary>
        /// The passed time is ignored and SystemTime.GetTime() is used instead, so delayDestroy is
        /// measured on that clock. Without an area nothing is updated or drawn.
        /// </summary>
        public override void Tick(double now)
        {
            if (!_area)
                return;
            if (_vo != null) _vo.Tick(SystemTime.GetTime());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // The listener is removed under the same condition that added it in OnEnable.
            if (collidable && _invoke)
            {
                _invoke.RemoveListener(on_entity_in_out);
            }

            release_vo();
        }

        /// <summary>
        /// Generates one randomized layout from a snapshot of the group's area, samples, count and
        /// seed. Start reads mesh data from the samples and runs the build either on a worker
        /// thread through ThreadSystem.Run or inline. Callers poll isDone and then call the setup
        /// overload for their view type on the main thread. Pooled lists used by the CPU layout are
        /// returned on Dispose or when the builder is finalized.
        /// </summary>
        private class plant_builder : IDisposable
        {
            private          EventArea_Dll    _area;
            private          Sample[]              _samples;
            private          System.Random         _random;
            private          List<Vector3>         _vertics;
            private          List<Vector4>         _uv0;
            private          List<Vector4>         _uv1;
            private          List<Vector4>         _uv2;
            private          List<Vector4>         _uv3;
            private          List<int>             _indices;
            private          PlantInstance[]               _instances;
            private          int                   _count;
            private          Matrix4x4[]           _matrics;
            private          Vector4[]             _winds;
            private          Vector4[]             _forces;
            private          Vector4[]             _scales;
            private          Vector4[]             _timeOffsets;
            /// <summary>
            /// Written by the build method, which may run on a worker thread, and polled each frame
            /// by the view's coroutine.
            /// </summary>
            internal         bool                  isDone { get; private set; }
            private          bool                  _disposed;

            /// <summary>
            /// Copies the count so that clamping it in Start leaves the group's setting unchanged.
            /// </summary>
            internal plant_builder(PlantGroup_Dll g)
            {
                _area    = g._area;
                _samples = g._samples;
                _count = g._count;
                _random = new System.Random(g._randomSeed);
            }

            /// <summary>
            /// collect_meshinfo overwrites the cached arrays on the Sample objects, which are
            /// shared with the group. With asyncCall false only the CPU layout is built, whatever
            /// instancing says.
            /// </summary>
            internal void Start(bool asyncCall, bool instancing)
            {
                isDone = false;
                for (int i = 0; i < _samples.Length; i++)
                {
                    _samples[i].collect_meshinfo(instancing);
                }

                // Only the first sample's vertex count feeds the zero check and the clamp; no
                // samples or an empty first mesh gives a count of zero, so no plants are built.
                int vertexCount = _samples.Length == 0 ? 0 : _samples[0].vertexCount;
                if (vertexCount == 0)
                {
                    _count = 0;
                }

                // Keeps the merged mesh within 16-bit index range; e.g. 2000 plants of a 50-vertex
                // sample need 100000 vertices, so the count drops to 1310.
                if (vertexCount * _count > 65500 && !instancing)
                {
                    _count = (int) (65500f / vertexCount);
                    Debug.LogWarning("cpu mode max count : " + _count);
                }
                _instances = new PlantInstance[_count];
                if (asyncCall)
                {
                    if (instancing)
                    {
                        ThreadSystem.Run(_area, build_gpu_instancing);
                    }
                    else
                    {
                        ThreadSystem.Run(_area, build_none_gpu_instancing);
                    }
                }
                else
                {
                    build_none_gpu_instancing();
                }
            }

            /// <summary>
            /// Weighted pick: with weights 0.5, 0.3 and 0.2 and a draw of 0.6, the test fails for
            /// the first sample at 0.5 and passes at 0.8, giving index 1. A single sample skips the
            /// random draw. If no sample passes, as when every weight is zero, index is -1 and
            /// sample is null.
            /// </summary>
            private void get_plane(out int index, out Sample sample)
            {
                if (_samples.Length == 1)
                {
                    index  = 0;
                    sample = _samples[0];
                }
                else
                {
                    float sumWeight = 0f;
                    for (int i = 0; i < _samples.Length; i++)
                    {
                        sumWeight += _samples[i].weight;
                    }

                    float start = 0f;
                    float rand  = (float) _random.NextDouble();
                    for (int i = 0; i < _samples.Length; i++)
                    {
                        var sample1 = _samples[i];
                        if (rand * sumWeight < sample1.weight + start)
                        {
                            index  = i;
                            sample = sample1;
                            return;
                        }

                        start += sample1.weight;
                    }

                    index  = -1;
                    sample = null;
                }
            }

            /// <summary>
            /// Each plant's vertices are appended in order, and startIndex carries the base vertex
            /// of the next plant.
            /// </summary>
            private void build_none_gpu_instancing()
            {
                _vertics = ListPool<Vector3>.Get();
                _uv0 = ListPool<Vector4>.Get();
                _uv1 = ListPool<Vector4>.Get();
                _uv2 = ListPool<Vector4>.Get();
                _uv3 = ListPool<Vector4>.Get();
                _indices = ListPool<int>.Get();

                int startIndex = 0;
                for (int i = 0; i < _count; i++)
                {
                    create_plant_ngi(i, ref startIndex);
                }

                isDone = true;
            }

            /// <summary>
            /// Bakes one plant into the merged buffers. The random draws happen in the order
            /// sample, position, scale, offset, yaw, time offset, time scale; reordering them
            /// changes the layout produced for a given seed.
            /// </summary>
            private void create_plant_ngi(int index, ref int startIndex)
            {
                get_plane(out int _sampleIndex, out var sample);

                // The span length comes from the chosen sample's own vertices, even though the
                // clamp in Start used only the first sample's count.
                var vertexCount = sample.vertices.Length;
                var src_vert    = sample.vertices;
                var src_uv      = sample.uvs;
                var src_color   = sample.colors;

                var pos = _area.GetRandomPosition(_random);

                var scale  = Vector3.Lerp(sample.minScale, sample.maxScale, (float) _random.NextDouble());
                var offset = Vector3.Lerp(sample.minOffset, sample.maxOffset, (float) _random.NextDouble());
                var rot    = Mathf.Lerp(sample.orient.x, sample.orient.y, (float) _random.NextDouble());
                var m4 = Matrix4x4.TRS(pos, Quaternion.Euler(0f, rot, 0f), scale);
                var timeOffset = Mathf.Lerp(sample.timeOffset.x, sample.timeOffset.y, (float) _random.NextDouble());
                var timeScale = Mathf.Lerp(sample.timeScale.x, sample.timeScale.y, (float) _random.NextDouble());

                for (int i = 0; i < vertexCount; i++)
                {
                    var vert = src_vert[i];
                    var v   = m4.MultiplyPoint(vert);
                    _vertics.Add(v);
                    var uv0 = src_uv[i];
                    // uv0 keeps the mesh UV in xy and packs this plant's time offset and time
                    // scale into zw.
                    var w0 = (Vector4) uv0;
                    w0.z = timeOffset;
                    w0.w = timeScale;
                    _uv0.Add(w0);

                    // uv1 carries the plant's offset in xyz and the vertex colour's red channel in
                    // w.
                    var w1 = (Vector4) offset;
                    w1.w = src_color[i].r;
                    _uv1.Add(w1);

                    // uv2 starts with zero xyz and the scaled distance from the pivot in w; e.g.
                    // vertex (0,2,0) with scale (1,1.5,1) gives 3. This channel is read back into
                    // the force buffer when the mesh is set on the view.
                    var scl = Vector4.zero;
                    scl.w = Vector3.Scale(vert, scale).magnitude;
                    _uv2.Add(scl);

                    // Transforming the origin yields the plant's world pivot, which is the same
                    // for every vertex of the plant.
                    _uv3.Add(m4.MultiplyPoint(Vector3.zero));
                }

                var src_indices = sample.indices;
                for (int i = 0; i < src_indices.Length; i++)
                {
                    // Shifts the sample's indices to this plant's vertex span; e.g. for the second
                    // plant of a 40-vertex sample, index 0 becomes 40.
                    _indices.Add(startIndex + src_indices[i]);
                }

                // Records where the plant's vertices sit in the merged buffers so that per-plant
                // results can be tied to vertex ranges.
                var instance = new PlantInstance
                {
                    position    = pos, start       = startIndex, numVertices = vertexCount, force = Vector3.zero,
                };

                _instances[index] = instance;

                startIndex += vertexCount;
            }

            /// <summary>
            /// Runs on the main thread because it creates and fills a Mesh. The hide flags keep the
            /// runtime mesh out of saved scenes and builds. The mesh is handed over before the
            /// instances.
            /// </summary>
            internal void setup(plant_cpu_vo vo)
            {
                var mesh = new Mesh
                {
                    name      = "__PLANT_GROUP_CPU_MESH__",
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild
                };
                mesh.SetVertices(_vertics);
                mesh.SetUVs(0, _uv0);
                mesh.SetUVs(1, _uv1);
                mesh.SetUVs(2, _uv2);
                mesh.SetUVs(3, _uv3);
                mesh.SetIndices(_indices.ToArray(), MeshTopology.Triangles, 0);
                mesh.RecalculateNormals();
                vo.setup(mesh).setup(_instances);
            }

            /// <summary>
            /// Fills parallel per-plant arrays that all share the same index.
            /// </summary>
            private void build_gpu_instancing()
            {
                _matrics    = new Matrix4x4[_count];
                _winds      = new Vector4[_count];
                _forces     = new Vector4[_count];
                _scales     = new Vector4[_count];
                _timeOffsets = new Vector4[_count];

                var vertexCount = _samples[0].vertexCount;

                for (int i = 0; i < _count; i++)
                {
                    create_plant_gi(i, vertexCount);
                }
                isDone = true;
            }

            /// <summary>
            /// Uses only the first sample. The matrix carries unit scale, and the random scale is
            /// stored separately in _scales for the shader. The random draws follow the same order
            /// as in the CPU layout.
            /// </summary>
            private void create_plant_gi(int index, int vertexCount)
            {
                var sample = _samples[0];

                var pos = _area.GetRandomPosition(_random);

                var scale  = Vector3.Lerp(sample.minScale, sample.maxScale, (float) _random.NextDouble());
                var offset = Vector3.Lerp(sample.minOffset, sample.maxOffset, (float) _random.NextDouble());
                var rot    = Mathf.Lerp(sample.orient.x, sample.orient.y, (float) _random.NextDouble());
                var m4 = Matrix4x4.TRS(pos, Quaternion.Euler(0f, rot, 0f), Vector3.one);
                var timeOffset = Mathf.Lerp(sample.timeOffset.x, sample.timeOffset.y, (float) _random.NextDouble());
                var timeScale = Mathf.Lerp(sample.timeScale.x, sample.timeScale.y, (float) _random.NextDouble());

                _matrics[index]    = m4;
                _winds[index]      = offset;
                _scales[index]     = scale;
                _forces[index]     = Vector3.zero;
                // The Vector2 widens to a Vector4, leaving z and w at zero.
                _timeOffsets[index] = new Vector2(timeOffset, timeScale);

                var instance = new PlantInstance
                {
                    position    = pos, force       = Vector3.zero, numVertices = vertexCount,
                };

                _instances[index] = instance;
            }

            /// <summary>
            /// Hands over array references, so forces the worker later writes into the forces array
            /// are picked up by the next draw.
            /// </summary>
            internal void setup(plant_gpu_vo vo)
            {
                vo.setup(_matrics, _winds, _forces,_scales,_timeOffsets).setup(_instances)
                  .setup(_samples[0].sharedMesh);
            }

            private void do_dispose()
            {
                // The flag stops the pooled lists from being released twice when Dispose runs and
                // the finalizer also fires.
                if (_disposed) return;
                _disposed = true;

                if (_vertics != null) ListPool<Vector3>.Release(_vertics);
                if (_uv0 != null) ListPool<Vector4>.Release(_uv0);
                if (_uv1 != null) ListPool<Vector4>.Release(_uv1);
                if (_uv2 != null) ListPool<Vector4>.Release(_uv2);
                if (_uv3 != null) ListPool<Vector4>.Release(_uv3);
                if (_indices != null) ListPool<int>.Release(_indices);

                _vertics = null;
                _uv0 = null;
                _uv1 = null;
                _uv2 = null;
                _uv3 = null;
                _indices = null;
            }

            ~plant_builder()
            {
                do_dispose();
            }

            public void Dispose()
            {
                do_dispose();
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// CPU view: owns a clone of the material and the merged mesh. It builds the mesh in a
        /// coroutine when the bounds first become visible, hides the renderer while off screen, and
        /// destroys the mesh once the area has stayed out of view for delayDestroy. Force results
        /// from the worker are copied into the mesh's uv2 channel.
        /// </summary>
        private class plant_cpu_vo : IPlaneVO
        {
            private PlantGroup_Dll         _group;
            private Mesh                _mesh;
            private MeshFilter          _filter;
            private PlantInstance[]             _instances;
            private Renderer            _renderer;
            private Material            _material;
            /// <summary>
            /// Per-vertex uv2 data of the merged mesh; the native update writes into it on the
            /// worker and copy_to_mesh uploads it.
            /// </summary>
            private Vector4[]           _cpp_force;
            /// <summary>
            /// Number of valid entries in _safe_colliders; the array itself may be longer.
            /// </summary>
            private int                 _num_collider;
            private readonly string     _name;
            private bool                _meshBuilt;
            private readonly float      _force_mul;
            private readonly float      _range_mul;
            private readonly float      _lerp;
            private double              _lastTimeInCamera;
            private bool                _visible;
            private Coroutine           _buildProcess;

            /// <summary>
            /// Collider spheres written on the main thread and read by the worker, locked on both
            /// sides.
            /// </summary>
            private readonly List<Vector4> _share_collider = new List<Vector4>(10);
            /// <summary>
            /// Starts true; afterwards taken from bit 0 of the native result. While it is true and
            /// no entities are present, updates are skipped.
            /// </summary>
            private bool                   _all_zero       = true;

            private UpdateStatus   _status = UpdateStatus.Idle;
            /// <summary>
            /// Worker-side copy of the colliders, grown when more are needed.
            /// </summary>
            private Vector4[]      _safe_colliders = new Vector4[10];

            /// <summary>
            /// The material is cloned so that colour and emission settings do not touch the shared
            /// asset.
            /// </summary>
            internal plant_cpu_vo(PlantGroup_Dll g)
            {
                _group    = g;
                _name     = g.name;
                _filter   = g._filter;
                _renderer = g._renderer;
                if (_renderer)
                {
                    _material = new Material(g._material) {name = "__PLANT_GROUP_RUNTIME__"};

                    _renderer.sharedMaterial = _material;
                }

                _material.SetColor(ShaderProperty.Color, g._color);
                _material.SetFloat(ShaderProperty.Emission, g._emission);
                _force_mul = g._forceMultiple;
                _range_mul = g._rangeMultiple;
                _lerp      = g._lerp;
            }

            /// <summary>
            /// Any earlier mesh is destroyed first. Reading uv2 back gives the force buffer one
            /// entry per merged vertex, starting from the baked distances.
            /// </summary>
            internal plant_cpu_vo setup(Mesh mesh)
            {
                destory_asset();
                _mesh = mesh;

                using (var obj = default(RecycleListVO<Vector4>))
                {
                    var list = obj.list;
                    _mesh.GetUVs(2, list);
                    _cpp_force = list.ToArray();
                    if (_filter) _filter.sharedMesh = mesh;
                    return this;
                }
            }

            internal void setup(PlantInstance[] instances)
            {
                _instances = instances;
            }

            /// <summary>
            /// The timestamp is refreshed on every visible tick. A build starts only when the area
            /// turns visible with no mesh and no build already running. The renderer is toggled
            /// only when visibility changes.
            /// </summary>
            private void set_visible(bool val, double now)
            {
                if (val)
                    _lastTimeInCamera = now;
                if (_visible == val) return;

                _visible = val;
                if (val)
                {
                    if (_buildProcess == null && !_mesh)
                    {
                        _buildProcess = _group.StartCoroutine(build_process());
                    }
                }
                else
                {
                    _lastTimeInCamera = now;
                }

                if (_renderer) _renderer.enabled = val;
            }

            /// <summary>
            /// E.g. with delayDestroy 10 and the last visible tick at 100, the mesh goes on the
            /// first hidden tick at 110 or later; it never goes while a build is in progress.
            /// </summary>
            private void try_destroy_mesh_outside(double now)
            {
                if (_visible) return;
                if (!_mesh) return;
                if (_buildProcess != null) return;
                if (now - _lastTimeInCamera < _group.delayDestroy) return;
                if (_filter) _filter.sharedMesh = null;
                destory_asset();
            }

            public void Tick(double now)
            {
                // Visibility is updated first so the destroy check sees this tick's state.
                set_visible(Helper.detect_camera(_group._bounds), now);
                try_destroy_mesh_outside(now);

                update_collider();
            }

            /// <summary>
            /// Idle takes a collider snapshot, marks Caculate and queues the worker; Caculate
            /// waits; CopyToMesh uploads the result and returns to Idle.
            /// </summary>
            private void update_collider()
            {
                if (!_meshBuilt && !_mesh) return;
                if (_group._collideList.Count == 0 && _all_zero)
                    return;

                switch (_status)
                {
                    case UpdateStatus.Idle:
                        Helper.set_collider(_group._collideList, _share_collider, _range_mul);
                        _status = UpdateStatus.Caculate;
                        ThreadSystem.Run(static_update_colldier);
                        break;
                    case UpdateStatus.Caculate:
                        break;
                    case UpdateStatus.CopyToMesh:
                        copy_to_mesh();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// Runs on a worker thread: copies the collider snapshot under the lock, then runs the
            /// native update over every plant. Bit 0 of the result sets _all_zero and bit 1
            /// requests a mesh upload; e.g. 3 does both. An error result of -1 is logged and
            /// treated as 0, so the status returns to Idle and the update is retried on a later
            /// tick.
            /// </summary>
            private void static_update_colldier()
            {
                if (_safe_colliders == null)
                    return;
                lock (_share_collider)
                {
                    _safe_colliders = Helper.copy_collection(_share_collider, _safe_colliders, out _num_collider);
                }

                int res = NavDll.plant_updateforce(ref _instances[0], _instances.Length, ref _safe_colliders[0],
                                                   _num_collider, ref _cpp_force[0], _force_mul, _lerp);
                if (res == -1)
                {
                    GlobalLogger.Error($"{_name} update error: cpp_plant_group lost");
                    res = 0;
                }

                _all_zero = (res & 1) != 0;
                bool isInCamera = (res & 2) != 0;
                _status = isInCamera ? UpdateStatus.CopyToMesh : UpdateStatus.Idle;
            }

            /// <summary>
            /// The status is reset first, so the cycle restarts even when the mesh has already been
            /// destroyed.
            /// </summary>
            private void copy_to_mesh()
            {
                _status = UpdateStatus.Idle;
                if (!_mesh)
                    return;
                using (var obj = default(RecycleListVO<Vector4>))
                {
                    var list = obj.list;
                    list.AddRange(_cpp_force);
                    _mesh.SetUVs(2, list);
                }
            }

            /// <summary>
            /// The layout is built on a worker, polled once per frame, then applied on the main
            /// thread; the using block returns the builder's pooled lists.
            /// </summary>
            private IEnumerator build_process()
            {
                using (var builder = new plant_builder(_group))
                {
                    builder.Start(true, false);
                    while (!builder.isDone)
                    {
                        yield return null;
                    }

                    builder.setup(this);
                    _meshBuilt    = true;
                    _buildProcess = null;
                }
            }

            /// <summary>
            /// Builds synchronously on the calling thread and applies colour and emission to the
            /// material again.
            /// </summary>
            internal plant_cpu_vo Build()
            {
                using (var builder = new plant_builder(_group))
                {
                    builder.Start(false, false);
                    builder.setup(this);
                    _meshBuilt = true;
                    _material.SetColor(ShaderProperty.Color, _group._color);
                    _material.SetFloat(ShaderProperty.Emission, _group._emission);
                }

                return this;
            }

            /// <summary>
            /// DestroyImmediate is used so that this also works in edit mode.
            /// </summary>
            private void destory_asset()
            {
                if (_filter) _filter.sharedMesh = null;
                if (_mesh)
                {
                    Object.DestroyImmediate(_mesh);
                }

                _mesh = null;
            }

            /// <summary>
            /// Stops a pending build, detaches and destroys the material clone, then releases the
            /// mesh.
            /// </summary>
            public void Dispose()
            {
                if (_buildProcess != null && _group)
                {
                    _group.StopCoroutine(_buildProcess);
                }

                if (_renderer) _renderer.sharedMaterial = null;

                if (_material)
                    Object.DestroyImmediate(_material);
                _buildProcess = null;

                destory_asset();
                _mesh     = null;
                _group    = null;
                _filter   = null;
                _renderer = null;
                _visible  = false;
                _material = null;
            }
        }

        /// <summary>
        /// GPU view: keeps per-instance arrays and the first sample's own mesh, which it references
        /// but never destroys. Each visible tick issues instanced draws in chunks of at most 511.
        /// Force updates run on a worker that writes directly into the forces array read by the
        /// draws.
        /// </summary>
        private class plant_gpu_vo : IPlaneVO
        {
            private Matrix4x4[]        _matrics;
            private Vector4[]          _winds;
            private Vector4[]          _forces;
            private Vector4[]          _scales;
            private Vector4[]          _timeOffsets;
            private PlantGroup_Dll        _group;
            private EventArea_Dll      _area;
            private bool               _visible;
            private Mesh               _mesh;

            private static readonly int TimeOffset = Shader.PropertyToID("_TimeOffset");
            private static readonly int Wind       = Shader.PropertyToID("_Wind");
            private static readonly int Scale      = Shader.PropertyToID("_Scale");
            private static readonly int Force      = Shader.PropertyToID("_Force");

            private          int           _num_collider;
            private          PlantInstance[]       _instances;
            private readonly float         _range_mul;
            private readonly float         _force_mul;
            private readonly float         _lerp;
            private          Material      _material;
            private          MaterialPropertyBlock _properties;
            private          Coroutine             _buildProcess;

            private readonly List<Vector4>   _share_collider = new List<Vector4>(10);
            private          UpdateStatus   _status          = UpdateStatus.Idle;
            private          bool           _all_zero        = true;
            private          Vector4[]      _safe_colliders  = new Vector4[10];

            /// <summary>
            /// Static, so every GPU view reuses the same pair of scratch buffers for chunked draws.
            /// </summary>
            private static readonly Vector4[]   propBuffer    = new Vector4[MAX_GPU_ARRAY];
            private static readonly Matrix4x4[] matrixBuffer  = new Matrix4x4[MAX_GPU_ARRAY];

            /// <summary>
            /// Forces instancing on a clone of the material and switches the shader. The renderer
            /// is disabled and the filter mesh cleared because drawing goes through Graphics
            /// instead.
            /// </summary>
            internal plant_gpu_vo(PlantGroup_Dll g)
            {
                _group     = g;
                _area      = g.area;
                _range_mul = g._rangeMultiple;
                _force_mul = g._forceMultiple;
                _lerp      = g._lerp;
                _material = new Material(g._material)
                {
                    name            = "__PLANT_GROUP_RUNTIME_GPU__",
                    enableInstancing = true,
                    shader           = Shader.Find("Pure/VertLit/PlantGroupInstancing"),
                };
                _material.SetColor(ShaderProperty.Color, g._color);
                _material.SetFloat(ShaderProperty.Emission, g._emission);

                if (g._renderer)
                {
                    g._renderer.sharedMaterial = _material;
                    g._renderer.enabled = false;
                }

                if (g._filter)
                {
                    g._filter.sharedMesh = null;
                }

                _properties           = new MaterialPropertyBlock();
            }

            internal plant_gpu_vo setup(Matrix4x4[] matrics, Vector4[] winds, Vector4[] forces, Vector4[] scales,
                                        Vector4[]  timeOffsets)
            {
                _matrics   = matrics;
                _winds     = winds;
                _forces    = forces;
                _scales    = scales;
                _timeOffsets = timeOffsets;
                return this;
            }

            internal plant_gpu_vo setup(PlantInstance[] list)
            {
                _instances = list;
                return this;
            }

            internal void setup(Mesh mesh)
            {
                _mesh = mesh;
            }

            /// <summary>
            /// Only records visibility and starts the first build; draw_graphics reads the flag,
            /// and no renderer is toggled here.
            /// </summary>
            private void set_visible(bool val)
            {
                if (_visible == val) return;
                _visible = val;
                if (val)
                {
                    if (_buildProcess == null && !_mesh)
                    {
                        _buildProcess = _group.StartCoroutine(build_process());
                    }
                }
            }

            public void Tick(double now)
            {
                if (!_area)
                    return;
                set_visible(Helper.detect_camera(_group._bounds));
                update_collider();
                draw_graphics();
            }

            /// <summary>
            /// The GPU worker sets the status back to Idle itself, so CopyToMesh never comes up for
            /// this view.
            /// </summary>
            private void update_collider()
            {
                if (!_mesh)
                    return;
                if (_group._collideList.Count == 0 && _all_zero)
                    return;
                switch (_status)
                {
                    case UpdateStatus.Idle:
                        Helper.set_collider(_group._collideList, _share_collider, _range_mul);
                        _status = UpdateStatus.Caculate;
                        ThreadSystem.Run(cpp_update_collider);
                        break;
                    case UpdateStatus.Caculate:
                        break;
                    case UpdateStatus.CopyToMesh:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// The arrays are pinned with fixed so the native call can use raw pointers into them;
            /// the result lands directly in the forces array.
            /// </summary>
            private unsafe void cpp_update_collider()
            {
                if (_safe_colliders == null)
                    return;
                if (_instances == null || _instances.Length == 0)
                    return;
                if (_forces == null || _forces.Length == 0)
                    return;

                lock (_share_collider)
                {
                    _safe_colliders = Helper.copy_collection(_share_collider, _safe_colliders, out _num_collider);
                }


                int res;
                fixed (PlantInstance* p_ins = _instances)
                fixed (Vector4* p_col = _safe_colliders)
                fixed (Vector4* f_col = _forces)
                {
                    res = NavDll.plant_updateforce_gpuinstancing(p_ins, _instances.Length,
                                                                p_col, _num_collider, 
                                                                f_col,
                                                                _force_mul, _lerp);
                }

                // Only bit 0 of the result is used here.
                _all_zero   = (res & 1) != 0;
                _status = UpdateStatus.Idle;
            }

            /// <summary>
            /// Up to 511 plants go in one call; e.g. 1200 plants are drawn as 511, 511 and 178.
            /// </summary>
            private void draw_graphics()
            {
                if (!_visible) return;
                if (!_material)
                    return;
                if (_matrics == null || _matrics.Length == 0)
                    return;
                if (!_mesh)
                    return;

                int total = _matrics.Length;
                if (total <= MAX_GPU_ARRAY)
                {
                    draw_single_batch(total);
                }
                else
                {
                    for (int ptr=0; ptr < total;)
                    {
                        draw_batch(ref ptr, total);
                    }
                }
            }

            /// <summary>
            /// The whole arrays are passed, since they fit within one instanced call.
            /// </summary>
            private void draw_single_batch(int count)
            {
                _properties.SetVectorArray(Scale, _scales);
                _properties.SetVectorArray(Wind, _winds);
                _properties.SetVectorArray(Force, _forces);
                _properties.SetVectorArray(TimeOffset, _timeOffsets);
                Graphics.DrawMeshInstanced(_mesh, 0, _material, _matrics, count, _properties,
                                           UnityEngine.Rendering.ShadowCastingMode.Off);
            }

            /// <summary>
            /// Copies this chunk into the static buffers; entries past blockCount still hold older
            /// data, but only blockCount instances are drawn. The finally block always advances
            /// ptr, so the loop in draw_graphics ends even if a draw throws.
            /// </summary>
            private void draw_batch(ref int ptr, int total)
            {
                int blockCount = total - ptr;
                blockCount = Mathf.Min(blockCount, MAX_GPU_ARRAY);
                try
                {
                    Array.Copy(_scales, ptr, propBuffer, 0, blockCount);
                    _properties.SetVectorArray(Scale, propBuffer);

                    Array.Copy(_winds, ptr, propBuffer, 0, blockCount);
                    _properties.SetVectorArray(Wind, propBuffer);

                    Array.Copy(_forces, ptr, propBuffer, 0, blockCount);
                    _properties.SetVectorArray(Force, propBuffer);

                    Array.Copy(_timeOffsets, ptr, propBuffer, 0, blockCount);
                    _properties.SetVectorArray(TimeOffset, propBuffer);

                    Array.Copy(_matrics, ptr, matrixBuffer, 0, blockCount);
                    Graphics.DrawMeshInstanced(_mesh, 0, _material, matrixBuffer, blockCount, _properties,
                                               UnityEngine.Rendering.ShadowCastingMode.Off);
                }
                finally
                {
                    ptr += blockCount;
                }
            }

            /// <summary>
            /// The builder runs on a worker for the instanced layout; its results are applied on
            /// the main thread once it is done.
            /// </summary>
            private IEnumerator build_process()
            {
                using (var builder = new plant_builder(_group))
                {
                    builder.Start(true, true);
                    while (!builder.isDone)
                    {
                        yield return null;
                    }

                    builder.setup(this);
                    _buildProcess   = null;
                }
            }

            /// <summary>
            /// The mesh reference is only dropped, since it belongs to the prefab.
            /// </summary>
            public void Dispose()
            {
                _group = null;
                _area = null;
                _mesh = null;
                if (_material)
                    Object.DestroyImmediate(_material);
                _material = null;
            }
        }

        private static class Helper
        {
            /// <summary>
            /// Each collider is packed as xyz position with w set to radius times mul, e.g. radius
            /// 0.5 and mul 2 give 1. Model entities also add one sphere per physics cylinder. The
            /// list is cleared and rebuilt under the lock that the worker copy also takes.
            /// </summary>
            internal static void set_collider(IList<IMovable> list, IList<Vector4> shareColliders, float mul)
            {
                lock (shareColliders)
                {
                    shareColliders.Clear();
                    
                    for (int i = 0; i < list.Count; i++)
                    {
                        var entity = list[i];
                        var pos = entity.position;
                        
                        shareColliders.Add(new Vector4(pos.x, pos.y, pos.z, entity.radius * mul));

                        if (entity is game.ai.entity.IModelEntity m && m.physic?.cylinders is var walls && walls is {})
                        {
                            for (int j = 0; j < walls.Count; j++)
                            {
                                var wall = walls[j];
                                pos = wall.position;
                                shareColliders.Add(new Vector4(pos.x, pos.y, pos.z, wall.radius * mul));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reuses dst when it is big enough, otherwise allocates an array of exactly count;
            /// e.g. with 14 items and a 10-slot array, a 14-slot array is returned. Callers must
            /// use count, not the array length.
            /// </summary>
            internal static T[] copy_collection<T>(ICollection<T> src, T[] dst, out int count)
            {
                count = src.Count;
                if (dst.Length < count)
                {
                    dst = new T[count];
                }

                src.CopyTo(dst, 0);

                return dst;
            }

            /// <summary>
            /// Projects the four corners of bounds, on the y = 0 plane, into viewport space and
            /// tests whether their enclosing rectangle overlaps the unit viewport. Without any
            /// camera it returns false, so nothing is built or shown.
            /// </summary>
            internal static bool detect_camera(Rect bounds)
            {
                Camera cam = SceneCenter.mainCamera;
                if (cam == null) cam = Camera.main;
                if (!cam) return false;
                var verts = VectorMath.verts;
                verts[0] = cam.WorldToViewportPoint(new Vector3(bounds.x, 0, bounds.y));
                verts[1] = cam.WorldToViewportPoint(new Vector3(bounds.x, 0, bounds.yMax));
                verts[2] = cam.WorldToViewportPoint(new Vector3(bounds.xMax, 0, bounds.yMax));
                verts[3] = cam.WorldToViewportPoint(new Vector3(bounds.xMax, 0, bounds.y));
                var screenRect = RectMath2F.CaculateBoundary(verts);
                return screenRect.Overlaps(new Rect(0, 0, 1, 1));
            }
        }

        private interface IPlaneVO
        {
            void Dispose();
            void Tick(double now);
        }

        /// <summary>
        /// Serialized prototype. The internal mesh fields are filled by collect_meshinfo each time
        /// a builder starts.
        /// </summary>
        [Serializable]
        public class Sample
        {
            public GameObject prefab;
            /// <summary>
            /// Relative weight; weights are divided by their total during the pick, so they need
            /// not add up to 1.
            /// </summary>
            public float      weight = .5f;

            /// <summary>
            /// Per-plant offset drawn between these bounds; it is stored as uv1 in CPU mode and as
            /// the wind value in GPU mode.
            /// </summary>
            public Vector3 minOffset    = new Vector3(-.7f, 0, -.7f);
            public Vector3 maxOffset    = new Vector3(-.7f, 0, -.7f);
            public Vector3 minScale     = Vector3.one;
            public Vector3 maxScale     = Vector3.one;
            /// <summary>
            /// Yaw range in degrees for the random rotation about the Y axis.
            /// </summary>
            public Vector2 orient       = new Vector2(0, 360);
            public Vector2 timeOffset   = new Vector2(0, 1);
            public Vector2 timeScale    = new Vector2(10, 10);

            internal int     []   indices;
            internal Vector3 []   vertices;
            internal Vector2 []   uvs;
            internal Color   []   colors;
            internal Mesh         sharedMesh;
            internal int          vertexCount;

            /// <summary>
            /// The arrays are reset to empty first, so a missing prefab, filter or mesh leaves
            /// empty vertex data behind. In instancing mode only the mesh reference and its vertex
            /// count are read.
            /// </summary>
            internal void collect_meshinfo(bool instancing)
            {
                indices = EmptyArray<int>.Zero;
                vertices = EmptyArray<Vector3>.Zero;
                uvs = EmptyArray<Vector2>.Zero;
                colors = EmptyArray<Color>.Zero;

                if (!prefab)
                {
                    Debug.LogError("prefab lost");
                    return;
                }

                var filter = prefab.GetComponentInChildren<MeshFilter>();
                if (!filter)
                {
                    Debug.LogError($"{prefab} has no meshfilter");
                    return;
                }

                sharedMesh = filter.sharedMesh;
                if (!sharedMesh)
                {
                    Debug.LogError($"{prefab} has no mesh");
                    return;
                }

                vertexCount = sharedMesh.vertexCount;
                if (!instancing)
                {
                    indices = sharedMesh.triangles;
                    vertices = sharedMesh.vertices;
                    uvs = sharedMesh.uv;
                    colors = sharedMesh.colors;
                }
            }
        }

        /// <summary>
        /// Idle moves to Caculate on the main thread; the worker then moves it to CopyToMesh or
        /// back to Idle. Only the CPU view ever reaches CopyToMesh.
        /// </summary>
        private enum UpdateStatus
        {
            Idle       = 0,
            Caculate   = 1,
            CopyToMesh = 2
        }
    }
}
