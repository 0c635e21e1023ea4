using System;
using UnityEngine;

namespace game.mono.fow.core {
    /// <summary>
    /// Per-cell fog state drawn into a texture: red is 255 where a cell is seen by any field now,
    /// green is 255 where it has ever been seen. Cells seen stay explored until the map is rebuilt.
    /// </summary>
    internal class FowMaskTexture {
        private readonly int _width;
        private readonly byte[] _visible;
        private readonly byte[] _explored;
        private readonly Color32[] _pixels;

        public Texture2D texture { get; private set; }

        public FowMaskTexture(int width, int height) {
            _width = width;
            _visible = new byte[width * height];
            _explored = new byte[width * height];
            _pixels = new Color32[width * height];
            texture = new Texture2D(width, height, TextureFormat.RGBA32, false) {
                name = "__FOW_MASK__",
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Bilinear,
            };
            Apply();
        }

        /// <summary>
        /// Forgets what is seen now; what was explored stays.
        /// </summary>
        public void BeginFrame() {
            Array.Clear(_visible, 0, _visible.Length);
        }

        public void SetAsVisible(int x, int y) {
            int i = y * _width + x;
            _visible[i] = 255;
            _explored[i] = 255;
        }

        /// <summary>
        /// Writes the state into the texture.
        /// </summary>
        public void Apply() {
            for (int i = 0; i < _pixels.Length; i++) {
                _pixels[i] = new Color32(_visible[i], _explored[i], 0, 255);
            }
            texture.SetPixels32(_pixels);
            texture.Apply();
        }

        public void Release() {
            if (texture) UnityEngine.Object.Destroy(texture);
            texture = null;
        }
    }
}
