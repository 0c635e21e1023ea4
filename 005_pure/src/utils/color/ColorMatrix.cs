/*
 * Holds hue, saturation, brightness and contrast for a colour adjustment and lazily turns them
 * into a 4×4 matrix plus an offset vector. Setters clear _ok only when a value actually changes.
 * GetMatrix and GetOffset call calculate, which locks shared static scratch arrays, starts from
 * identity, multiplies in each adjustment as a 4×5 matrix, and copies the result out. The cached
 * matrix, offset and flag are private fields without SerializeField, so after loading _ok is false
 * and the first read rebuilds them.
 */
using System;
using pure.refactor.@property;
using UnityEngine;

namespace pure.utils.color {
    [Serializable]
    [SerializeStruct]
    public struct ColorMatrix {
        const float LUMA_R = 0.299f;
        const float LUMA_G = 0.587f;
        const float LUMA_B = 0.114f;

        [SerializeField] private float _hue;
        [SerializeField] private float _saturation;
        [SerializeField] private float _brightness;
        [SerializeField] private float _contrast;

        /// <summary>
        /// Valid only while _ok is true. Because the struct is a value type, the cache lives in
        /// whichever copy GetMatrix or GetOffset is called on.
        /// </summary>
        private Matrix4x4 _matrix;
        private Vector4 _offset;
        private bool _ok;

        public float hue {
            get => _hue;
            set {
                if (!_hue.Equals(value)) {
                    _hue = value;
                    _ok = false;
                }
            }
        }

        public float saturation {
            get => _saturation;
            set {
                if (!_saturation.Equals(value)) {
                    _saturation = value;
                    _ok = false;
                }
            }
        }

        public float brightness {
            get => _brightness;
            set {
                if (!_brightness.Equals(value)) {
                    _brightness = value;
                    _ok = false;
                }
            }
        }

        public float contrast {
            get => _contrast;
            set {
                if (!_contrast.Equals(value)) {
                    _contrast = value;
                    _ok = false;
                }
            }
        }

        /// <summary>
        /// Scratch buffers shared by every instance, each a 4×5 row-major matrix of 20 floats.
        /// rawData accumulates the product, helpRaw2 holds the next factor, and helpRaw1 holds the
        /// temporary result.
        /// </summary>
        private static readonly float[] helpRaw1 = new float[20];
        private static readonly float[] helpRaw2 = new float[20];
        private static readonly float[] rawData = new float[20];

        private static void identify() {
            for (int i = 0; i < 20; i++)
                rawData[i] = 0.0f;
            // The diagonal of a 4×5 row-major matrix sits at index 6×row: 0, 6, 12 and 18.
            rawData[0] = rawData[6] = rawData[12] = rawData[18] = 1f;
        }

        private static void add_values(float m0, float m1, float m2, float m3, float m4, float m5,
            float m6, float m7, float m8, float m9, float m10, float m11, float m12,
            float m13, float m14, float m15, float m16, float m17, float m18, float m19) {
            helpRaw2[0] = m0;
            helpRaw2[1] = m1;
            helpRaw2[2] = m2;
            helpRaw2[3] = m3;
            helpRaw2[4] = m4;
            helpRaw2[5] = m5;
            helpRaw2[6] = m6;
            helpRaw2[7] = m7;
            helpRaw2[8] = m8;
            helpRaw2[9] = m9;
            helpRaw2[10] = m10;
            helpRaw2[11] = m11;
            helpRaw2[12] = m12;
            helpRaw2[13] = m13;
            helpRaw2[14] = m14;
            helpRaw2[15] = m15;
            helpRaw2[16] = m16;
            helpRaw2[17] = m17;
            helpRaw2[18] = m18;
            helpRaw2[19] = m19;
            add(helpRaw2, rawData);
        }

