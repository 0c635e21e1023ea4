/*
 * Runs weather and time of day. At random intervals it picks a Weather level by weight, then
 * blends a snapshot from the previous state to the target over duration. The blended snapshot sets
 * element material alphas and the volumes of one AudioSource per distinct clip, and can fire
 * thunder elements at random. Every tick, light colours, a global shader colour and the scene
 * ambient light are tinted by gradients sampled at a looping clock, times the blended weather
 * colours. init_manager must run before the snapshots are used, and the currentIndex setter, Tick
 * and update_elements share the _prev, _current and _next snapshots.
 */
using System;
using game.manager;
using game.mono.mono;
using pure.ticker;
using pure.utils.material;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.scene.asset;
using UnityEngine;
using Random = UnityEngine.Random;

namespace game.mono.fx {
    public abstract class WeatherManager_Dll : TickableMono {
        /// <summary>
        /// Serialized so the level chosen in the inspector is the one snapshotted at init.
        /// </summary>
        [SerializeField]
        int _currentIndex;

        /// <summary>
        /// Every element's alphas array needs at least one entry per level, because snap_to reads
        /// alphas[level].
        /// </summary>
        public Weather[] levels = new Weather[0];

        /// <summary>
        /// Length of one clock cycle in unscaled seconds, since clock divides elapsed unscaled time
        /// by it.
        /// </summary>
        public int loopDuration = 3600;

        [Range(0, 24)]
        public int startClock = 12;

        [SerializeField]
        public LightCurve[] lights = new LightCurve[0];

        public ColorCurve sunLayerCurve;

        public ColorCurve sunAmbientCurve;

        public Element[] elements = new Element[0];

        /// <summary>
        /// A value of 0 makes Tick return at once, so nothing is blended, followed or tinted.
        /// </summary>
        public UpdateMode updateMode = 0;


        [Range(0.1f, 5f)]
        public float duration = 1f;

        /// <summary>
        /// Seconds between random picks, drawn between x and y. OnEnable raises each part to at
        /// least 1.
        /// </summary>
        public Vector2 interval = new Vector2(60, 120);

        /// <summary>
        /// Template that init_manager copies into one added AudioSource per distinct clip.
        /// </summary>
        public AudioSource audioSource;
        public Transform[] cameraFollow;
        AudioSource[] _audioSource;
        Snap _prev;
        Snap _current;
        Snap _next;
        /// <summary>
        /// Time the current blend started. Tick measures blend progress from it.
        /// </summary>
        double _snap_time;
        double _next_random_time;
        bool _inited;
        float _loopStart;
        float _startTime;

        public int currentIndex {
            get => _currentIndex;
            set {
                // Clamps into the level range. With 5 levels, 7 becomes 4.
                value = Mathf.Max(0, Mathf.Min(value, levels.Length - 1));
                if (_currentIndex == value)
                    return;
                _currentIndex = value;
                _snap_time = SystemTime.GetTime();
                // Copying what is shown now into _prev makes a change during a blend start from
                // the partly blended state instead of jumping.
                _current.CopyTo(_prev);
                _next = snap_to(_currentIndex);
            }
        }

        [Serializable]
        public class Weather {
            public AudioClip sound;

            public float volumn;

            /// <summary>
            /// Chance, from 0 to 1, that each thunder element fires on a given tick while this
            /// weather is shown.
            /// </summary>
            public float thunderSeed;

            public Color light = Color.white;

            public Color layer = Color.white;

            public Color ambient = Color.white;

            public float[] alphas = new float[0];

            /// <summary>
            /// Relative weight used by pick_weather.
            /// </summary>
            public float weight = 1;
        }

        [Serializable]
        public class Element {
            public GameObject target;
            public bool thunder;
            public float thunderDuration;
            [NonSerialized]
            internal Material[] materials;
            [NonSerialized]
            internal Color[] colors;
            public float[] alphas = new float[0];

            double _thundertime;
            bool _thundering;

