/*
 * Unity UI mesh effects and widgets. One group replaces or reshapes an Image's geometry: with a
 * stored mesh, or with a polygon mask taken from a parent and clipped to the rect. Another renders
 * selected mask meshes off-screen into a render texture, optionally blurs it, and gives it to the
 * Image's material, with a bitmask seed choosing which meshes appear. The remaining types are a
 * quit button with an optional reveal click and a countdown cooldown, and a queue that plays video
 * clips one after another into a RawImage. The mesh effects work through Unity's graphic rebuild,
 * which calls ModifyMesh. MeshMaskModifier_Dll also relies on a parent SimpleTicker_Dll calling
 * Tick, so that transform changes mark its vertices dirty.
 */
using pure.ui;
using pure.ticker;
using UnityEngine.Video;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using pure.utils.events.simple;
using pure.refactor.attributes;
using pure.lang;
using UnityEngine.EventSystems;
using System.Collections;
using XLua;
using pure.assetdb;
using pure.utils.memory;
using pure.utils.polygen;
using pure.scene;
using UnityEngine.Sprites;
using UnityEngine.Rendering;
using pure.utils.debug;
using System.Linq;
//------------------------package:ui------------------------

namespace game.ui
{
    //------------------------imagemeshfilter.cs------------------------

    /// <summary>
    ///  需要配合mesh graphic使用
    /// </summary>
    public abstract class ImageMeshEditor_Dll : BaseMeshEffect
    {
        /// <summary>
        /// Source of positions, uvs, indices and sprite; when unset or holding no indices, the
        /// Image keeps its own generated geometry.
        /// </summary>
        public ImageMesh_Dll mesh;
        private Image _image;
        private RectTransform _rectTransform;
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_image)
            {
                _image = GetComponent<Image>();
            }
            // The Image's sprite is overwritten with the mesh's sprite on every enable, so the
            // stored UVs sample that sprite's texture.
            if (mesh) _image.sprite = mesh.sprite;
            if (!_rectTransform) _rectTransform = GetComponent<RectTransform>();
        }
        public override void ModifyMesh(VertexHelper vh)
        {
            // Returning before Clear leaves the Image's default quad in place.
            if (!mesh || mesh.indices.Length == 0) return;
            vh.Clear();
            var vertices = new List<UIVertex>();
            var vers = mesh.vertices;
            // Every vertex takes the Image's single color, so the tint is uniform across the mesh.
            var color = _image.color;
            // uvs are read with the same index as vertices, so mesh.uvs needs at least as many
            // entries as mesh.vertices.
            for (var i = 0; i < vers.Length; i++)
            {
                var vertex = new UIVertex
                {
                    color = color,
                    position = vers[i],
                    uv0 = mesh.uvs[i]
                };
                vertices.Add(vertex);
            }
            // Indices are used as given, each consecutive triple forming one triangle over the
            // vertex list above.
            var indices = new List<int>(mesh.indices);
            vh.AddUIVertexStream(vertices, indices);
        }
    }
}
//------------------------imagemeshfilter.cs------------------------

namespace game.ui
{
    //------------------------imagemeshfilter.cs------------------------

    /// <summary>
    /// 需要配合editor mesh effect 使用
    /// </summary>
    public abstract class ImageMeshFilter_Dll : MonoBehaviour
    {
        /// <summary>
        /// Serialized so the assigned mesh persists with the scene or prefab; MultiBlurMask_Dll
        /// reads it through the property.
        /// </summary>
        [SerializeField] private ImageMesh_Dll _mesh;
        public ImageMesh_Dll mesh
        {
            set
            {
                _mesh = value;
            }
            get
            {
                return _mesh;
            }
        }
    }
}
//------------------------imagemeshfilter.cs------------------------

namespace game.ui
{
    //------------------------msask.cs------------------------

