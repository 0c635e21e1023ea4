/*
 * Base for a drawable that adds quads to the nearest SceneCanvas_Dll on itself or a parent. The
 * canvas property looks up that canvas and registers on first access. Enabling or animating marks
 * the canvas dirty, and disabling unregisters and forgets it, so the next access registers again.
 * Subclasses supply the textures and fill the shared vertex helper in PopupMesh.
 */
using UnityEngine;

namespace pure.ui {
    public abstract class SceneGraphic : MonoBehaviour {
        private SceneCanvas_Dll _canvas;

        public SceneCanvas_Dll canvas {
            get {
                if (!_canvas) {
                    // When no canvas is found, _canvas stays null and the lookup is retried on
                    // every access.
                    _canvas = GetComponentInParent<SceneCanvas_Dll>();
                    if (_canvas)
                        _canvas.RegisterGraphics(this);
                }
                return _canvas;
            }
        }

        public abstract Texture2D mainTexture { get; }
        public abstract Texture2D alphaTexture { get; }

        protected virtual void OnEnable() {
            SetVertexDirty();
        }

        protected void SetVertexDirty() {
            // isActive is tested first, so an inactive graphic does not register through the
            // canvas getter.
            if (isActive && canvas)
                canvas.SetMeshDirty();
        }

        protected virtual bool isActive {
            get { return isActiveAndEnabled && gameObject && gameObject.activeSelf; }
        }

        /// <summary>
        /// Clearing _canvas makes re-enabling look up and register again. A graphic moved under
        /// another canvas while disabled then joins that canvas.
        /// </summary>
        protected virtual void OnDisable() {
            if (_canvas) {
                _canvas.UnRegisterGraphics(this);
            }
            _canvas = null;
            StopAllCoroutines();
        }

        protected virtual void OnDestroy() {
        }

        /// <summary>
        /// 动画属性被改变时 调用
        /// </summary>
        protected virtual void OnDidApplyAnimationProperties() {
            SetVertexDirty();
        }

        /// <summary>
        /// Implementations append vertices, and triangle indices must be offset by
        /// toFill.numVertics, because the helper already holds earlier graphics' vertices.
        /// </summary>
        public abstract void PopupMesh(SceneVertexHelper toFill);
    }
}