            /// <summary>
            /// Gathers every non-null material on the target's child renderers, and records each
            /// one's tint colour or main colour as the base for SetAlpha. A material with neither
            /// property keeps a fully transparent black base.
            /// </summary>
            internal void Collect() {
                if (!target)
                    return;

                using var d0 = new RecycleListVO<Renderer>();
                using var d1 = new RecycleListVO<Material>();
                var rs = d0.list;
                var ms = d1.list;

                target.GetComponentsInChildren(rs);
                foreach (var item in rs) {
                    var mats = RuntimeObject.GetMaterials(item);
                    foreach (var mat in mats) {
                        if (mat)
                            ms.Add(mat);
                    }
                }
                materials = ms.ToArray();
                colors = new Color[materials.Length];
                for (int i = 0; i < colors.Length; i++) {
                    if (materials[i].HasProperty(ShaderProperty.TintColor)) {
                        colors[i] = materials[i].GetColor(ShaderProperty.TintColor);
                    } else if (materials[i].HasProperty(ShaderProperty.Color)) {
                        colors[i] = materials[i].GetColor(ShaderProperty.Color);
                    }
                }
            }

            /// <summary>
            /// Scales the recorded base alpha rather than the current one, so repeated calls do not
            /// compound. A base of 0.8 with a = 0.5 gives 0.4.
            /// </summary>
            internal void SetAlpha(float a) {
                for (int i = 0; i < colors.Length; i++) {
                    var color = colors[i];
                    color.a = a * color.a;
                    materials[i].SetColor(color);
                }
            }

            /// <summary>
            /// A lit element stays on for thunderDuration whatever use says, then switches off. A
            /// new flash can start only on a later call in which use is true.
            /// </summary>
            internal void UpdateThunder(double now, bool use) {
                if (!thunder || !target)
                    return;
                if (_thundering) {
                    if (now - _thundertime > thunderDuration) {
                        GameObjectUtils.SetActive(target, false);
                        _thundering = false;
                    }
                } else if (use) {
                    _thundering = true; // 闪电有--条件限制，不能次次使用
                    _thundertime = now;
                    GameObjectUtils.SetActive(target, true);
                }
            }
        }

        /// <summary>
        /// Blendable copy of one weather level, holding colours, thunder chance, one alpha per
        /// element and one volume per created AudioSource.
        /// </summary>
        class Snap {
            internal Color layer;
            internal Color light;
            internal Color ambient;
            internal float thunderSeed;
            internal float[] alphas;
            internal float[] volumns;

            internal Snap Clone() {
                var r = new Snap();
                CopyTo(r);
                return r;
            }

            internal void CopyTo(Snap to) {
                to.layer = layer;
                to.light = light;
                to.ambient = ambient;
                to.thunderSeed = thunderSeed;
                to.alphas = copy_array(alphas, to.alphas);
                to.volumns = copy_array(volumns, to.volumns);
            }

            /// <summary>
            /// Writes into this snapshot's own arrays, so they must already match the lengths of
            /// start and end, as CopyTo and snap_to ensure.
            /// </summary>
            internal void Lerp(Snap start, Snap end, float t) {
                layer = Color.Lerp(start.layer, end.layer, t);
                light = Color.Lerp(start.light, end.light, t);
                ambient = Color.Lerp(start.ambient, end.ambient, t);
                thunderSeed = Mathf.Lerp(start.thunderSeed, end.thunderSeed, t);
                for (int i = 0; i < alphas.Length; i++) {
                    alphas[i] = Mathf.Lerp(start.alphas[i], end.alphas[i], t);
                }
                for (int i = 0; i < volumns.Length; i++) {
                    volumns[i] = Mathf.Lerp(start.volumns[i], end.volumns[i], t);
                }
            }
        }

        public abstract class Curve {
            public Gradient gradient;
        }

        [Serializable]
        public class LightCurve : Curve {
            internal Color source;

            public Light light;

            public UpdateMode mode = 0;
        }

        [Serializable]
        public class ColorCurve : Curve {
        }

        [Flags]
        public enum UpdateMode {
            RandomWeather = 1 << 0,
            UpdateSun = 1 << 1,
        }

        /// <summary>
        /// Reuses dst when its length already matches, which avoids a new array on each CopyTo.
        /// </summary>
        static T[] copy_array<T>(T[] src, T[] dst) {
            if (dst == null || dst.Length != src.Length) {
                dst = new T[src.Length];
            }
            Array.Copy(src, dst, src.Length);
            return dst;
        }

        Snap snap_to(int level) {
            var result = new Snap();
            snap_to(result, level);
            return result;
        }

