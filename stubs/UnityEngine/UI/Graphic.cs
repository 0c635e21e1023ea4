// Unity stand-in: UnityEngine.UI.Graphic, the base of drawn UI elements. Marking it dirty queues it with
// CanvasUpdateRegistry; the rebuild builds its vertices (OnPopulateMesh, then the IMeshModifiers) into a
// Mesh and hands mesh, material (through the IMaterialModifiers) and texture to its CanvasRenderer.
// Nothing is drawn: the CanvasRenderer keeps what it is given.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;
        static Mesh s_Mesh;
        static readonly VertexHelper s_VertexHelper = new VertexHelper();

        protected static Texture2D s_WhiteTexture
        {
            get { return Texture2D.whiteTexture; }
        }

        public static Material defaultGraphicMaterial
        {
            // Unity returns Canvas.GetDefaultCanvasMaterial() here. This stub instead builds one
            // Material from the UI/Default shader on first use and shares it through the static
            // field.
            get { return s_DefaultUI ? s_DefaultUI : (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
        }

        protected static Mesh workerMesh
        {
            get { return s_Mesh ? s_Mesh : (s_Mesh = new Mesh()); }
        }

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        CanvasRenderer m_CanvasRenderer;
        bool m_VertsDirty;
        bool m_MaterialDirty;

        [System.NonSerialized] protected UnityAction m_OnDirtyLayoutCallback;
        /// <summary>
        /// Unity fills this through RegisterDirtyMaterialCallback and has a matching callback for
        /// vertex changes. This stub has neither, so only subclasses can set this field, and
        /// SetVerticesDirty notifies no one.
        /// </summary>
        [System.NonSerialized] protected UnityAction m_OnDirtyMaterialCallback;

        /// <summary>
        /// This class never reads it. Unity's UpdateGeometry switches to a Mesh-based legacy path
        /// when it is set, while here the vertices always go through VertexHelper.
        /// </summary>
        protected bool useLegacyMeshGeneration { get; set; }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        // the material after every IMaterialModifier on this GameObject had its turn
        public virtual Material materialForRendering
        {
            get
            {
                var mat = material;
                foreach (var modifier in GetComponents<IMaterialModifier>())
                {
                    var b = modifier as Behaviour;
                    if (b == null || b.isActiveAndEnabled)
                        mat = modifier.GetModifiedMaterial(mat);
                }
                return mat;
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            if (m_OnDirtyLayoutCallback != null) m_OnDirtyLayoutCallback();
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            if (m_OnDirtyMaterialCallback != null) m_OnDirtyMaterialCallback();
        }

        public void RegisterDirtyLayoutCallback(UnityAction action)
        {
            m_OnDirtyLayoutCallback += action;
        }

        public void UnregisterDirtyLayoutCallback(UnityAction action)
        {
            m_OnDirtyLayoutCallback -= action;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            var cr = m_CanvasRenderer ? m_CanvasRenderer : GetComponent<CanvasRenderer>();
            if (cr) cr.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (!gameObject.activeInHierarchy) return;
            SetVerticesDirty();
            // a size change found while the layout runs is that layout's own result
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                SetLayoutDirty();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetAllDirty();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            // Unity also returns early when the CanvasRenderer is culled; this stub rebuilds
            // whether or not it is culled.
            if (update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
            if (m_MaterialDirty)
            {
                UpdateMaterial();
                m_MaterialDirty = false;
            }
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        protected virtual void UpdateMaterial()
        {
            if (!IsActive()) return;
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
        }

        protected virtual void UpdateGeometry()
        {
            var vh = s_VertexHelper;
            var r = rectTransform.rect;
            if (r.width >= 0 && r.height >= 0)
                OnPopulateMesh(vh);
            else
                vh.Clear();
            foreach (var modifier in GetComponents<IMeshModifier>())
            {
                var b = modifier as Behaviour;
                if (b == null || b.isActiveAndEnabled)
                    modifier.ModifyMesh(vh);
            }
            vh.FillMesh(workerMesh);
            canvasRenderer.SetMesh(workerMesh);
        }

        // by default the rect as one quad in the graphic's colour
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize()
        {
        }

        // no pixel grid to snap to: nothing is drawn
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        public Rect GetPixelAdjustedRect()
        {
            // The rect is returned unchanged. Unity rounds it to whole pixels when the canvas is
            // pixel perfect in a screen-space render mode.
            return rectTransform.rect;
        }

        // nothing is drawn, so the fade ends at once
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }
    }
}
