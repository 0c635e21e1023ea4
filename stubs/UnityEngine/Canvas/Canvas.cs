// Unity stand-in: Canvas, CanvasGroup and CanvasRenderer (UI drawing is not done: members keep what
// they are given). A root screen-space canvas sizes its RectTransform to the screen, and the player
// loop raises Canvas.willRenderCanvases once a frame after LateUpdate, as the engine does before drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        static readonly List<Canvas> s_Enabled = new List<Canvas>();

        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] float m_ReferencePixelsPerUnit = 100f;

        public RenderMode renderMode
        {
            get => m_RenderMode;
            set { m_RenderMode = value; FitToScreen(); }
        }

        public Camera worldCamera
        {
            get => m_Camera;
            set => m_Camera = value;
        }

        public float referencePixelsPerUnit
        {
            get => m_ReferencePixelsPerUnit;
            set => m_ReferencePixelsPerUnit = value;
        }
        public bool overrideSorting { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

        public bool isRootCanvas => ParentCanvas() == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas p = ParentCanvas(); p != null; p = p.ParentCanvas()) c = p;
                return c;
            }
        }

        Canvas ParentCanvas()
        {
            Transform p = transform.parent;
            return p == null ? null : p.GetComponentInParent<Canvas>();
        }


        void OnEnable()
        {
            s_Enabled.Add(this);
            FitToScreen();
        }

        void OnDisable() => s_Enabled.Remove(this);

        void OnTransformParentChanged() => FitToScreen();

        // a root canvas that draws to the screen covers it: its rect is the screen divided by the scale factor
        void FitToScreen()
        {
            if (m_GameObject == null || !isRootCanvas || m_RenderMode == RenderMode.WorldSpace) return;
            if (!(transform is RectTransform rt)) return;
            var size = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            if (rt.anchorMin != Vector2.zero) rt.anchorMin = Vector2.zero;
            if (rt.anchorMax != Vector2.zero) rt.anchorMax = Vector2.zero;
            if (rt.pivot != new Vector2(0.5f, 0.5f)) rt.pivot = new Vector2(0.5f, 0.5f);
            if (rt.sizeDelta != size) rt.sizeDelta = size;
            // Only the overlay mode is moved and scaled in this stub, so a ScreenSpaceCamera
            // canvas keeps whatever position and scale it had. Unity instead places such a canvas
            // its plane distance in front of its camera, or draws it as an overlay when no camera
            // is set.
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay)
            {
                rt.anchoredPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
                rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            }
        }

        public static void ForceUpdateCanvases() => SendWillRenderCanvases();

        internal static void SendWillRenderCanvases()
        {
            foreach (Canvas c in s_Enabled.ToArray()) c.FitToScreen();
            willRenderCanvases?.Invoke();
        }

    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => m_BlocksRaycasts;
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        float m_Alpha = 1f;
        readonly List<Material> m_Materials = new List<Material>();
        Texture m_Texture;
        Mesh m_Mesh;

        public bool cull { get; set; }
        public int materialCount
        {
            get => m_Materials.Count;
            set
            {
                while (m_Materials.Count < value) m_Materials.Add(null);
                if (m_Materials.Count > value) m_Materials.RemoveRange(value, m_Materials.Count - value);
            }
        }

        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Alpha = alpha;

        public void SetMesh(Mesh mesh) => m_Mesh = mesh;
        public void SetMaterial(Material material, int index)
        {
            if (index >= m_Materials.Count) materialCount = index + 1;
            m_Materials[index] = material;
        }
        public void SetTexture(Texture texture) => m_Texture = texture;
        public void SetAlphaTexture(Texture texture) => m_AlphaTexture = texture;
        Texture m_AlphaTexture;

        public void Clear()
        {
            m_Mesh = null;
            m_Materials.Clear();
            m_Texture = null;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        static readonly Color32 s_DefaultColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        static readonly Vector4 s_DefaultTangent = new Vector4(1f, 0f, 0f, -1f);

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero,
            normal = Vector3.back,
            tangent = s_DefaultTangent,
            color = s_DefaultColor,
            uv0 = Vector4.zero, uv1 = Vector4.zero, uv2 = Vector4.zero, uv3 = Vector4.zero
        };
    }

    public sealed class RectTransformUtility
    {
        // the screen point on the plane of the rectangle, in world space
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float vdot = Vector3.Dot(ray.direction, plane.normal);
            if (Mathf.Abs(vdot) < 1e-6f) return false;
            // A negative enter means the point lies behind the ray origin, and this stub still
            // returns true for it. Unity's own check, built on Plane.Raycast, returns false for
            // such a hit.
            float enter = (-Vector3.Dot(ray.origin, plane.normal) - plane.distance) / vdot;
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
            => cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);

    }
}