        /// <summary>
        /// Computes lhs × rhs as 4×5 matrices with an implicit fifth row (0,0,0,0,1), so the offset
        /// column also adds lhs's own offset. The product is written back into rhs, so each
        /// add_values pre-multiplies rawData by the new factor.
        /// </summary>
        private static void add(float[] lhs, float[] rhs) {
            int rowStart = 0;
            for (int row = 0; row < 4; ++row) {
                for (int col = 0; col < 5; ++col)
                    helpRaw1[rowStart + col] =
                        lhs[rowStart] * rhs[col] +
                        lhs[rowStart + 1] * rhs[col + 5] +
                        lhs[rowStart + 2] * rhs[col + 10] +
                        lhs[rowStart + 3] * rhs[col + 15] +
                        (col == 4 ? lhs[rowStart + 4] : 0.0f);
                rowStart += 5;
            }

            Array.Copy(helpRaw1, rhs, rhs.Length);
        }

        public bool Equals(ColorMatrix other) {
            return _hue.Equals(other._hue) && _contrast.Equals(other._contrast) &&
                   _saturation.Equals(other._saturation) && _brightness.Equals(other._brightness);
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            return obj is ColorMatrix && Equals((ColorMatrix) obj);
        }

        /// <summary>
        /// Components map x to hue, y to saturation, z to brightness and w to contrast, the same
        /// order as ToVector4.
        /// </summary>
        public static implicit operator ColorMatrix(Vector4 v) {
            return new ColorMatrix(v.x, v.y, v.z, v.w);
        }

        public static implicit operator Vector4(ColorMatrix v) {
            return new Vector4(v._hue, v._saturation, v._brightness, v._contrast);
        }

        public static bool operator ==(ColorMatrix lhs, ColorMatrix rhs) {
            // Unlike Equals, which compares exactly, this treats components closer than 1e-6 as
            // equal, so == can be true where Equals is false.
            return Math.Abs((double)lhs._hue - rhs._hue) < 1E-06f && Math.Abs((double)lhs._saturation - rhs._saturation) < 1E-06f &&
                   Math.Abs((double)lhs._contrast - rhs._contrast) < 1E-06f && Math.Abs((double)lhs._brightness - rhs._brightness) < 1E-06f;
        }

        private void adjust_saturation() {
            // Saturation 0 gives scale 1 and inverse 0, which is the identity. Saturation -1 gives
            // scale 0, so every row becomes the luma weights and the colour turns grey.
            float scale = _saturation + 1f;
            float inverse = 1f - scale;
            float red = inverse * LUMA_R;
            float green = inverse * LUMA_G;
            float blue = inverse * LUMA_B;
            add_values(red + scale, green, blue, 0.0f, 0.0f, red, green + scale, blue, 0.0f, 0.0f, red, green, blue + scale, 0.0f,
                0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f);
        }

        private void adjust_contrast() {
            float scale = _contrast + 1f;
            // Stretches channels around 128 on a 0–255 scale. For example, contrast 0.5 gives
            // scale 1.5 and offset -64.
            float offset = 128f * (1f - scale);
            add_values(scale, 0.0f, 0.0f, 0.0f, offset, 0.0f, scale, 0.0f, 0.0f, offset, 0.0f, 0.0f, scale, 0.0f, offset, 0.0f, 0.0f, 0.0f, 1f,
                0.0f);
        }

        private void adjust_brightness() {
            // Offsets are in 0–255 units here. Brightness 0.2 adds 51, which becomes 0.2 once
            // calculate scales it into _offset.
            float offset = _brightness * 255f;
            add_values(1f, 0.0f, 0.0f, 0.0f, offset, 0.0f, 1f, 0.0f, 0.0f, offset, 0.0f, 0.0f, 1f, 0.0f, offset, 0.0f, 0.0f, 0.0f, 1f, 0.0f);
        }

