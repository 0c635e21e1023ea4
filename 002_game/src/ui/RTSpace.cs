/*
 * Renders a 3D scene into a RenderTexture sized to a UI rect, shows it through a material on a UI
 * image, and lets a drag spin the shown model. RTSpaceCore builds its own hidden container and
 * transparent-clearing camera on enable, spaced apart per instance, and leaves the projection to
 * subclasses. RTSpace_Dll takes its container and camera from a pooled environment prefab and
 * forwards renderer, skill and effect calls to the previews in its SpaceRoot_Dll. Both rebuild the
 * texture only when the rect size or HDR flag changes, and release it on disable.
 * UISpaceRotate_Dll turns RTSpace_Dll.modelRoot around Y from horizontal drag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using pure.utils.memory;
using pure.utils.mathTools;

namespace game.ui
{
    using game.mono.mono;
    /// <summary>
    /// 显示预设
    /// </summary>
    public abstract class RTSpaceCore : UnityEngine.EventSystems.UIBehaviour
    {
        /// <summary>
        /// Shared by all instances and starting at 1; Awake takes the next value as the instance
        /// id, so ids run 1, 2, 3 and are never reused.
        /// </summary>
        static int count = 1;
        public UnityEngine.Material material;
        public pure.ui.PImage_Dll image;

        // instance
        private RTCache _rt_cache = new RTCache(64, 64);
        private GameObject _cameraObj;
        [NonSerialized]
        private RectTransform _rectTransform;
        [NonSerialized]
        private RenderTexture _renderTexture;
        /// <summary>
        /// Subclasses set the camera projection here; it runs on each enable, after each new
        /// texture, and whenever cameraSetting changes to a different value.
        /// </summary>
        abstract protected void UpdateCameraProjection();
        public RectTransform rectTransform { get { return _rectTransform; } }
        public RenderTexture renderTexture { get { return _renderTexture; } }
        public Camera renderCamera { get; private set; }
        public Transform space { get; private set; }
        private PortraitSetting_Dll _setting;
        public PortraitSetting_Dll cameraSetting
        {
            get { return _setting; }
            set
            {
                if (_setting != value)
                {
                    _setting = value;
                    UpdateCameraProjection();
                }
            }
        }
        private int _uniqueId = 0;
        protected override void Awake()
        {
            _uniqueId = count++;
        }
        /// <summary>
        /// The rect transform must be found before build_container, because its build_texture reads
        /// the rect size; UpdateCameraProjection then runs even when the texture was kept.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_rectTransform) { _rectTransform = GetComponent<RectTransform>(); }
            build_container();
            UpdateCameraProjection();
        }
        protected override void OnRectTransformDimensionsChange()
        {
            if (isActiveAndEnabled) build_texture();
        }

        // 构造容器
        private void build_container()
        {
            // The container, its camera and everything under it live only from enable to disable,
            // because clear_renderer destroys them and each enable builds them again. The hide
            // flags keep them out of saved scenes and builds.
            if (!space)
            {
                var go = new GameObject("__RT_PORTRAIT_SPACE__") {
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild
                };
                this.space = go.transform;
                var hide_obj = GameObjectUtils.longLiveObject;
                var parent_trans = hide_obj ? hide_obj.transform : null;
                this.space.SetParent(parent_trans, false);
                // Each instance sits 1000 units further along the negative diagonal: id 1 at
                // (-1000,-1000,-1000), id 2 at (-2000,-2000,-2000), keeping separate scenes apart.
                this.space.position = Vector3.one * 1000f * -this._uniqueId;

                this._cameraObj = new GameObject("__RT_PORTRAIT_SPACE_CAMERA__") {
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild
                };
                this._cameraObj.transform.SetParent(space.transform, false);
                this.renderCamera = _cameraObj.AddComponent<Camera>();
                this.renderCamera.allowHDR = false;
                this.renderCamera.allowMSAA = false;
                // A solid clear with alpha 0 leaves the texture transparent wherever nothing is
                // drawn.
                this.renderCamera.clearFlags = CameraClearFlags.SolidColor;
                this.renderCamera.backgroundColor = new Color(0, 0, 0, 0);
            }
            this.renderCamera.enabled = true;
            build_texture();
        }
        // compare
        private void build_texture()
        {
            // Does nothing until both the camera and the rect transform exist.
            if (!this.renderCamera || !this._rectTransform) return;
            var size = this._rectTransform.rect;
            // The rect size and the camera's HDR flag form the key; if it matches the last key and
            // the texture still exists, nothing is rebuilt, so repeated size notifications cost
            // little.
            var frame = new RTCache(size.size, this.renderCamera.allowHDR);
            if (frame == _rt_cache && this._renderTexture) return;
            _rt_cache = frame;
            release_texture();
            this._renderTexture = new RenderTexture (
                frame.w, frame.h, 16,
                frame.hdr ? RenderTextureFormat.ARGB32 : RenderTextureFormat.ARGBHalf,
                RenderTextureReadWrite.Default
            ) {
                hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                name = "__RT_PORTRAIT_RENDER_TEXTURE__"
            };
            this.renderCamera.targetTexture = this._renderTexture;
            UpdateCameraProjection();
            // material is used without a check, so it must be assigned; image is optional and only
            // receives the material when present.
            this.material.SetTexture("_MainTex", this._renderTexture);
            if (!this.image) return;
            this.image.material = material;
            this.image.SetMaterialDirty();
        }
        private void release_texture()
        {
            // The camera is detached before the texture is destroyed, so it is never left
            // targeting a destroyed texture.
            if(!this._renderTexture) return;
            if (this.renderCamera) renderCamera.targetTexture = null;
            GameObject.DestroyImmediate(this._renderTexture);
            this._renderTexture = null;
        }
        private void clear_renderer()
        {
            release_texture();
            if (this.space)
            {
                // Always takes child 0, so each pass relies on the previous child having left
                // space; the camera is destroyed and every other child goes back to
                // GameObjectPool.
                while (this.space.childCount > 0)
                {
                    var item = this.space.GetChild(0).gameObject;
                    if (item == _cameraObj) GameObject.DestroyImmediate(item);
                    else GameObjectPool.Back(item);
                }
                GameObject.DestroyImmediate(this.space.gameObject);
                this.space = null;
            }
            this._cameraObj = null;
            this.renderCamera = null;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            clear_renderer();
        }
        /// <summary>
        /// clear_renderer copes with fields that OnDisable has already cleared, so calling it again
        /// here is harmless.
        /// </summary>
        protected override void OnDestroy()
        {
            clear_renderer();
            base.OnDestroy();
        }
    }


    /// <summary>
    /// Unlike RTSpaceCore, the camera and scene come from the enviorment prefab, and commands
    /// without an index go to preview 0.
    /// </summary>
    public abstract class RTSpace_Dll : UnityEngine.EventSystems.UIBehaviour, pure.ui.IUIElement
    {
        public UnityEngine.UI.Image image;
        public Material material;
        /// <summary>
        /// Required: build_container throws on enable when it is not set.
        /// </summary>
        public GameObject enviorment;
        [SerializeField]
        private RectTransform _rectTransform;
        /// <summary>
        /// Transform of preview 0, or null when there is no space root; UISpaceRotate_Dll rotates
        /// this transform.
        /// </summary>
        public Transform modelRoot
        {
            get
            {
                return _spaceRoot ? get_previewat(0).transform : null;
            }
        } // only one at the first
        private RTCache _rt_cache = new RTCache(64, 64);
        private Transform _space;
        private Camera _camera;
        private RenderTexture _renderTexture;
        private SpaceRoot_Dll _spaceRoot;
        /// <summary>
        /// Viewport point passed to Perspective_LH.Offset after each texture rebuild.
        /// </summary>
        public Vector2 center = new Vector2(0.5f, 0.5f);
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            build_container();
            build_texture();
        }
        /// <summary>
        /// Logs an error and returns null when there is no space root, when the index is outside
        /// cbs, or when that entry is null.
        /// </summary>
        private CombineModelPreview_Dll get_previewat(int index)
        {
            if (!_spaceRoot)
            {
                pure.utils.debug.GlobalLogger.Error(
                    string.Format("{0} has no space root", name)
                );
                return null;
            }
            var r = index >= 0 && index < _spaceRoot.cbs.Length ?
            _spaceRoot.cbs[index] : null;
            if (!r)
            {
                pure.utils.debug.GlobalLogger.Error(
                    string.Format("{0} has no CombineModelPreview at {1}", name, index)
                );
                return null;
            }
            return r;
        }
        public void ChangeRendererAt(int index, game.ai.entity.avatar.RenderSlot[] slots)
        {
            var r = get_previewat(index);
            if (r) r.ChangeRenderer(slots);
        }
        /// <summary>
        /// A null table becomes the shared empty slot array rather than null.
        /// </summary>
        public void ChangeRendererAt(int index, XLua.LuaTable tb)
        {
            ChangeRendererAt(index,
            tb != null ? tb.Cast<game.ai.entity.avatar.RenderSlot[]>()
            : pure.database.structure.ZeroBuffer<game.ai.entity.avatar.RenderSlot>.Buffer);
        }
        public void ChangeRenderer(game.ai.entity.avatar.RenderSlot[] slots)
        {
            ChangeRendererAt(0, slots);
        }
        public void ChangeRenderer(XLua.LuaTable tb)
        {
            ChangeRenderer(tb != null ? tb.Cast<game.ai.entity.avatar.RenderSlot[]>()
            : pure.database.structure.ZeroBuffer<game.ai.entity.avatar.RenderSlot>.Buffer);
        }
        public void PlaySkill(int skillIndex)
        {
            PlaySkillAt(0, skillIndex);
        }
        public void PlaySkillAt(int index, int skillIndex)
        {
            var r = get_previewat(index);
            if (r) r.Play(skillIndex);
        }
        public void SetFx(int fxIndex, string fx)
        {
            SetFxAt(0, fxIndex, fx);
        }
        public void SetFxAt(int index, int fxIndex, string fx)
        {
            var r = get_previewat(index);
            if (r) r.SetFxAt(fxIndex, fx);
        }
        public void SetSkillListenerAt(int index, ISpaceSkillListener listener)
        {
            var r = get_previewat(index);
            if (r) r.skillListener = listener;
        }
        public void SetEnableAt(int index)
        {
            var r = get_previewat(index);
            if (r)
            {
                GameObjectUtils.SetActive(r.gameObject, true);
            }
        }
        /// <summary>
        /// A pooled object is taken only when no space is held; OnDisable returns it, so each
        /// enable takes one again. Every instance parents it under GameObjectUtils.longLiveObject
        /// and places it at (-100,-100,-100).
        /// </summary>
        private void build_container()
        {
            if (!this.enviorment)
            {
                throw new Exception("No Prefab found");
            }
            if (!this._space)
            {
                var go = GameObjectPool.Get(enviorment, LifeMode.LongLife);
                var tm = go.transform;
                tm.SetParent(GameObjectUtils.longLiveObject.transform, false);
                go.name = "__RT_SPACE__" + enviorment.name;
                go.transform.position = Vector3.one * -100f;
                this._space = go.transform;
                // The first camera under the prefab is used and is asked for depth and
                // depth-normal textures.
                this._camera = go.GetComponentInChildren<Camera>();
                this._camera.depthTextureMode = DepthTextureMode.Depth | DepthTextureMode.DepthNormals;
                _spaceRoot = go.GetComponent<SpaceRoot_Dll>();
            }
            GameObjectUtils.SetActive(_space.gameObject, true);
        }
        protected override void OnRectTransformDimensionsChange()
        {
            if (isActiveAndEnabled) build_texture();
        }
        // compare
        private void build_texture()
        {
            if (!this._camera || !this._rectTransform) return;
            var size = this._rectTransform.rect;
            var frame = new RTCache(size.size, this._camera.allowHDR);
            // Same size-and-HDR key check as RTSpaceCore, but a rebuild ends with update_project
            // instead of an abstract call.
            if (frame == _rt_cache && this._renderTexture) return;
            _rt_cache = frame;
            release_texture();
            this._renderTexture = new RenderTexture(
                frame.w, frame.h, 16,
                frame.hdr ? RenderTextureFormat.ARGB32 : RenderTextureFormat.ARGBHalf,
                RenderTextureReadWrite.Default
            ) {
                hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                name = "__RT_SPACE_RENDER_TEXTURE__"
            };
            this._camera.targetTexture = this._renderTexture;
            update_project();
            this.material.SetTexture("_MainTex", this._renderTexture);
            if (!this.image) return;
            this.image.material = material;
            this.image.SetMaterialDirty();

        }
        private void release_texture()
        {
            if (!this._renderTexture) return;
            if (this._camera) this._camera.targetTexture = null;
            GameObject.DestroyImmediate(this._renderTexture);
            this._renderTexture = null;
        }

        private void update_project()
        {
            if (this._camera && this._renderTexture)
            {
                // The aspect follows the texture: 200x100 gives 2.
                this._camera.aspect = (float)_renderTexture.width / _renderTexture.height;
                Perspective_LH.Offset(this._camera, this.center);
            }
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            release_texture();
            // The key returns to its initial 64x64 value and the space goes back to the pool, so
            // the next enable starts from a fresh container.
            _rt_cache = new RTCache(64, 64);
            if (this._space)
            {
                GameObjectPool.Back(_space.gameObject);
                this._space = null;
            }
        }

        // IUIElement.
        string pure.ui.IUIElement.name { get => base.name; }
        /// <summary>
        /// The explicit IUIElement members forward to the component's own name and transform.
        /// </summary>
        Transform pure.ui.IUIElement.transform => base.transform;
    }


    public abstract class UISpaceRotate_Dll : UnityEngine.EventSystems.UIBehaviour,
    UnityEngine.EventSystems.IDragHandler,
    UnityEngine.EventSystems.IPointerDownHandler,
    UnityEngine.EventSystems.IPointerUpHandler
    {
        /// <summary>
        /// Degrees of rotation per pixel of horizontal drag.
        /// </summary>
        [SerializeField]
        private float _flexbility = 0.1f;
        [SerializeField]
        private RTSpace_Dll _space;
        private float _startx;
        private bool _press;
        private float _startrotate;
        private Transform _target;
        protected override void OnEnable()
        {
            // Falls back to an RTSpace_Dll on the same object when none is assigned.
            if (!_space)
            {
                _space = GetComponent<RTSpace_Dll>();
            }
            base.OnEnable();
        }
        void UnityEngine.EventSystems.IPointerDownHandler.OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
        }
        void UnityEngine.EventSystems.IPointerUpHandler.OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Ends the drag, so the next OnDrag records a new start point and angle.
            this._press = false;
        }
        void UnityEngine.EventSystems.IDragHandler.OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (!_space) return;
            // modelRoot is read on every drag event, so a swapped model is picked up at once.
            this._target = _space.modelRoot;
            if(!_target) return;
            // The first drag event after a release stores the pointer x and the model's current Y
            // angle, and later events rotate relative to these.
            if (!_press)
            {
                _press = true;
                _startx = eventData.position.x;
                _press = true;
                _startrotate = _target.localEulerAngles.y;
            }
            // Dragging left gives a positive offset: at 0.1, a 100 pixel move left adds 10
            // degrees. The C# remainder keeps the sign, so the offset stays within (-540, 540); a
            // 6000 pixel drag gives 600, which becomes 60.
            var offsx = (_startx - eventData.position.x) * _flexbility;
            offsx %= 540;
            // X and Z are written as 0, discarding any tilt the model had.
            _target.localEulerAngles = new Vector3(0, offsx + _startrotate, 0);
        }
        protected override void OnDisable()
        {
            _press = false;
            base.OnDisable();
        }
    }
}
