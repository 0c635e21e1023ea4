using System.Collections.Generic;
using game.mono.fow.calc;
using game.mono.fow.core;
using UnityEngine;

namespace game.mono.fow {
    /// <summary>
    /// 探索系统特效. Fog of war over an xSize x zSize area centred on this object, split into
    /// texWidth x texHeight cells. Fields handed to Explore open the fog around them; the mask is
    /// recalculated at most every updateInterval seconds after a change, drawn over the camera
    /// image through effectShader and copied to minimaps by RenderMinimap. One effect is current
    /// at a time (the last enabled); fields are kept while none is, and count once one is.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public abstract class FowEffect_Dll : MonoBehaviour {
        public float xSize = 128;
        public float zSize = 128;
        public int texWidth = 128;
        public int texHeight = 128;
        /// <summary>
        /// Colliders within this height below the top of the area mark obstacle cells.
        /// </summary>
        public float heightRange = 1;
        public FowMaskType maskType = FowMaskType.Accurate;
        public float updateInterval = 0.1f;
        public Shader effectShader;
        public Color fogColor = new Color(0, 0, 0, 1);
        public Color exploredColor = new Color(0, 0, 0, 0.5f);

        static FowEffect_Dll s_current;
        static readonly List<FowFieldData> s_fields = new List<FowFieldData>();
        static bool s_dirty;

        FowMap _map;
        MaskCalcluatorBase _calculator;
        Material _material;
        Camera _camera;
        float _nextUpdate;

        /// <summary>
        /// The fog cell holding a world position, or (-1,-1) while no effect is current.
        /// </summary>
        public static FowMapPos WorldPositionToFOW(Vector3 pos) {
            if (s_current == null || s_current._map == null) return new FowMapPos(-1, -1);
            return s_current._map.WorldToCell(pos);
        }

        /// <summary>
        /// Adds the field (once) and schedules a recalculation for its current position.
        /// </summary>
        public static void Explore(FowFieldData data) {
            if (data == null) return;
            if (!s_fields.Contains(data)) s_fields.Add(data);
            s_dirty = true;
        }

        /// <summary>
        /// Drops the field: what it showed turns back to explored fog.
        /// </summary>
        public static void ReleaseFOWFieldData(FowFieldData data) {
            if (s_fields.Remove(data)) s_dirty = true;
        }

        public static void RenderMinimap(RenderTexture target) {
            if (!target || s_current == null || s_current._map == null) return;
            Graphics.Blit(s_current._map.maskTexture.texture, target);
        }

        protected virtual void OnEnable() {
            _camera = GetComponent<Camera>();
            _map = new FowMap(new FowMapData(texWidth, texHeight), transform.position, xSize, zSize, texWidth, texHeight, heightRange);
            _calculator = create_calculator(maskType);
            if (effectShader) _material = new Material(effectShader) { name = "__FOW_EFFECT__" };
            s_current = this;
            s_dirty = true;
            _nextUpdate = 0;
        }

        protected virtual void OnDisable() {
            if (s_current == this) s_current = null;
            _calculator?.Release();
            _calculator = null;
            _map?.Release();
            _map = null;
            if (_material) Destroy(_material);
            _material = null;
        }

        protected virtual void Update() {
            if (!s_dirty || _map == null || Time.unscaledTime < _nextUpdate) return;
            _nextUpdate = Time.unscaledTime + updateInterval;
            s_dirty = false;
            var mask = _map.maskTexture;
            mask.BeginFrame();
            for (int i = 0; i < s_fields.Count; i++) {
                _calculator.Calculate(s_fields[i], _map);
            }
            mask.Apply();
        }

        static MaskCalcluatorBase create_calculator(FowMaskType type) {
            switch (type) {
                case FowMaskType.Circular: return new CircularMask();
                case FowMaskType.Simple: return new FOVSimple();
                default: return new FOVAccurate();
            }
        }

        /// <summary>
        /// Draws the fog over the image: the shader gets the far-plane corner rays (one row each:
        /// top left, top right, bottom right, bottom left) to rebuild world positions from depth,
        /// the mask, and the area as (begin x, begin z, 1/xSize, 1/zSize).
        /// </summary>
        protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination) {
            if (!_material || _map == null || !_camera) {
                Graphics.Blit(source, destination);
                return;
            }
            FowUtils.CalcFrustrum(_camera, out var topLeft, out var topRight, out var bottomLeft, out var bottomRight);
            var corners = Matrix4x4.identity;
            corners.SetRow(0, topLeft);
            corners.SetRow(1, topRight);
            corners.SetRow(2, bottomRight);
            corners.SetRow(3, bottomLeft);
            _material.SetMatrix("_FrustumCorners", corners);
            _material.SetTexture("_FogTex", _map.maskTexture.texture);
            _material.SetVector("_FogParams", new Vector4(_map.beginPosition.x, _map.beginPosition.z, 1f / xSize, 1f / zSize));
            _material.SetColor("_FogColor", fogColor);
            _material.SetColor("_ExploredColor", exploredColor);
            Graphics.Blit(source, destination, _material);
        }

        protected virtual void OnDrawGizmosSelected() {
            FowUtils.DrawFogOfWarGizmos(transform.position, xSize, zSize, texWidth, texHeight, heightRange);
        }
    }
}
