/*
 * Renders planar reflections into a temporary RenderTexture and feeds it to the renderer's shared
 * material. Tick runs once per tick and tests the renderer bounds against the main camera's
 * frustum. When the renderer is visible, the instance joins a RenderCache, renders it and updates
 * the material. When it is not visible, it leaves the cache. Instances with the same plane,
 * offset, rotation, mask and sample rate share one RenderCache, so they share one hidden camera
 * and one texture. All caches are released and forgotten on EntityManager.ClearCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using game.manager;
using pure.refactor.attributes;
using pure.utils.mathTools;
using pure.utils.memory;
using XLua;

namespace game.mono.mono
{
    public abstract class ReflectCamera_Dll : TickableMono
    {
        [LayerType]
        public int     mask = 98304;
        public Vector3 up   = Vector3.up;
        [Range(0.1f, 1f)]
        public float   alpha = 1;
        [Range(0, 8)]
        public int     downSampleRate = 2;
        public Vector3 rotation;
        public Vector3 offset;

        /// <summary>
        /// Removing the handler before adding it keeps clear_cache from being registered twice.
        /// </summary>
        static ReflectCamera_Dll()
        {
            EntityManager.ClearCallback -= clear_cache;
            EntityManager.ClearCallback += clear_cache;
        }

        /// <summary>
        /// Builds the reflection across the plane n·x + d = 0, mapping x to x − 2(n·x + d)n, which
        /// is exact only for a unit-length normal. For example, with n = (0,1,0) and d = −2, m11 =
        /// −1 and m13 = 4, so y = 3 maps to y = 1.
        /// </summary>
        private static Matrix4x4 caculate_reflect_matrix(Vector3 normal, float d)
        {
            Matrix4x4 reflectionMat;
            reflectionMat.m00 = 1F - 2F * normal.x * normal.x;
            reflectionMat.m01 = -2F * normal.x * normal.y;
            reflectionMat.m02 = -2F * normal.x * normal.z;
            reflectionMat.m03 = -2F * d * normal.x;

            reflectionMat.m10 = -2F * normal.x * normal.y;
            reflectionMat.m11 = 1F - 2F * normal.y * normal.y;
            reflectionMat.m12 = -2F * normal.y * normal.z;
            reflectionMat.m13 = -2F * d * normal.y;

            reflectionMat.m20 = -2F * normal.x * normal.z;
            reflectionMat.m21 = -2F * normal.y * normal.z;
            reflectionMat.m22 = 1F - 2F * normal.z * normal.z;
            reflectionMat.m23 = -2F * d * normal.z;

            reflectionMat.m30 = 0F;
            reflectionMat.m31 = 0F;
            reflectionMat.m32 = 0F;
            reflectionMat.m33 = 1F;

            return reflectionMat;
        }

        /// <summary>
        /// A cache matches only on an exact match of up, offset, rotation, mask and sample rate,
        /// and on plane distances within 0.00001. Alpha is not part of the key, because it is set
        /// per material.
        /// </summary>
        private static bool tryget_cache(ReflectCamera_Dll data, out RenderCache cache)
        {
            // d is the plane offset through this object's position along up. For example, up
            // (0,1,0) at height 2 gives d = −2.
            float d = -Vector3.Dot(data.up, data.transform.position);
            for (int i = 0; i < cacheList.Count; i++)
            {
                RenderCache a = cacheList[i];
                if (a.up == data.up &&
                    a.offset == data.offset &&
                    a.rotation == data.rotation &&
                    a.mask == data.mask &&
                    a.sampleRate == data.downSampleRate &&
                    Mathf.Abs(d - a.d) < 0.00001f)
                {
                    cache = a;
                    return true;
                } 
            }
            cache = null;
            return false;
        }

        /// <summary>
        /// Returns a matching cache or creates and lists a new one. A new cache gets no camera or
        /// texture until its first Render.
        /// </summary>
        private static RenderCache retrive(ReflectCamera_Dll data)
        {
            RenderCache cache;
            if (tryget_cache(data, out cache))
            {
                return cache;
            }
            float d = -Vector3.Dot(data.up, data.transform.position);
            cache = new RenderCache
            {
                up = data.up,
                rotation = data.rotation,
                offset = data.offset,
                d = d,
                mask = data.mask,
                sampleRate = data.downSampleRate
            };
            cacheList.Add(cache);
            return cache;
        }


        /// <summary>
        /// After copying the main camera's settings, forces a solid black clear so each reflection
        /// texture starts from black.
        /// </summary>
        private static void copy_camera_setting(Camera src, Camera dst)
        {
            if (dst == null || src == null) return;
            ShadowMath.CopySetting(src, dst);
            dst.backgroundColor = Color.black;
            dst.clearFlags = CameraClearFlags.Color;
        }

        /// <summary>
        /// Owns one hidden reflection camera and one temporary texture for every ReflectCamera_Dll
        /// that shares the same reflection parameters.
        /// </summary>
        class RenderCache
        {
            private readonly HashSet<ReflectCamera_Dll> _renders = new HashSet<ReflectCamera_Dll>();
            internal Vector3      up;
            internal Vector3      rotation;
            internal Vector3      offset;
            internal int          mask;
            internal float        d;
            internal int          sampleRate;
            private  Camera _main;
            private  Camera _reflectCam;
            private int           _renderFrame;
            internal RenderTexture        texture { get; private set; }

            /// <summary>
            /// Rebuilds anything missing: the main camera reference, a hidden disabled camera
            /// culled by mask, and a texture sized to the screen shifted right by sampleRate. For
            /// example, 1920x1080 at rate 2 gives 480x270, and rate 0 gives full resolution. The
            /// old texture is released when the size changes.
            /// </summary>
            private void ensure_enviorment()
            {
                if (!_main)
                {
                    _main = SceneCenter.mainCamera;
                    if (_main == null) _main = Camera.current;
                }
                int a, b;
                if (!_reflectCam)
                {
                    GameObject o = new GameObject(string.Format("__REFLECT_CAM_{0}", d));
                    _reflectCam = o.AddComponent<Camera>();
                    _reflectCam.CopyFrom(_main);
                    _reflectCam.cullingMask = mask;
                    _reflectCam.enabled = false;
                    o.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                }
                a = Screen.width >> sampleRate;
                b = Screen.height >> sampleRate;
                if (!(texture && texture.width == a) || !(texture.height == b))
                {
                    if (texture)
                    {
                        RenderTexture.ReleaseTemporary(texture);
                    }
                    texture = RenderTexture.GetTemporary(a, b, 16, RenderTextureFormat.ARGBHalf);
                }
            }
       
            /// <summary>
            /// Skips the render when no user remains, when it is called again with the same frame
            /// value, or while another cache is rendering. The static is_rendering flag blocks
            /// nested renders.
            /// </summary>
            internal void Render(int frame)
            {
                if (_renders.Count == 0) return;
                if (_renderFrame == frame) return;
                _renderFrame = frame;
                if (is_rendering) return;
                is_rendering = true;
                ensure_enviorment();
                copy_camera_setting(_main, _reflectCam);
                _reflectCam.targetTexture = texture;
                Matrix4x4 reflect = caculate_reflect_matrix(up, d);
                Matrix4x4 mat = Matrix4x4.identity;
                MatrixUtils.Rotate(ref mat, rotation, Vector3.zero);
                mat = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one) * mat;
                // Reads right to left: world points are first reflected, then viewed by the main
                // camera, then rotated in camera space and moved by offset.
                _reflectCam.worldToCameraMatrix = mat * _main.worldToCameraMatrix * reflect;
                // A reflection flips triangle winding, so culling is inverted around the render
                // and restored afterwards.
                GL.invertCulling = true;
                _reflectCam.Render();
                GL.invertCulling = false;
                is_rendering = false;
            }

            internal void Add(ReflectCamera_Dll data)
            {
                _renders.Add(data);
            }
            /// <summary>
            /// Once the last user leaves, the camera and texture are freed. The cache stays in
            /// cacheList and rebuilds both lazily if it is matched again.
            /// </summary>
            internal void Remove(ReflectCamera_Dll data)
            {
                _renders.Remove(data);
                if (_renders.Count == 0)
                {
                    Clear();
                }
            }

            internal void Clear()
            {
                if (texture)
                {
                    RenderTexture.ReleaseTemporary(texture);
                    texture = null;
                }
                if (_reflectCam)
                {
                    DestroyImmediate(_reflectCam.gameObject);
                }
            }
        }

        private Material              _reflectionMaterial;
        private Renderer              _renderer;
        private RenderCache           _cache;
        private static readonly List<RenderCache> cacheList = new List<RenderCache>();
        private        int            _renderFrame;
        private static bool           is_rendering;
        private        int            _alphaId;
        private        int            _reflectionTexId;

        /// <summary>
        /// Uses sharedMaterial, so the texture and alpha apply to every renderer that shares that
        /// material. The property ids are looked up once, together with the material.
        /// </summary>
        private void update_material()
        {
            if (!_reflectionMaterial)
            {
                _reflectionMaterial = _renderer.sharedMaterial;
                _alphaId            = Shader.PropertyToID("_Alpha");
                _reflectionTexId    = Shader.PropertyToID("_ReflectionTex");
            }
            if (_reflectionMaterial)
            {
                _reflectionMaterial.SetTexture(_reflectionTexId, _cache.texture);
                _reflectionMaterial.SetFloat(_alphaId, alpha);
            }
        }

        [BlackList]
        public override void Tick(double now)
        {
            Camera curCam = SceneCenter.mainCamera;
            if (curCam == null) curCam = Camera.current;
            if (!curCam || !curCam.enabled) return;
            if (!_renderer) _renderer = GetComponent<Renderer>();
            // Counts this instance's own ticks and passes the count to the cache as its frame
            // value.
            _renderFrame++;
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(curCam);
            bool renderable = GeometryUtility.TestPlanesAABB(planes, _renderer.bounds);
            if (renderable)
            {
                update_cache();
                _cache.Render(_renderFrame);
                update_material();
            }
            else if (_cache != null)
            {
                _cache.Remove(this);
                _cache = null;
            }
        }

        /// <summary>
        /// Joins a cache only once. It stays in that cache until it goes off screen or is disabled,
        /// even if its parameters change.
        /// </summary>
        private void update_cache()
        {
            if (_cache == null)
            {
                _cache = retrive(this);
                _cache.Add(this);
            }
        }

        static private void clear_cache()
        {
            for (int i = 0; i < cacheList.Count; i++)
            {
                cacheList[i].Clear();
            }
            cacheList.Clear();
        }

        protected override void OnDisable()
        {
            if (_cache != null)
            {
                _cache.Remove(this);
                _cache = null;
            }
            base.OnDisable();
        }
    }
}
