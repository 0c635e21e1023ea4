/*
 * Wraps one Material and mirrors each render-state value it has written, so every setter does
 * nothing when the material is gone or the new value equals the cached one, and writes to the
 * material only on a change. Modify turns a SeqState into one of two fixed states: a hard-edged
 * alpha cutout with depth writes, or soft blending without them. Dispose destroys the wrapped
 * material, after which every setter returns early.
 */
using pure.utils.material;
using UnityEngine;
using UnityEngine.Rendering;

namespace dl.sequence.scene {
    internal class SeqMaterialData {
        public Material material { get; private set; }

        /// <summary>
        /// Cached copies of the values last sent to the material; ztest and zwrite start at -1,
        /// outside the values Modify writes (Less, 0 or 1), so the first call to those setters
        /// always writes.
        /// </summary>
        private float _threshold;
        private bool _cutoff;
        private BlendMode _src = BlendMode.DstAlpha;
        private BlendMode _dst = BlendMode.DstAlpha;
        private int _ztest = -1;
        private int _zwrite = -1;
        private int _zoffset;
        private int _renderQueue;
        /// <summary>
        /// Depth step per unit of ZOffset's argument: ZOffset(3) sends 3 * -0.02 = -0.06 to the
        /// shader.
        /// </summary>
        public float zoffset = -0.02f;

        internal SeqMaterialData(Material m) {
            material = m;
            // Seeds the cutoff cache from the material's current keyword, so CutOff only toggles
            // the keyword when the requested state differs.
            _cutoff = m && m.IsKeywordEnabled("CUT_OFF");
        }

        internal void Dispose() {
            if (material) {
                GameObject.DestroyImmediate(material);
            }
            material = null;
        }

        /// <summary>
        /// Overwrites most cached values; afterwards a setter writes whenever its value differs
        /// from the value set here.
        /// </summary>
        internal void Reset() {
            _threshold = 0;
            _cutoff = false;
            _src = BlendMode.OneMinusDstAlpha;
            _dst = BlendMode.DstAlpha;
            _zwrite = -1;
            _zoffset = 0;
            _renderQueue = 0;
        }

        internal void SetTexture(Texture t) {
            if (!material) {
                return;
            }

            material.SetTexture(ShaderProperty.MainTex, t);
        }


        internal void Threshold(float v) {
            if (!material) {
                return;
            }

            // Changes within 0.0001 count as equal; since the cache starts at 0, a first
            // Threshold(0) writes nothing.
            if (Mathf.Abs(v - _threshold) <= 0.0001f) {
                return;
            }

            material.SetFloat(ShaderProperty.CutThreshold, v);
            _threshold = v;
        }

        internal void CutOff(bool v) {
            if (!material) {
                return;
            }

            if (_cutoff == v) {
                return;
            }
            _cutoff = v;

            if (v) {
                material.EnableKeyword("CUT_OFF");
            } else {
                material.DisableKeyword("CUT_OFF");
            }
        }

        internal void SrcFactor(BlendMode v) {
            if (!material) {
                return;
            }

            if (_src == v) {
                return;
            }
            _src = v;
            material.SetInt(ShaderProperty.Source, (int) v);
        }

        internal void DstFactor(BlendMode v) {
            if (!material) {
                return;
            }

            if (_dst == v) {
                return;
            }
            _dst = v;
            material.SetInt(ShaderProperty.Dest, (int) v);
        }

        internal void ZOffset(int v) {
            if (!material) {
                return;
            }

            if (_zoffset == v) {
                return;
            }
            _zoffset = v;
            material.SetFloat(ShaderProperty.ZOffset, v * zoffset);
        }

        internal void ZTest(int v) {
            if (!material) {
                return;
            }

            if (_ztest == v) {
                return;
            }
            _ztest = v;
            material.SetInt(ShaderProperty.ZTest, v);
        }

        internal void ZWrite(int v) {
            if (!material) {
                return;
            }

            if (_zwrite == v) {
                return;
            }
            _zwrite = v;
            material.SetInt(ShaderProperty.ZWrite, v);
        }

        internal void RenderQueue(int v) {
            if (!material) {
                return;
            }

            if (_renderQueue == v) {
                return;
            }
            _renderQueue = v;
            material.renderQueue = v;
        }

        internal void Modify(SeqState state) {
            if (state.hardEdge) {
                // Queue 2501 for hard edges and 2502 for soft ones draws soft-blended sprites
                // after cutout ones; both lie above 2500, which Unity sorts as transparent queues.
                RenderQueue(2501);
                var th = state.threshold;
                // A threshold under 0.1 is replaced by 0.5, so a hard-edged state set to 0.05
                // still cuts at 0.5.
                if (th < 0.1f) {
                    th = 0.5f;
                }
                Threshold(th);
                CutOff(true);
                SrcFactor(BlendMode.SrcAlpha);
                DstFactor(BlendMode.OneMinusSrcAlpha);
                ZWrite(1);
                ZTest((int) UnityEngine.Rendering.CompareFunction.Less);
            } else {
                RenderQueue(2502);
                CutOff(false);
                SrcFactor(BlendMode.One);
                DstFactor(BlendMode.OneMinusSrcAlpha);
                ZWrite(0);
                ZTest((int) UnityEngine.Rendering.CompareFunction.Less);
            }
        }
    }
}
