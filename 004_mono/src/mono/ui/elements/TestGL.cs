/*
 * Draws two colored triangles with GL immediate mode into a 128 by 128 render texture on every
 * OnGUI call and shows that texture at screen position (200, 0). The material is built from the
 * inspector shader on the first enable and is destroyed with the component.
 */
using UnityEngine;

namespace mono.ui.elements {
    public class TestGL : MonoBehaviour {
        public Shader shader;
        private Material _material;
        private RenderTexture _textrue;

        protected void OnEnable()
        {
            if (!_material)
            {
                _material = new Material(shader);
            }

            // A new texture is made on every enable, with no depth buffer.
            _textrue = new RenderTexture(128, 128, 0);
        }

        private void Blit ()
        {
            if (!_material) {
                Debug.LogError ("Please Assign a material on the inspector");
                return;
            }

            // GL output goes into the texture until active is reset to null below, so later
            // rendering reaches the screen again.
            RenderTexture.active = _textrue;
            GL.PushMatrix ();
            _material.SetPass (0);

            // Ortho space spans 0 to 1 on both axes, so (0.5, 0.5) is the texture's center.
            GL.LoadOrtho ();

            // right
            GL.Color (Color.red);
            GL.Begin (GL.TRIANGLES);
            GL.Vertex3 (0.5f, 0.5f, 0);
            GL.Vertex3 (0.5f, 0, 0);
            GL.Vertex3 (0, 0, 0);
            GL.End ();

            GL.Color (Color.yellow);
            GL.Begin (GL.TRIANGLES);
            GL.Vertex3 (0.5f, 0.25f, -1);
            GL.Vertex3 (0.5f, 0.1351f, -1);
            GL.Vertex3 (0.1f, 0.25f, -1);
            GL.End();

            GL.PopMatrix ();
            RenderTexture.active = null;
        }

        protected void OnGUI()
        {
            if (_textrue) {
                Blit ();
                GUI.DrawTexture (new Rect (200, 0, 128, 128), _textrue);
            }
        }

        protected void OnDestroy()
        {
            if (_material) {
                Destroy (_material);
            }
        }
    }
}
