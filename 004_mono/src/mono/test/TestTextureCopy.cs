/*
 * Debug panel with a button. The first click creates a 64×64 ARGB32 texture without mipmaps and
 * copies only the source texture's filter mode and anisotropy level; once the texture exists, it
 * is drawn scaled to fit a 256×256 area.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.test
{
    public class TestTextureCopy:MonoBehaviour
    {
        public Texture2D                   texture;
        private Texture2D                  _texture;
        
        protected void OnGUI()
        {
            if( GUI.Button( new Rect( 0,0,100,30),"click"))
            {
                copy();
            }
            if ( _texture )
            {
                GUI.DrawTexture( new Rect(0,30,256,256), _texture, ScaleMode.ScaleToFit);
            }
        }
        
        private void copy()
        {
            if ( !_texture )
            {
                _texture        = new Texture2D( 64,64, TextureFormat.ARGB32, false );

                _texture.filterMode = texture.filterMode;
                _texture.anisoLevel = texture.anisoLevel;
            }
        }
    }
}
