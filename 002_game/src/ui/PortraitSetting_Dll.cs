/*
 * Holds camera parameters for a portrait view; ToCamera copies them onto a given camera.
 */
using UnityEngine;
using pure;
using pure.utils;


namespace game.ui
{
    public abstract class PortraitSetting_Dll : MonoBehaviour
    {
        public bool orthographic;
        public bool allowHDR;
        public bool allowMSAA;

        public void ToCamera(Camera cam)
        {
            // Position and rotation are written as local values relative to the camera's parent;
            // size and viewPort are not applied here.
            cam.fieldOfView = fieldOfView;
            cam.farClipPlane = farClipPlane;
            cam.nearClipPlane = nearClipPlane;
            cam.transform.localPosition = position;
            cam.transform.localRotation = rotate;
            cam.orthographic = orthographic;
            cam.orthographicSize = orthographicSize;
            cam.allowHDR = allowHDR;
            cam.allowMSAA = allowMSAA;
            cam.clearFlags = clearFlags;
            cam.backgroundColor = backgroundColor;
        }

        public Rect size = new Rect(-150f, -200f, 300f, 400f);
        public Vector3 position = Vector3.zero;
        public Quaternion rotate = Quaternion.identity;
        public Vector2 viewPort = new Vector2(1280f, 720f);
        public float fieldOfView = 45f;
        public float farClipPlane = 2000f;
        public float nearClipPlane = 0.01f;
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        /// <summary>
        /// The default background is black with zero alpha, so a solid-colour clear leaves the area
        /// around the model transparent.
        /// </summary>
        public Color backgroundColor = new Color(0f, 0f, 0f, 0f);
    }
}
