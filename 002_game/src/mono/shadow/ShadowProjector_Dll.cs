/*
 * Renders shadow casters into a texture with an orthographic camera and projects that texture onto
 * the scene through a Projector on the same object. OnEnable configures the camera once.
 * OnPreRender creates the texture on first use, fits the camera to a box in front of mainCamera
 * and copies its projection to the projector. Disabling releases the texture, and a Scene instance
 * also registers itself as SceneCenter.shadowProjector.
 */
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.mono.shadow {
    [RequireComponent( typeof( Projector ), typeof( Camera ) )]
    public abstract class ShadowProjector_Dll : MonoBehaviour {
        public enum ShadowType {
            Scene, UI
        }
        public float boundsOffset = 1f;
        public float maxFarplane = 10f;
        public float distanceToCamera = 20f;
        public Vector3 boundSize = new Vector3( 15, 5, 15 );

        [System.NonSerialized]
        Camera _camera;
        public Camera mainCamera;

        public ShadowType type = ShadowType.Scene;
        public bool rendering;

        RenderTexture _rrt;
        Projector _projector;

        internal void OnEnable() {
            if( type == ShadowType.Scene )
                game.manager.SceneCenter.shadowProjector = this;
            // Configured only on the first enable; _camera is NonSerialized, so it starts null.
            if( _camera == null ) {
                _camera = GetComponent<Camera>();
                _camera.orthographic = true;
                // Clearing to transparent black leaves areas without casters empty in the texture.
                _camera.clearFlags = CameraClearFlags.SolidColor;
                _camera.backgroundColor = new Color( 0, 0, 0, 0 );
                Shader shader = Shader.Find( "Pure/Shadow/SimpleRender" );
                // With the RenderTarget tag, only objects whose shader has that tag are drawn,
                // using the replacement shader.
                _camera.SetReplacementShader( shader, "RenderTarget" );

                _projector = GetComponent<Projector>();
            }
        }

        protected void OnPreRender() {
            if( !_camera || !_projector ) return;
            if( !_rrt ) {
                int width = Screen.width;
                int height = Screen.height;
                // No texture is made while the screen has no size; the next frame tries again.
                if( width <= 0 || height <= 0 ) return;
                _rrt = new RenderTexture( width, height, 0, RenderTextureFormat.ARGB32 ) { filterMode = FilterMode.Bilinear };
                _camera.targetTexture = _rrt;
                _projector.material.SetTexture( "_ShadowTex", _rrt );
            }

            if( mainCamera ) {
                // Example: with distanceToCamera 20 the box centre lies 20 units along
                // mainCamera's forward, with size boundSize.
                Vector3 worldPos = Vector3.forward * distanceToCamera;
                worldPos = mainCamera.transform.localToWorldMatrix.MultiplyPoint( worldPos );

                var bounds = new Bounds( worldPos, boundSize );
                ShadowMath.SetLightCamera( bounds, _camera );
            }
            // The projector must match the camera's view volume, or the projected texture would
            // not line up with what was rendered.
            _projector.aspectRatio = _camera.aspect;
            _projector.orthographicSize = _camera.orthographicSize;
            _projector.nearClipPlane = _camera.nearClipPlane;
            _projector.farClipPlane = _camera.farClipPlane;
        }

        internal void OnDisable() {
            clear_rrt();
        }

        void clear_rrt() {
            if( _rrt ) {
                // The camera lets go of the texture before the texture is destroyed.
                _camera.targetTexture = null;
                GameObjectUtils.DestroyImmediate( _rrt );
                _rrt = null;
            }
        }

        internal void OnDestroy() {
            game.manager.SceneCenter.shadowProjector = null;
            clear_rrt();
        }
    }
}