    public abstract class MeshMaskModifier_Dll : UIBehaviour, IMeshModifier, ITicker
    {
        /// <summary>
        /// Output of the last rebuild; ModifyMesh re-emits these lists even when nothing was
        /// recomputed.
        /// </summary>
        private List<UIVertex> _uvVertices = new List<UIVertex>();
        private List<int> _triangles = new List<int>();
        /// <summary>
        /// Looked up among the parents only while still null, so it stays bound to the first mask
        /// found.
        /// </summary>
        private IMeshMask _mask;
        private RectTransform _rectTransform;
        private Image _image;

        /// <summary>
        /// Last local transform seen by Tick, used to detect movement between ticks.
        /// </summary>
        private Vector3 _localPosition;
        private Quaternion _localRotate;
        private Vector3 _localScale;
        /// <summary>
        /// Starts true so the first rebuild computes the clipped geometry.
        /// </summary>
        private bool _isDirty = true;

        /// <summary>
        /// Without a SimpleTicker_Dll among the parents, Tick is never called and movement never
        /// triggers a rebuild.
        /// </summary>
        private SimpleTicker_Dll _ticker;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_mask==null)
            {
                _mask = GetComponentInParent<IMeshMask>();
            }
            if (!_rectTransform) _rectTransform = GetComponent<RectTransform>();
            if (!_image) _image = GetComponent<Image>();
            _isDirty = true;