        void snap_to(Snap snap, int level) {
            if (level < 0 || level >= levels.Length)
                throw new Exception("out range");
            var src = levels[level];
            snap.ambient = src.ambient;
            snap.layer = src.layer;
            snap.light = src.light;
            snap.thunderSeed = src.thunderSeed;
            snap.alphas = new float[elements.Length];
            for (int i = 0; i < elements.Length; i++) {
                snap.alphas[i] = elements[i].alphas[level];
            }
            snap.volumns = new float[_audioSource.Length];
            // Only the source whose clip is this level's sound gets its volume, and all others get
            // 0. Blending therefore fades one clip out as another fades in.
            for (int i = 0; i < _audioSource.Length; i++) {
                if (src.sound && _audioSource[i].clip == src.sound) {
                    snap.volumns[i] = src.volumn;
                } else {
                    snap.volumns[i] = 0;
                }
            }
        }

        /// <summary>
        /// Runs only once per component.
        /// </summary>
        void init_manager() {
            if (_inited) return;
            _inited = true;
            // For example, startClock 6 gives t = 0.25 and, with a 3600-second loop, a clock
            // offset of 900 seconds.
            var t = startClock / 24f;
            _loopStart = t * loopDuration;
            _startTime = Time.unscaledTime;

            // Untinted light colours are captured first, because update_lights always multiplies
            // from this source and never from the tinted colour.
            for (int i = 0; i < lights.Length; i++) {
                lights[i].source = lights[i].light.color;
            }
            foreach (var item in elements) {
                item.Collect();
            }
            // Elements start hidden. update_elements shows those whose alpha is above the
            // threshold.
            for (int i = 0; i < elements.Length; i++) {
                var element = elements[i];
                if (element.target)
                    GameObjectUtils.SetActive(element.target, false);
            }

            if (!audioSource) {
                _audioSource = new AudioSource[0];
            } else {
                using (var vo = new RecycleListVO<AudioClip>()) {
                    var list = vo.list;
                    for (int i = 0; i < levels.Length; i++) {
                        var level = levels[i];
                        var clip = level.sound;
                        if (clip && !list.Contains(clip)) {
                            list.Add(clip);
                        }
                    }
                    _audioSource = new AudioSource[list.Count];
                    for (int i = 0; i < list.Count; i++) {
                        var audio = gameObject.AddComponent<AudioSource>();
                        audioSource.CopyTo(audio);
                        audio.playOnAwake = false;
                        audio.clip = list[i];
                        _audioSource[i] = audio;
                    }
                }
            }
            // Snapshots are built last because snap_to sizes their arrays from elements and
            // _audioSource, which are set up above.
            _prev = snap_to(_currentIndex);
            _current = _prev.Clone();
            update_elements(_current);
        }

        protected override void OnEnable() {
            interval = Vector2.Max(interval, Vector2.one);
            init_manager();
            AddToManager();
            // Zero makes the first Tick pick a weather at once.
            _next_random_time = 0;
        }

        public override void Tick(double now) {
            if (updateMode == 0)
                return;
            if ((updateMode & UpdateMode.RandomWeather) != 0) {
                if (now > _next_random_time) {
                    // If the same index is picked again, the setter returns early and no new blend
                    // starts.
                    currentIndex = pick_weather();
                    _next_random_time = now + Mathf.Lerp(interval.x, interval.y, Random.value);
                }
                if (_next != null) {
                    // Blend progress is elapsed time over duration. With duration 1 and 0.4
                    // seconds elapsed, t is 0.4.
                    var t = (float)(now - _snap_time) / duration;
                    if (t > 1) t = 1; // update over
                    _current.Lerp(_prev, _next, t);
                    update_elements(_current);
                    // When the blend completes, _next is cleared and blending and element updates
                    // stop until the next change.
                    if (t >= 1) {
                        _next = null;
                    }
                }
                update_thunder(now);
            }
            // Keeps every follow transform at the camera controller's surface point.
            if (cameraFollow.Length != 0 && SceneCenter.camCtrl != null) {
                var surface = SceneCenter.camCtrl.surface;
                for (int i = 0; i < cameraFollow.Length; i++) {
                    cameraFollow[i].position = surface;
                }
            }

            var clock = this.clock;
            update_lights(clock);
            update_layers_and_ambient(clock);
        }

        public bool useDebugClock;

        [Range(0, 24)]
        public float debugClock;

        public float clock {
            get {
                // Returns the fraction of the day cycle from 0 to 1. With a debug clock of 18 it
                // is 0.75. Otherwise, for a 3600-second loop, a 1800-second offset and 900 seconds
                // elapsed, it is 2700 / 3600 = 0.75.
                if (useDebugClock) {
                    return debugClock / 24f;
                } else
                return ((Time.unscaledTime - _startTime + _loopStart) % loopDuration / loopDuration);
            }
        }

