/*
 * Fits an orthographic light camera around eight corner points, taken either from a perspective
 * camera's frustum or from an axis-aligned box. Both public entry points fill the shared static vs
 * buffer, place the light, convert the corners into the light's local space and then call
 * AdjustLight, which reads vs to set size, aspect and clip planes. Because vs is shared, each call
 * overwrites the corners of the previous one.
 */
using UnityEngine;

namespace pure.utils.mathTools
{
    public static class ShadowMath
    {
        /// <summary>
        /// Holds the eight corners, first in world space and then in the light's local space once
        /// transformed.
        /// </summary>
        private static readonly Vector3[] vs = new Vector3[8];
        public static void SyncMainToLight(Camera main, Camera light, float maxFar)
        {
            CaleFrustrum(main, vs, maxFar);
            Vector3 center;
            VectorMath.CalcPolyCenter(vs, out center);
            light.transform.position = center;
            // The position is set before the world-to-local matrix is read, so the corners end up
            // relative to the new centre.
            var mat = light.transform.worldToLocalMatrix;
            for (int i = 0; i < 8; i++)
            {
                vs[i] = mat.MultiplyPoint(vs[i]);
            }
            AdjustLight(light);
        }

        public static void SetLightCamera(Bounds b, Camera lightCamera)
        {
            lightCamera.transform.position = b.center;
            var mat = lightCamera.transform.worldToLocalMatrix;
            // The corner order here differs from CaleFrustrum's, which does not matter because
            // AdjustLight only takes extremes.
            vs[0] = mat.MultiplyPoint(new Vector3(b.min.x, b.max.y, b.min.z));
            vs[1] = mat.MultiplyPoint(new Vector3(b.max.x, b.max.y, b.min.z));
            vs[2] = mat.MultiplyPoint(new Vector3(b.max.x, b.min.y, b.min.z));
            vs[3] = mat.MultiplyPoint(new Vector3(b.min.x, b.min.y, b.min.z));
            vs[4] = mat.MultiplyPoint(new Vector3(b.min.x, b.max.y, b.max.z));
            vs[5] = mat.MultiplyPoint(new Vector3(b.max.x, b.max.y, b.max.z));
            vs[6] = mat.MultiplyPoint(new Vector3(b.max.x, b.min.y, b.max.z));
            vs[7] = mat.MultiplyPoint(new Vector3(b.min.x, b.min.y, b.max.z));
            AdjustLight(lightCamera);
        }

        private static void AdjustLight(Camera light)
        {
            // maxW and maxH collect the largest absolute x and y, giving half-extents about the
            // light's axis, while maxFar and minNear track the z range.
            float maxW = float.MinValue, maxH = float.MinValue, maxFar = float.MinValue, minNear = float.MaxValue;
            for (int i = 0; i < 8; i++)
            {
                var temp = vs[i];
                max_abs(temp.x, ref maxW);
                max_abs(temp.y, ref maxH);
                if (temp.z > maxFar) maxFar = temp.z;
                if (temp.z < minNear) minNear = temp.z;
            }

            // A corner with negative z lies behind the light, so the light backs off along its
            // forward axis by that depth and far grows by the same amount; z in [-3,5] moves it
            // back 3 and gives far 8.
            if (minNear < 0)
            {
                light.transform.position += (-light.transform.forward.normalized * Mathf.Abs(minNear));
                maxFar -= minNear;
            }

            light.orthographic = true;

            light.aspect = maxW/maxH;
            // orthographicSize is half the view height, so maxH fits directly and the width
            // maxH*aspect equals maxW.
            light.orthographicSize = maxH;
            light.nearClipPlane = 0;
            light.farClipPlane = Mathf.Abs(maxFar);
        }

        static void max_abs(float a, ref float b)
        {
            a = a >= 0 ? a : -a;
            if (a > b) b = a;
        }
        
        public static void CaleFrustrum(Camera cam, Vector3[] to, float maxFar)
        {
            // theta is tan of half the vertical field of view in radians; nearP and farP are
            // half-heights and nearW and farW half-widths, so fov 90, aspect 2 and near 1 give
            // nearP 1 and nearW 2.
            var theta = Mathf.Tan((cam.fieldOfView) / 180.0f * Mathf.PI * 0.5f);
            var aspect = cam.aspect;
            var far = Mathf.Min(cam.farClipPlane, maxFar);
            var near = cam.nearClipPlane;
            var nearP = theta * near;
            var farP = theta * far;
            var nearW = aspect * nearP;
            var farW = aspect * farP;
            // Indices 0–3 are the near plane and 4–7 the far plane, each ordered top-left,
            // top-right, bottom-left, bottom-right in camera-local space with +z forward; far is
            // capped by maxFar.
            to[0] = new Vector3(-nearW, nearP, near);
            to[1] = new Vector3(+nearW, nearP, near);
            to[2] = new Vector3(-nearW, -nearP, near);
            to[3] = new Vector3(+nearW, -nearP, near);
            to[4] = new Vector3(-farW, farP, far);
            to[5] = new Vector3(farW, farP, far);
            to[6] = new Vector3(-farW, -farP, far);
            to[7] = new Vector3(+farW, -farP, far);
            var mtr = cam.transform.localToWorldMatrix;
            for (int i = 0; i < 8; i++)
            {
                to[i] = mtr.MultiplyPoint(to[i]);
            }
        }
        
        /// <summary>
        /// Copies projection settings and world pose from src onto dst; no other camera state is
        /// copied.
        /// </summary>
        public static void CopySetting(this Camera src, Camera dst)
        {
            dst.clearFlags = src.clearFlags;
            dst.farClipPlane = src.farClipPlane;
            dst.nearClipPlane = src.nearClipPlane;
            dst.orthographic = src.orthographic;
            dst.fieldOfView = src.fieldOfView;
            dst.aspect = src.aspect;
            dst.orthographicSize = src.orthographicSize;
            dst.transform.position = src.transform.position;
            dst.transform.rotation = src.transform.rotation;
        }

    }
}
