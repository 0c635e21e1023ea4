/*
 * Base for camera image effects: holds a shader, builds a material from it on first access and
 * destroys that material with the component.
 */
using UnityEngine;

namespace game.mono.screen {
    [RequireComponent( typeof( Camera ) )]
    public abstract class PostFxBase : MonoBehaviour
    {
        public Shader shader;
        private Material _material;

        /// <summary>
        /// When the shader is missing or unsupported the material stays null, and the next access
        /// tries to build it again.
        /// </summary>
        public Material material => _material ?? ( _material = GenerateMaterial( shader ) );

        protected Camera renderCamera { get; private set; }

        // Use this for initialization
        protected virtual void OnEnable()
        {
            renderCamera = GetComponent<Camera>();
        }

        private static Material GenerateMaterial( Shader sh )
        {
            if( sh == null )
            {
                return null;
            }
            if( !sh.isSupported )
            {
                return null;
            }
            // The hide flags keep this runtime material from being saved with the scene or the
            // build.
            Material m = new Material( sh ) { hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild };
            return m ? m : null;
        }

        protected virtual void OnDestroy()
        {
            if( _material )
            {
                // DestroyImmediate, because the material was created at runtime and belongs only
                // to this component.
                DestroyImmediate( _material );
            }
            _material = null;
        }

    }
}
