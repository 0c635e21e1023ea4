/*
 * Full-screen image effect that also runs in edit mode. It draws the camera image through the
 * assigned material and feeds that material a running time value; when no material is set, the
 * image is copied through unchanged.
 */
using UnityEngine;

namespace mono.screen
{
    [ExecuteInEditMode]
    public class PE_WaterDrop : MonoBehaviour
    {
        public Material                     material;
        private float                       _timeX = 1;

        void Start()
        {

        }
        
        void OnRenderImage( RenderTexture sourceTexture, RenderTexture destTexture)
        {
            Debug.Log( "OnRenderImage" + material);
            if ( material != null)
            {
                _timeX += Time.deltaTime;
                // The time wraps back to 0 once it passes 100; for example, 99.99 plus a 0.02 step
                // gives 100.01, which resets to 0.
                if ( _timeX > 100)
                    _timeX = 0;
                material.SetFloat( "_CurTime", _timeX );

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        void OnValidate()
        {

        }

        void Update () 
        {

        }
        
        void OnDisable() 
        {
        }
    }
}
