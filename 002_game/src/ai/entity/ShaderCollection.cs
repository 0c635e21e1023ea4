/*
 * Records which shader property values were last applied to a group of renderers, so only changes
 * are sent again. A Slot packs every kind of value into one float: a color as a packed int, a bool
 * as 1 or 0, a float as itself. Two slots are equal when type and frame match and the values
 * differ by less than 1e-5. A Collection maps property ids to slots and also keeps occlusion and
 * shadow-casting flags. Its Update compares this collection with a target collection passed as
 * standard, copies each slot that differs and applies it to the given renderers or materials.
 * ShaderCollection holds a main collection plus collections looked up by string key.
 */
using System;
using System.Collections.Generic;
using game.ai.personality;
using game.mono.data;
using game.mono.mono;
using pure.database.structure;
using pure.utils.color;
using pure.utils.material;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.ai.entity {
    public class ShaderCollection {
        public struct Slot {
            [NonSerialized]
            private float _value;
            public ShaderPropertyType type;

            public int frame;

            public override int GetHashCode() {
                var hashCode = (int)this.type;
                hashCode = (hashCode * 397) ^ this._value.GetHashCode();
                hashCode = (hashCode * 397) ^ this.frame;
                return hashCode;
            }

            public static bool operator ==(Slot lhs, Slot rhs) {
                return lhs.type == rhs.type && lhs.frame == rhs.frame && Math.Abs(lhs._value - rhs._value) < 1E-05;
            }

            public static bool operator !=(Slot lhs, Slot rhs) {
                return !(lhs == rhs);
            }

            public override bool Equals(object obj) {
                return obj is Slot && (Slot)obj == this;
            }

            public Color color {
                // The color is stored as its packed int in the float and cast back to int when
                // read.
                get { return ColorUtils.IntToColor((int)_value); }
                set { _value = value.ColorToInt(); }
            }

            public bool boolValue {
                // Only a value that truncates to exactly 1 reads as true.
                get { return (int)_value == 1; }
                set { _value = value ? 1 : 0; }
            }

            public float floatValue {
                get { return _value; }
                set { _value = value; }
            }
        }


        public class Collection {
            public bool occlusion;

            public ShadowCastingMode shaderCast = ShadowCastingMode.On;
            private readonly HashMap<int, Slot> _map = new HashMap<int, Slot>(10);

            public Slot this[int key] {
                get { return _map[key]; }
                set { _map[key] = value; }
            }

            /// <summary>
            /// Single renderer and material calls reuse static one-element arrays, so no new array
            /// is made per call. Missing objects return without doing anything, and the renderer
            /// slot is emptied afterwards.
            /// </summary>
            public void Update(Material mat, Renderer renderer, Collection standard) {
                try {
                    if (!renderer)
                        return;
                    if (!mat)
                        return;
                    sr_buffer[0] = renderer;
                    sr_material[0] = mat;
                    Update(sr_material, sr_buffer, standard);
                }
                finally {
                    sr_buffer[0] = null;
                }
            }

            public void Update(IList<Material> materials, Renderer renderer, Collection standard) {
                try {
                    if (!renderer)
                        return;
                    sr_buffer[0] = renderer;
                    Update(materials, sr_buffer, standard);
                }
                finally {
                    sr_buffer[0] = null;
                }
            }

            public void Update(IList<Material> materials, IList<Renderer> renderers, Collection standard) {
                if (materials == null || materials.Count == 0)
                    return;
                if (renderers == null || renderers.Count == 0)
                    return;
                // Walks the target's entries by index. A property that exists only in this
                // collection is left as it is.
                var temp = standard._map;
                for (var i = 0; i < temp.Count; i++) {
                    int k;
                    Slot next;
                    temp.Get(i, out k, out next);
                    var cur = _map[k];
                    if (cur == next)
                        continue;
                    // The slot is recorded before it is applied, so if the type switch throws, the
                    // new value is already stored.
                    _map[k] = next;
                    // The render queue is set on the materials and also goes through the type
                    // switch below.
                    if (k == ShaderProperty.RenderQueue) {
                        materials.SetRenderQueue((int)next.floatValue);
                    }
                    switch (next.type) {
                        case ShaderPropertyType.Color:
                            renderers.SetColor(k, next.color);
                            break;
                        case ShaderPropertyType.Float:
                            renderers.SetFloat(k, next.floatValue);
                            break;
                        case ShaderPropertyType.Bool:
                            // Bool properties switch shader keywords on the materials, while
                            // colors and floats go to the renderers.
                            materials.EnableKey(k, next.boolValue);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Shadow casting and occlusion are pushed only when they differ from the target.
                if (shaderCast != standard.shaderCast) {
                    shaderCast = standard.shaderCast;
                    renderers.SetShadowCast(shaderCast);
                }

                if (occlusion != standard.occlusion) {
                    occlusion = standard.occlusion;
                    MaterialUtils.SetOcclusion(materials, occlusion);
                }
            }

            public Color GetColor(int property) {
                Slot s;
                // An unknown property reads as white.
                return _map.TryGet(property, out s) ? s.color : Color.white;
            }

            /// <summary>
            /// Sets the flags back to their starting values: shadows On, occlusion off.
            /// </summary>
            public void Reset() {
                _map.Clear();
                occlusion = false;
                shaderCast = ShadowCastingMode.On;
            }
        }

        /// <summary>
        /// Static buffers shared by every Collection, used by the single-renderer overloads.
        /// </summary>
        private static readonly Renderer[] sr_buffer = new Renderer[1];
        private static readonly Material[] sr_material = new Material[1];

        private readonly HashMap<string, Collection> _maps = new HashMap<string, Collection>();

        public Collection main = new Collection();

        public Collection this[string key] {
            get { return _maps[key]; }
            set { _maps[key] = value; }
        }
    }
}
