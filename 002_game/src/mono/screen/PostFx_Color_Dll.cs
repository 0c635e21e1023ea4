/*
 * Colour filter on a camera: every rendered frame is copied through a shader that applies the
 * colour matrix and offset from the color field.
 */
using pure.utils.color;
using UnityEngine;

namespace game.mono.screen {
    /// <summary>
    /// 颜色滤镜
    /// </summary>
    public abstract class PostFx_Color_Dll : MonoBehaviour {
        Shader _shader;
        Material _material;

        public ColorMatrix color;

        protected  void OnEnable() {
            // Looked up by name; a missing or unsupported shader disables the component, which
            // stops OnRenderImage.
            _shader = Shader.Find( "Pure/Screen/ColorMatrix" );
            if( !_shader || !_shader.isSupported ) {
                enabled = false;
            } else if( !_material ) {
                _material = new Material( _shader );
            }
        }

        protected void OnRenderImage( RenderTexture sourceTexture, RenderTexture destTexture ) {
            if( _material ) {
                // Matrix and offset are pushed every frame, so edits to color show up at once.
                _material.SetMatrix( "_Matrix", color.GetMatrix() );
                _material.SetVector( "_Offset", color.GetOffset() );
                Graphics.Blit( sourceTexture, destTexture, _material );
            } else {
                // Without a material the image is still copied unchanged, so the camera output is
                // not lost.
                Graphics.Blit( sourceTexture, destTexture );
            }
        }

        protected void OnDisable() {
            // The material is destroyed on disable and rebuilt by the next OnEnable.
            if( _material )
                DestroyImmediate( _material );
            _material = null;
        }
        protected void OnValidate()
        {
           
        }
    }
}