        void update_thunder(double now) {
            if (_current == null)
                return;
            for (int i = 0; i < elements.Length; i++) {
                var element = elements[i];
                if (element.thunder) {
                    // Rolls once per thunder element per tick against the blended thunder chance.
                    var use = Random.value <= _current.thunderSeed;
                    element.UpdateThunder(now, use);
                }
            }
        }

        /// <summary>
        /// Each light's mode picks its factors: the sun gradient at t, the blended weather light
        /// colour, both, or neither, on top of the captured source colour.
        /// </summary>
        void update_lights(float t) {
            for (int i = 0; i < lights.Length; i++) {
                var cv = lights[i];
                var color = cv.source;
                if ((cv.mode & UpdateMode.UpdateSun) != 0) {
                    var a = cv.gradient.Evaluate(t);
                    color *= a;
                }
                if ((cv.mode & UpdateMode.RandomWeather) != 0) {
                    color *= _current.light;
                }
                cv.light.color = color;
                // Turns the light off when the final alpha is 0, and writes enabled only when it
                // changes.
                if (cv.light.enabled != (color.a > 0)) {
                    cv.light.enabled = color.a > 0;
                }
            }
        }

        void update_layers_and_ambient(float t) {
            var layerColor = Color.white;
            if ((updateMode & UpdateMode.UpdateSun) != 0) {
                layerColor = sunLayerCurve.gradient.Evaluate(t);
            }
            if ((updateMode & UpdateMode.RandomWeather) != 0) {
                layerColor *= _current.layer;
            }
            // The layer colour is published globally for shaders under this name.
            Shader.SetGlobalColor("pure_WeatherColor", layerColor);

            // Ambient is changed only when the main camera's RenderSettingCache_Dll is the current
            // setting for this object's scene.
            var camera = SceneCenter.mainCamera;
            var cache = camera ? camera.GetComponent<RenderSettingCache_Dll>() : null;
            if (!cache || cache == null)
                return;
            if (!RenderSettingCache_Dll.TryGetCurrentSetting(gameObject.scene, out var current))
                return;
            if (current != cache)
                return;
            var ambientColor = Color.white;
            if ((updateMode & UpdateMode.UpdateSun) != 0) {
                ambientColor = sunAmbientCurve.gradient.Evaluate(t);
            }
            if ((updateMode & UpdateMode.RandomWeather) != 0) {
                ambientColor *= _current.ambient;
            }

            // Multiplies the cached ambient instead of the live value, so tints do not build up
            // from tick to tick.
            RenderSettings.ambientLight = current.ambientLight * ambientColor;
        }

        int pick_weather() {
            var sum = 0f;
            for (int i = 0, n = levels.Length; i < n; i++) {
                var weather = levels[i];
                sum += weather.weight;
            }
            // Weighted pick. For weights 1 and 3, the sum is 4, and Random.value 0.3 gives 1.2,
            // which passes the first sum of 1 and falls within 4, so index 1 is chosen.
            var t = Random.value * sum;
            sum = 0;
            for (int i = 0, n = levels.Length; i < n; i++) {
                var weather = levels[i];
                sum += weather.weight;
                if (t <= sum)
                    return i;
            }
            // Reached only if the running sum never reaches t, for example when all weights are 0
            // or there are no levels.
            return 0;
        }

        void update_elements(Snap snap) {
            for (int i = 0; i < elements.Length; i++) {
                var element = elements[i];
                if (!element.target)
                    continue;
                var alpha = snap.alphas[i];
                // Thunder elements are switched only by UpdateThunder, so their blended alpha is
                // ignored here.
                if (element.thunder) {
                    continue;
                } else if (alpha <= 0.001f) {
                    GameObjectUtils.SetActive(element.target, false);
                    continue;
                }

                var go = elements[i].target;
                // An element that becomes visible restarts its effect when it has an
                // FxBulletPrefab_Dll.
                if (!go.activeSelf) {
                    go.SetActive(true);
                    var asset = go.GetComponent<FxBulletPrefab_Dll>();
                    if (asset)
                        asset.Play();
                }
                elements[i].SetAlpha(snap.alphas[i]);
            }
            for (int i = 0; i < snap.volumns.Length; i++) {
                var source = _audioSource[i];
                source.volume = snap.volumns[i];
                // Sources start playing above a volume of 0.01 and stop at or below it, so silent
                // clips do not keep playing.
                if (source.volume > .01f && !source.isPlaying) {
                    source.Play();
                } else if (source.volume <= 0.01f && source.isPlaying) {
                    source.Stop();
                }
            }
        }
    }
}