            // Fetched again on every enable and paired with the Remove in OnDisable, so
            // registration follows the enabled state.
            _ticker = GetComponentInParent<SimpleTicker_Dll>();
            if (_ticker) _ticker.Add(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_ticker)
            {
                _ticker.Remove(this);
            }
        }

        /// <summary>
        /// Wraps the Mesh in a VertexHelper so both overloads share one path; the helper is
        /// disposed afterwards.
        /// </summary>
        public void ModifyMesh(Mesh mesh)
        {
            using (var helper = new VertexHelper(mesh))
            {
                ModifyMesh(helper);
            }
        }

        public void Tick(double now)
        {
            if (!isActiveAndEnabled||!_image) return;
            var curLocalPos = transform.localPosition;
            var curLocalRot = transform.localRotation;
            var curLocalSca = transform.localScale;
            // Only this object's own local position, rotation and scale are compared. Movement of
            // the mask or of a parent does not mark the geometry dirty here.
            if (curLocalPos != _localPosition|| curLocalRot != _localRotate|| curLocalSca!=_localScale)
            {
                _localPosition = curLocalPos;
                _localRotate = curLocalRot;
                _localScale = curLocalSca;
                _isDirty = true;
                // Marking the Image's vertices dirty makes Unity rebuild the graphic, which calls
                // ModifyMesh and then UpdateMesh with _isDirty set.
                _image.SetVerticesDirty();
            }
        }

        public void ModifyMesh(VertexHelper vh)
        {
            // With no mask found, the VertexHelper is left untouched and the Image draws normally.
            if (_mask == null) return;
            vh.Clear();
            UpdateMesh();
            vh.AddUIVertexStream(_uvVertices, _triangles);
        }

        private void UpdateMesh()
        {
            // When not dirty, the cached _uvVertices and _triangles are reused unchanged.
            if (!_isDirty||!_image) return;
            _isDirty = false;
            _uvVertices.Clear();
            // Four scratch lists live only for this rebuild: ps3 holds the mask's 3D vertices and
            // the other three hold 2D polygons.
            using (var ps3 = (default(RecycleListVO<Vector3>)))
            {
                using (var ps4 = (default(RecycleListVO<Vector2>)))
                {
                    using (var ps2 = (default(RecycleListVO<Vector2>)))
                    {
                        using (var ps1 = (default(RecycleListVO<Vector2>)))
                        {
                            var maskVers = ps3.list;//[v3]
                            _mask.GetVertics(maskVers);
                            // An empty mask clears the triangles; _uvVertices was already cleared,
                            // so the image emits no geometry.
                            if (maskVers.Count == 0)
                            {
                                _triangles.Clear();
                                return;
                            }
                            var rectVers = ps2.list;//[v2]
                            var irregularVers = ps1.list;//[v2]
                            var clipVers = ps4.list;//[v2]
                            var rect = _rectTransform.rect;
                            // The rect corners go bottom-left, top-left, top-right, bottom-right,
                            // in this object's local space.
                            rectVers.Add(new Vector2(rect.xMin, rect.yMin));
                            rectVers.Add(new Vector2(rect.xMin, rect.yMax));
                            rectVers.Add(new Vector2(rect.xMax, rect.yMax));
                            rectVers.Add(new Vector2(rect.xMax, rect.yMin));

                            for (int i = 0; i < maskVers.Count; i++)
                            {
                                var ver = maskVers[i];
                                // Each mask vertex goes from the mask's local space to world space
                                // and then into this object's local space. Z is dropped, so
                                // clipping happens in the local XY plane.
                                ver = transform.InverseTransformPoint(_mask.transform.TransformPoint(ver));
                                irregularVers.Add(new Vector2(ver.x, ver.y));
                            }
                            var clipped = irregularVers;
                            // When Overlap reports an intersection, clipVers holds the clipped
                            // polygon that is triangulated; irregularVers is kept only for the
                            // no-overlap path.
                            if (PolygenUtils.Overlap(irregularVers, rectVers,clipVers))
                            {
                                // A closing point equal to the first point is dropped, so the
                                // triangulator sees each corner once.
                                if (clipVers[0]==clipVers[clipVers.Count-1]) clipVers.RemoveAt(clipVers.Count-1);
                                var trianglator = new MeshTrianglator(clipVers);
                                trianglator.Triangulate(_triangles);
                                clipped = clipVers;
                            }
                            else
                            {
                                // With no overlap, both lists are emptied and the guard below
                                // emits nothing, hiding the image.
                                _triangles.Clear();
                                clipped.Clear();
                            }
                            if (_triangles.Count>0&&clipped.Count>0)
                            {
                                var pivot = _rectTransform.pivot;
                                var rectWidth = rect.width;
                                var rectHeight = rect.height;
                                // GetInnerUV gives the sprite's inner UV rect as (xMin, yMin,
                                // xMax, yMax). Without an overrideSprite every UV collapses to
                                // zero.
                                var vec4 = _image.overrideSprite != null ? DataUtility.GetInnerUV(_image.overrideSprite) : Vector4.zero;
                                var spriteWidth = vec4.z - vec4.x;
                                var spriteHeight = vec4.w - vec4.y;
                                // This maps rect-local position linearly onto the sprite's UV
                                // rect, using rect.xMin = -pivot.x * width. Example: width 100,
                                // pivot 0.5, inner u from 0.2 to 0.6. That gives wScale 0.004 and
                                // wOffset 0.4, so x = -50 maps to 0.2 and x = 50 maps to 0.6.
                                var wScale = spriteWidth / rectWidth;
                                var hScale = spriteHeight / rectHeight;
                                var wOffset = vec4.x + spriteWidth*pivot.x;
                                var hOffset = vec4.y + spriteHeight * pivot.y;
                                for (int i = 0; i < clipped.Count; i++)
                                {
                                    var vert = new UIVertex
                                    {
                                        color = _image.color,
                                        position = clipped[i]
                                    };
                                    // Because positions come from the clipped polygon, the texture
                                    // stays fixed to the rect while the mask cuts it.
                                    vert.uv0 = new Vector2(vert.position.x * wScale+wOffset, vert.position.y * hScale+ hOffset);
                                    _uvVertices.Add(vert);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
//------------------------msask.cs------------------------

namespace game.ui
{
    //------------------------multiblurmask.cs------------------------

    public abstract class MultiBlurMask_Dll : UIBehaviour, IMeshModifier, IValueField<long>
    {
        /// <summary>
        /// Each shader becomes its own material in OnEnable: render for the Image, mask for every
        /// child renderer, and blur for the optional blur passes.
        /// </summary>
        public Shader renderShader;
        public Shader blurShader;
        public Shader maskShader;
        private bool _isDirty = false;
        /// <summary>
        /// Filter i becomes child i, and its visibility is controlled by bit i of the seed.
        /// </summary>
        public ImageMeshFilter_Dll[] filters;
        private RenderTexture _renderTexture;
        private Image _image;
        private Camera _camera;
        private GameObject[] _children;
        /// <summary>
        /// Sprite pixel size multiplied by textureRatio; this sets the render texture resolution
        /// and the camera projection.
        /// </summary>
        private float _texWidth;
        private float _texHeight;
        private Material _material;
        private Material _maskMaterial;
        private Material _blurMaterial;
        private GameObject _container;
        public float blurOffset = 0.1f;
        /// <summary>
        /// The blur material is created only if this is above zero at enable time; a blurred render
        /// then runs blurInteration + 1 halving passes.
        /// </summary>
        public int blurInteration=0;
        public float textureRatio = 0.5f;
        [SerializeField]
        private long _seed = 4;

        public long seed
        {
            set
            {
                // Only a change re-renders. If the component is disabled, Blit skips the render
                // but keeps the dirty flag, and OnEnable's Blit renders it later.
                if (_seed != value)
                {
                    _seed = value;
                    _isDirty = true;
                    Blit();
                }
            }
            get
            {
                return _seed;
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            if (!_image) _image = GetComponent<Image>();

            // Created once and assigned to the Image; it survives disable and is destroyed only in
            // OnDestroy.
            if (!_material)
            {
                _material = new Material(renderShader)
                {
                    name = "__MULTI_MASK_BLEND__"
                };
                _image.material = _material;
            }
            if (!_maskMaterial)
                _maskMaterial = new Material(maskShader)
                {
                    name = "__MULTI_MASK_MASK__"
                };

            // The conditions are checked only while the material is missing. Later changes to
            // blurOffset or blurInteration neither recreate it nor update _Offset.
            if (!_blurMaterial && blurShader && blurInteration > 0 && blurOffset > 0f)
            {
                _blurMaterial = new Material(blurShader)
                {
                    name = "__MULTI_MASK_BLUR__"
                };
                _blurMaterial.SetFloat("_Offset", blurOffset);
            }

            var sprite = _image.sprite;

            if (sprite)
            {
                var rct = sprite.rect;
                // Example: a 512x256 sprite with ratio 0.5 gives a 256x128 texture.
                _texWidth = (rct.width * textureRatio);
                _texHeight = (rct.height * textureRatio);
                var activeTex = sprite.texture;
                var alphaTex = sprite.associatedAlphaSplitTexture;
                _material.SetTexture("_MainTex", activeTex);
                // MASK_ETC1 is always switched off; only SPRITE_ETC1 follows whether the sprite
                // has an alpha split texture.
                _material.DisableKeyword("MASK_ETC1");

                if (alphaTex)
                {
                    _material.SetTexture("_AlphaTex", alphaTex);
                    _material.EnableKeyword("SPRITE_ETC1");
                }
                else
                {
                    _material.SetTexture("_AlphaTex", null);
                    _material.DisableKeyword("SPRITE_ETC1");
                }
            }
            else
            {
                // Without a sprite the texture sizes keep their previous values, which are zero
                // before any sprite was seen.
                _material.DisableKeyword("SPRITE_ETC1");
                _material.SetTexture("_MainTex", null);
                _material.SetTexture("_AlphaTex", null);
            }

            if (!_container)
            {
                // Hidden and not saved; it holds the camera and the child renderers, and it is
                // shown or hidden together with this component.
                _container = new GameObject("__MULTI_BLUR_MASK_CONTAINER__")
                {
                    hideFlags = HideFlags.HideAndDontSave,
                };
                
            }

            if (!_camera)
            {
                var go=new GameObject
                {
                    hideFlags = HideFlags.HideAndDontSave,
                    name="__MULTI_BLUR_MASK_BLIT_CAMERA__"
                };
                // The camera sits half a unit behind the container origin looking along +z, toward
                // the children placed around that origin.
                go.transform.position = Vector3.back * .5f;
                go.transform.eulerAngles = Vector3.zero;
                _camera = go.AddComponent<Camera>();
                _camera.orthographic = true;
                // Kept disabled so it renders only when Blit calls Render explicitly.
                _camera.enabled = false;
                // int.MinValue has only bit 31 set, so the camera draws only layer 31, the layer
                // given to every child.
                _camera.cullingMask = int.MinValue;
                _camera.clearFlags = CameraClearFlags.SolidColor;
                _camera.backgroundColor = Color.clear;
                _camera.transform.SetParent(_container.transform, false);
            }

            // Built once; later edits to filters are not picked up while _children exists.
            if (_children == null)
            {
                _children = new GameObject[filters.Length];
                for (var i = 0; i < filters.Length; i++)
                {
                    var filter = filters[i];
                    var mesh = filter.mesh;
                    var go = new GameObject($"__{mesh.name}__RenderGO_")
                    {
                        hideFlags = HideFlags.HideAndDontSave
                    };
                    var meshfilter = go.AddComponent<MeshFilter>();
                    meshfilter.sharedMesh = mesh.mesh;
                    var renderer = go.AddComponent<MeshRenderer>();
                    renderer.material = _maskMaterial;
                    var trfCache = filter.transform;
                    var pos = trfCache.position;
                    // Only the filter's world position is carried over, expressed in this object's
                    // local space. Its rotation and scale are not copied.
                    pos = this.transform.worldToLocalMatrix.MultiplyPoint(pos);
                    go.transform.SetParent(_container.transform, false);
                    go.transform.localPosition = pos;
                    go.layer = 31;
                    _children[i] = go;
                }
            }

            if (!_renderTexture)
            {
                // The float sizes are truncated to whole pixels. A fresh texture forces the next
                // Blit to render, including after OnDisable has destroyed the previous one.
                _renderTexture = new RenderTexture((int) _texWidth, (int) _texHeight, 0);
                _material.SetTexture("_Mask", _renderTexture);
                _camera.targetTexture = _renderTexture;
                _isDirty = true;
            }

            _container.SetActive(true);

            Blit();
        }

        /// <summary>
        /// Redraws the mask texture only when dirty, active and with a camera present, then applies
        /// the optional blur.
        /// </summary>
        private void Blit()
        {
            if (!_camera) return;
            if (!_isDirty) return;
            if (!isActiveAndEnabled) return;
            _isDirty = false;
            for (var i = 0; i < _children.Length; i++)
            {
                var child = _children[i];
                // Example: seed 5 (binary 101) activates children 0 and 2 and deactivates child 1.
                var isActive = ((1 << i) & _seed) != 0;
                if (isActive != child.activeSelf)
                {
                    child.SetActive(isActive);
                }
            }
            var mtx = Matrix4x4.identity;
            // m00 = 2 / texWidth * ratio maps local x from -spriteWidth/2 to +spriteWidth/2 onto
            // clip space -1 to 1. Example: sprite 512, ratio 0.5, texWidth 256 gives m00 = 1/256,
            // so x = 256 lands at 1.
            mtx.m00 = 2f/_texWidth*textureRatio;
            mtx.m11 = 2f/_texHeight*textureRatio;
            _camera.projectionMatrix = mtx;
            _camera.enabled =true;
            _camera.Render();
            _camera.enabled = false;
            Blur();
        }

        //blur
        private void Blur()
        {
            if (_blurMaterial)
            {
                var w = (int) _texWidth;
                var h = (int) _texHeight;
                var blurTemp = RenderTexture.GetTemporary(w, h, 0);
                Graphics.Blit(_renderTexture, blurTemp);
                for (var i = 0; i <= blurInteration; i++)
                {
                    var blurTemp1 = RenderTexture.GetTemporary(blurTemp.width/2, blurTemp.height/2, 0);
                    Graphics.Blit(blurTemp, blurTemp1, _blurMaterial);
                    // Each intermediate temporary is released once the next one exists, so only
                    // one is held between passes.
                    RenderTexture.ReleaseTemporary(blurTemp);
                    blurTemp = blurTemp1;
                }
                Graphics.Blit(blurTemp, _renderTexture);
                RenderTexture.ReleaseTemporary(blurTemp);
            }
        }

        public void ModifyMesh(Mesh mesh)
        {
            using (var helper = new VertexHelper(mesh))
            {
                ModifyMesh(helper);
            }
        }

        public void ModifyMesh(VertexHelper verts)
        {
            // Only a single quad of four vertices, as a simple Image produces, is accepted;
            // anything else is logged and left unchanged.
            if (verts.currentVertCount != 4)
            {
                Debug.LogError($"Modify Mesh Error: vercount={verts.currentVertCount}");
                return;
            }

            // The corner order matches the quad's bottom-left, top-left, top-right, bottom-right
            // vertices, so uv1 runs 0 to 1 across the rect independently of the sprite UVs in uv0.
            var uvs = new[]
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1, 0)
            };
            var vert = new UIVertex();
            for (var i = 0; i < 4; i++)
            {
                verts.PopulateUIVertex(ref vert, i);
                vert.uv1 = uvs[i];
                verts.SetUIVertex(vert, i);
            }
        }

        /// <summary>
        /// Destroying the render texture here makes the next OnEnable allocate a new one and redraw
        /// it.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            if (_container)
            {
                _container.SetActive(false);
            }
            if (_renderTexture)
            {
                Destroy(_renderTexture);
                _renderTexture = null;
            }
        }

        protected override void OnDestroy()
        {
            // Destroying the container also removes the camera and the child renderers parented
            // under it.
            GameObjectUtils.DestroyImmediate(_container);
            _camera = null;
            _children = null;
            if (_renderTexture)
            {
                Destroy(_renderTexture);
                _renderTexture = null;
            }
            if (_maskMaterial) Destroy(_maskMaterial);
            if (_material) Destroy(_material);
            if (_blurMaterial) Destroy(_blurMaterial);
        }

        /// <summary>
        /// Routes through the seed property, so an unchanged value does not re-render.
        /// </summary>
        void IValueField<long>.SetValue(long val)
        {
            seed = val;
        }

        long IValueField<long>.GetValue()
        {
            return _seed;
        }
    }
}
//------------------------multiblurmask.cs------------------------

namespace game.ui
{
    //------------------------quitbtn.cs------------------------

    public abstract class QuitButton_Dll : UIBehaviour,ILangElement
    {
        [SerializeField]
        private bool _multiLang=true;
        [SerializeField]
        private string _langKey=string.Empty;
        public readonly SimpleEvent onClick=new SimpleEvent();
        /// <summary>
        /// When set, the button and the text start hidden and appear only after this is clicked.
        /// </summary>
        public PClickable_Dll showClick;
        public PClickable_Dll button;
        /// <summary>
        /// Cooldown in seconds; the countdown runs only when text is assigned and cd is above zero.
        /// </summary>
        [Range(0f,30f)]
        public float cd;
        public PText_Dll text;
        /// <summary>
        /// Formatted with the remaining whole seconds as argument {0}; ILangElement reads it
        /// through langContent and replaces it through Restore.
        /// </summary>
        public string format;
        private bool _cooling;
        public bool multiLang
        {
            set { _multiLang = value;}
            get { return _multiLang; }
        }

        public string langContent => format;

        public string langKey
        {
            set { _langKey = value; }
            get { return _langKey; }
        }

        public void Restore(string val)
        {
            format = val;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Without a button, neither listener is registered and no countdown starts.
            if (!button)
            {
                GlobalLogger.Error("no click button");
                return;
            }
            if (showClick)
            {
                set_visible(false);
                showClick.AddListener(on_click);
            }
            else
            {
                set_visible(true);
            }
            button.AddListener(on_click);
            // The countdown starts on enable even while the button is still hidden behind
            // showClick.
            if (text && cd > 0f)
            {
                StartCoroutine(count_down());
            }
        }

        IEnumerator count_down()
        {
            _cooling = true;
            // Unscaled time keeps the countdown running when Time.timeScale is zero.
            var start = Time.unscaledTime;
            var due = start + cd;
            while (true)
            {
                var now = Time.unscaledTime;
                if (now > due) break;
                var left = due - now;
                // F0 rounds the remaining time: with cd 5, after 2.4 seconds left is 2.6 and shows
                // "3".
                text.text = string.Format(format, left.ToString("F0"));
                yield return null;
            }
            text.text = string.Empty;
            _cooling = false;
        }

        private void set_visible(bool val)
        {
            if (button)
            {
                GameObjectUtils.SetActive(button.gameObject, val);
            }
            if (text)
            {
                GameObjectUtils.SetActive(text.gameObject, val);
            }
        }

        /// <summary>
        /// Dispatch goes by the clicked object's name. If both objects share a name, the button
        /// branch wins.
        /// </summary>
        private void on_click(string n)
        {
            if (n == button.name)
            {
                // Clicks during the cooldown are ignored and do not reach onClick.
                if (_cooling) return;
                onClick.Invoke();
            }
            else if (showClick && n == showClick.name)
            {
                set_visible(true);
            }
        }

        protected override void OnDisable()
        {
            // Every onClick subscriber is cleared, so listeners must be added again after the
            // object is re-enabled.
            onClick.RemoveAllListeners();
            if (button) button.RemoveListener(on_click);
            if (showClick) showClick.RemoveListener(on_click);
        }
    }
}
//------------------------quitbtn.cs------------------------

namespace game.ui
{
    //------------------------video_queue.cs------------------------

    /// <summary>
    /// 视频播放队列
    /// </summary>
    public abstract class RawVideoQueue_Dll : UIBehaviour, IUIChangable<int>, ILuaEvent, IValueField<bool>, IMeshModifier
    {
        [SerializeField] private VideoPlayer _videoPlayer;
        [SerializeField] private RawImage _rawImage;
        [BlackList]
        public AudioSource audioSource;//所有声音到AudioSource的纹理 
        /// <summary>
        /// Checked on every OnEnable, so a queue enabled with this set starts again from its first
        /// clip.
        /// </summary>
        public bool playOnAwake = true;
        private bool _playing = false;
        [AssetPtr(typeof(VideoClip))]
        public AssetPtr[] clipPtrs = new AssetPtr[0];
        /// <summary>
        /// Raised with the object's name and the clip index each time a clip finishes.
        /// </summary>
        private readonly SimpleEvent<string, int> _event = new SimpleEvent<string, int>();
        //播放循环区域
        [SerializeField][BlackList]
        public Vector2 loopRange = Vector2.zero;//secs

        protected override void Awake()
        {
            if (!_videoPlayer) _videoPlayer = GetComponent<VideoPlayer>();
            if (!_rawImage) _rawImage = GetComponent<RawImage>();
            // Auto-start is turned off so playback is driven only by the play coroutine.
            _videoPlayer.playOnAwake = false;
        }

        protected override void OnEnable()
        {
            if (clipPtrs == null || clipPtrs.Length == 0)
            {
                return;
            }
            if (playOnAwake)
            {
                StartCoroutine(play());
            }
        }

        /// <summary>
        /// Prepares the clip from a URL, waits until the first texture exists, then copies the
        /// current frame into the RawImage every frame until playback stops.
        /// </summary>
        private IEnumerator play_clip(AssetPtr clip)
        {
            _videoPlayer.source = VideoSource.Url;
            _videoPlayer.url = Asset_Video.URL((string)clip);
            _videoPlayer.Prepare();
            while (!_videoPlayer.isPrepared)
            {
                yield return null;
            }
            _videoPlayer.Play();
            while (!_videoPlayer.texture)
            {
                yield return null;
            }

            var len = _videoPlayer.length;
            // The looping flag is read once per clip. While looping, isPlaying stays true, so the
            // queue advances past such a clip only if playback is stopped.
            var loop = _videoPlayer.isLooping;
            var retry = false;
            while (_videoPlayer.isPlaying)
            {
                if (loop)
                {
                    // retry allows a single seek per pass: it is cleared only once time falls back
                    // below the threshold, so a seek that lands late is not repeated.
                    if (_videoPlayer.time >= len - loopRange.y && !retry)
                    {
                        _videoPlayer.time = loopRange.x;
                        retry = true;
                    }

                    if (_videoPlayer.time < len - loopRange.y)
                    {
                        retry = false;
                    }
                }
                var t = _videoPlayer.texture;
                if (t) _rawImage.texture = t;
                yield return null;
            }
            _videoPlayer.Stop();
            // Clearing the texture makes the IMeshModifier below hide the quad between clips.
            _rawImage.texture = null;
        }

        /// <summary>
        /// Each clip's enumerator is stepped by hand, turning every inner step into one frame; the
        /// event fires after each clip in list order.
        /// </summary>
        private IEnumerator play()
        {
            _playing = true;
            var index = 0;
            while (index < clipPtrs.Length)
            {
                var e = play_clip(clipPtrs[index]);
                while (e.MoveNext())
                {
                    yield return null;
                }
                _event.Invoke(this.name, index);
                index++;
            }
            _playing = false;
            yield return new WaitForSeconds(0.1f);
        }

        public void RemoveAllListeners()
        {
            _event.RemoveAllListeners();
        }

        protected override void OnDisable()
        {
            // Stopping the coroutines abandons the queue, and a later play restarts from index 0.
            StopAllCoroutines();
            _videoPlayer.Stop();
            base.OnDisable();
        }

        void IValueField<bool>.SetValue(bool val)
        {
            // true restarts the queue from its first clip; false only stops the player, and
            // _playing then reports the value passed.
            StopAllCoroutines();
            if (val)
            {
                StartCoroutine(play());
            }
            else
            {
                _videoPlayer.Stop();
            }
            _playing = val;
        }

        bool IValueField<bool>.GetValue()
        {
            return _playing;
        }
        public void AddListener(LuaFunction call)
        {
            // Lua functions are converted to the same delegate type used by the C# overloads, so
            // both feed one event.
            _event.AddListener(call.Cast<Action<string,int>>());
        }
        public void RemoveListener(LuaFunction call)
        {
            _event.RemoveListener(call.Cast<Action<string,int>>());
        }

        public void AddListener(Action<string, int> action)
        {
            _event.AddListener(action);
        }

        public void RemoveListener(Action<string, int> action)
        {
            _event.RemoveListener(action);
        }
        /// <summary>
        /// 使IMeshModifier不报错
        /// </summary>
        /// <param name="mesh"></param>
        void IMeshModifier.ModifyMesh(Mesh mesh)
        {
        }

        /// <summary>
        /// While no texture is assigned, the quad is cleared so nothing is drawn; once a texture is
        /// set and the graphic rebuilds, the quad is kept again.
        /// </summary>
        void IMeshModifier.ModifyMesh(VertexHelper verts)
        {
            if(!_rawImage.texture)
            {
                verts.Clear();//当纹理 为空的时候 隐藏 画面，如果 uniblit 的时候视频还没加载出来 播放成功会有白屏 
            }
        }
    }
}
//------------------------video_queue.cs------------------------