        private void adjust_hue() {
            // Hue is measured in half-turns, so 1 rotates by π. At hue 0, cos is 1 and sin is 0,
            // and each row reduces to the identity, e.g. r0 = 0.299 + 0.701 = 1 and g0 = 0.587 -
            // 0.587 = 0.
            float angle = (float)Math.PI * _hue;
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            float r0 = LUMA_R + cos * 0.701f + sin * -0.299f;
            float g0 = LUMA_G + cos * -0.587f + sin * -0.587f;
            float b0 = LUMA_B + cos * -0.114f + sin * 0.886f;
            float r1 = LUMA_R + cos * -0.299f + sin * 0.143f;
            float g1 = LUMA_G + cos * 0.413f + sin * 0.14f;
            float b1 = LUMA_B + cos * -0.114f + sin * -0.283f;
            float r2 = LUMA_R + cos * -0.299f + sin * -0.701f;
            float g2 = LUMA_G + cos * -0.587f + sin * LUMA_G;
            float b2 = LUMA_B + cos * 0.886f + sin * LUMA_B;
            add_values(r0, g0, b0, 0.0f, 0.0f, r1, g1, b1, 0.0f, 0.0f, r2, g2, b2, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f,
                1f, 0.0f);
        }

        private void calculate() {
            if (_ok) {
                return;
            }

            // The lock on rawData keeps concurrent calculate calls from interleaving on the shared
            // scratch arrays.
            _ok = true;

            lock (rawData) {
                identify();
                // Each step pre-multiplies, so a colour is transformed by saturation first, then
                // contrast, then brightness, and hue last.
                adjust_saturation();
                adjust_contrast();
                adjust_brightness();
                adjust_hue();

                // Unity's single-index Matrix4x4 indexer is column-major, so each raw row lands in
                // a matrix column. _matrix therefore holds the transpose of the raw 4×4 part.
                _matrix[0] = rawData[0];
                _matrix[1] = rawData[1];
                _matrix[2] = rawData[2];
                _matrix[3] = rawData[3];

                _matrix[4] = rawData[5];
                _matrix[5] = rawData[6];
                _matrix[6] = rawData[7];
                _matrix[7] = rawData[8];

                _matrix[8] = rawData[10];
                _matrix[9] = rawData[11];
                _matrix[10] = rawData[12];
                _matrix[11] = rawData[13];

                _matrix[12] = rawData[15];
                _matrix[13] = rawData[16];
                _matrix[14] = rawData[17];
                _matrix[15] = rawData[18];

                // The fifth raw column holds offsets in 0–255 units. Multiplying by 1/255 puts
                // them on the 0–1 colour scale.
                _offset.x = rawData[4] * 0.003921569f;
                _offset.y = rawData[9] * 0.003921569f;
                _offset.z = rawData[14] * 0.003921569f;
                _offset.w = rawData[19] * 0.003921569f;
            }
        }

        public Matrix4x4 GetMatrix() {
            calculate();
            return _matrix;
        }

        public Vector4 GetOffset() {
            calculate();
            return _offset;
        }

        /// <summary>
        /// Forces the next GetMatrix or GetOffset to rebuild, even if no setter saw a change.
        /// </summary>
        public void SetDirty() {
            _ok = false;
        }

        public Vector4 ToVector4() {
            return new Vector4() {
                x = hue,
                y = saturation,
                z = brightness,
                w = contrast
            };
        }

        /// <summary>
        /// All zeros produce the identity transform with a zero offset.
        /// </summary>
        public ColorMatrix(float hue = 0, float saturation = 0, float brightness = 0, float contrast = 0) {
            _hue = hue;
            _saturation = saturation;
            _brightness = brightness;
            _contrast = contrast;
            _ok = false;
            _matrix = Matrix4x4.identity;
            _offset = Vector4.zero;
        }

        public override int GetHashCode() {
            return ((Vector4) this).GetHashCode();
        }

        public static bool operator !=(ColorMatrix lhs, ColorMatrix rhs) {
            return !(lhs == rhs);
        }

        public override string ToString() {
            return string.Format("(H:{0:F2},  S:{1:F2}, B:{2:F2}), C:{3:F2})", _hue, _saturation, _brightness, _contrast);
        }
    }
}
