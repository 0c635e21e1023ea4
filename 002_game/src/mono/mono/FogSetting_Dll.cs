/*
 * Drives global fog for its camera. Before each render it computes a fog color and range,
 * optionally blended toward FogProbe_Dll probes near the camera target, and enables them through a
 * FogSetter. After the render it turns the fog keywords off again, so they are active only during
 * this camera's render. EnableSetting and DisableSetting reapply or clear the last computed
 * setting on demand.
 */
using game.cam;
using UnityEngine;

namespace game.mono.mono
{
    [RequireComponent(typeof(Camera),typeof(ICameraControl))]
    public abstract class FogSetting_Dll : MonoBehaviour
    {
        public enum Method
        {
            YAxis,
            ViewDepth
        }

        public Method method = Method.YAxis;

        public float fogMin = 5f;

        public float fogMax = 10f;

        public Color fogColor = Color.white;

        /// <summary>
        /// When false, probes are ignored and fogMin, fogMax and fogColor are used as they are.
        /// </summary>
        public bool @dynamic;

        /// <summary>
        /// When false, probes blend only the color and leave the range unchanged.
        /// </summary>
        public bool updateRange = true;

        /// <summary>
        /// Set true on enable and false on disable. While it is false, OnPreRender, EnableSetting
        /// and DisableSetting do nothing.
        /// </summary>
        public bool activate
        {
            get; set;
        }

        /// <summary>
        /// Per-axis weights applied to the offset between the probe and the target before the
        /// distance is measured. For example, (1,0,1) ignores height difference.
        /// </summary>
        public Vector3 axisScalar = Vector3.one;

        public FogProbe_Dll[] probes = new FogProbe_Dll[0];

        private ICameraControl _cam;

        private FogSetter _setting;

        protected void OnEnable()
        {
            if (_cam == null) _cam = GetComponent<ICameraControl>();
            activate = true;
        }

        protected void OnPreRender()
        {
            if (_cam == null)return;
            if (!activate)return;
            // Falls back to the world origin when the camera has no target. The same point is
            // passed as the Y-axis fog center.
            var campos = _cam.currentTarget != null ? _cam.currentTarget.position : Vector3.zero;
            
            var fogcolor = fogColor;
            var range = new Vector2(fogMin,fogMax);
            calc_distance_color(campos,ref fogcolor,ref range);
            
            var fogParam = calc_params(range);

            // UseFog is always set, so every pre-render enables fog. YAxis adds the height mode,
            // and ViewDepth leaves it off.
            var mode = FogSetter.Mode.UseFog;
            if(method == Method.YAxis)mode |= FogSetter.Mode.UseFogY;

            _setting = new FogSetter()
            {
                mode = mode,
                color = fogcolor,
                fogDistance = range,
                fogParam = fogParam,
                center = campos
            };
            _setting.Enable();
        }

        public void EnableSetting()
        {
            if (!isActiveAndEnabled)return;
            if (!activate)return;
            _setting.Enable();
        }
        public void DisableSetting()
        {
            if (!isActiveAndEnabled)return;
            if (!activate)return;
            _setting.Disable();
        }

        /// <summary>
        /// Builds linear fog params from the range (start, end): z = -1/(end-start) and w =
        /// end/(end-start), so z*d+w is 1 at start and 0 at end. For (5,10), z is -0.2 and w is 2.
        /// A start equal to the end gives infinite values.
        /// </summary>
        private static Vector4 calc_params(Vector2 v)
        {
            var param = Vector4.zero;
            param.z = -1f / (v.y - v.x);
            param.w = v.y / (v.y - v.x);
            return param;
        }

        private void calc_distance_color(Vector3 camPos , ref Color sourceColor , ref Vector2 sourceRange)
        {
            if (!@dynamic)return;
            // Probes are applied in array order, each one lerping from the result of the previous
            // one, so later probes dominate where they overlap.
            for (int i = 0; i < probes.Length; i++)
            {
                calc_vo(camPos, probes[i].GetVO(),ref sourceColor,ref sourceRange);
            }
        }

        private void calc_vo(Vector3 camPos, FogVO vo , ref Color sourceColor , ref Vector2 sourceRange)
        {
            var pos = vo.position;
            var dis = (pos - camPos);
            dis.Scale(axisScalar);
            var magnitude = dis.magnitude;

            // The weight is 1 at or inside distance.x and falls linearly to 0 at distance.y. For
            // x=20 and y=30, a distance of 25 gives 1-(5/10) = 0.5.
            magnitude = 1 - (magnitude - vo.distance.x)/ (vo.distance.y - vo.distance.x);
            if (magnitude < 0)magnitude = 0;
            if (magnitude > 1)magnitude = 1;
            
            sourceColor = Color.Lerp(sourceColor,vo.color,magnitude);

            if (updateRange)
            {
                sourceRange = Vector2.Lerp(sourceRange, vo.fog, magnitude);
            }
        }

        /// <summary>
        /// Clears only the keywords; the global vectors and color stay set.
        /// </summary>
        protected void OnPostRender()
        {
            if (_cam == null)return;
            disable_fog_setting();
        }

        private static void disable_fog_setting()
        {
            Shader.DisableKeyword("FOG_LINEAR");
            Shader.DisableKeyword("FOG_Y_AXIS");
        }

        protected void OnDisable()
        {
            disable_fog_setting();
            activate = false;
        }
    }
}
