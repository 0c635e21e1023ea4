/*
 * Holds one render part's slots, keyed by hashed names, plus a main slot. Also defines
 * RenderPartPrefab, a prefab path paired with a 32-bit value that equality, hashing and the color
 * reading all use. String keys are hashed with RenderCollection.StringToInt, so RoleBone.Hash
 * values address the same slots.
 */
using pure.database.structure;
using pure.lua;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.ai.entity.avatar
{
    public class RenderPart
    {
        public RenderSlot main { get; set; }

        /// <summary>
        /// Hashing the name here means part["Wing"] and part[RoleBone.Wing] reach the same slot.
        /// </summary>
        public RenderSlot this[string key]
        {
            get { return _parts[RenderCollection.StringToInt(key)]; }
            set { _parts[RenderCollection.StringToInt(key)] = value; }
        }

        public RenderSlot this[int key]
        {
            get { return _parts[key]; }
            set { _parts[key] = value; }
        }

        public int Count { get { return _parts.Count; } }

        public void Get(int idx, out int key, out RenderSlot val)
        {
            _parts.Get(idx, out key, out val);
        }

        public void Clear()
        {
            _parts.Clear();
        }

        private readonly HashMap<int, RenderSlot> _parts = new HashMap<int, RenderSlot>();
    }

    //资源槽
    [LuaNameSpace]
    [LuaCallCSharp]
    public struct RenderPartPrefab
    {
        public readonly string prefab;
        public readonly uint varient;

        /// <summary>
        /// The defaults give an empty path with value 0, which Available reports as unusable.
        /// </summary>
        public RenderPartPrefab(string p = "", uint v = 0)
        {
            prefab = p;
            varient = v;
        }

        /// <summary>
        /// Resolves the asset hash to a path once, when the value is built.
        /// </summary>
        public RenderPartPrefab(HashCode h, uint v = 0)
        {
            prefab = pure.assetdb.PrefabLoader.GuidToPath(h);
            varient = v;
        }

        /// <summary>
        /// A null or empty path hashes as 0 before the value is mixed in with multiply-by-397 and
        /// XOR.
        /// </summary>
        public override int GetHashCode()
        {
            var h = string.IsNullOrEmpty(prefab) ? 0 : prefab.GetHashCode();
            h = (h * 397) ^ varient.GetHashCode();
            return h;
        }

        public bool Available(out string file)
        {
            file = string.Empty;
            // Returns false without calling the loader when the path is empty, and file stays an
            // empty string.
            return !string.IsNullOrEmpty(prefab)
                && pure.assetdb.PrefabLoader.ParseFile(prefab, out file);
        }

        static public bool operator ==(RenderPartPrefab lhs, RenderPartPrefab rhs)
        {
            return lhs.prefab == rhs.prefab && lhs.varient == rhs.varient;
        }

        static public bool operator !=(RenderPartPrefab lhs, RenderPartPrefab rhs)
        {
            return !(lhs == rhs);
        }

        static public implicit operator string(RenderPartPrefab v)
        {
            return v.prefab;
        }

        /// <summary>
        /// Lets a plain path string stand wherever a RenderPartPrefab is expected, with its value
        /// set to 0.
        /// </summary>
        static public implicit operator RenderPartPrefab(string v)
        {
            return new RenderPartPrefab(v);
        }

        public override bool Equals(object obj)
        {
            if (obj is RenderPartPrefab)
            {
                var o = (RenderPartPrefab)obj;
                return o == this;
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format("RPP({0}, {1})", prefab, varient);
        }

        //读取存储在erferred的rgba
        private const float INV_FF = 1f / 0xFF;
        public Color color
        {
            get
            {
                // Unpacks the value as RGBA with red in the top byte: 0xFF000080 gives r 1, g 0, b
                // 0 and a 128/255, about 0.502.
                return new Color()
                {
                    r = ((varient >> 24) & 0xFF) * INV_FF,
                    g = ((varient >> 16) & 0xFF) * INV_FF,
                    b = ((varient >> 8) & 0xFF) * INV_FF,
                    a = ((varient >> 0) & 0xFF) * INV_FF,
                };
            }
        }
    }
}
