/*
 * Draws this camera's image through a material that is built from the Pure/Water/DepthSplit shader
 * the first time a frame renders, then reused for later frames.
 */
using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 深度渲染
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraDepthRender : MonoBehaviour
    {
        private Material _depth;

        protected void OnRenderImage(RenderTexture src, RenderTexture dest)
        {

            // Unity's bool check is false for a destroyed material as well as a missing one, so
            // the material is rebuilt in either case.
            if ( !_depth )
            {
                var depth = Shader.Find("Pure/Water/DepthSplit");
                _depth = new Material(depth);
            }
            Graphics.Blit( src, dest, _depth);
        }
    }
}
