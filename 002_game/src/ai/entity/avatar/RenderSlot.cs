/*
 * Describes one render slot as a plain value shared by Lua and C#: a position index, a display
 * mode, a bone id, a packed RGBA color and a prefab asset hash. Members marked BlackList are left
 * out of the xLua binding. Available turns the hash into a loadable path.
 */
using pure.lua;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.ai.entity.avatar
{
    [LuaNameSpace]
    [LuaCallCSharp]
    [GCOptimize]
    public struct RenderSlot
    {
        public int index;

        public int display;
        public int bone;
        public uint color;
        public HashCode prefab;

        /// <summary>
        /// Every field starts at zero or an empty hash; only the index comes from the caller.
        /// </summary>
        public RenderSlot(int i = 0)
        {
            index = i;
            prefab = new HashCode();
            bone = 0;
            display = 0;
            color = 0;
        }


        #region 重载
        [BlackList]
        public bool Equals(RenderSlot other)
        {
            return index == other.index && display == other.display && bone == other.bone && color == other.color && prefab.Equals(other.prefab);
        }

        [BlackList]
        public override bool Equals(object obj)
        {
            if (obj is RenderSlot)
            {
                var o = (RenderSlot)obj;
                return Equals(o);
            }
            return false;
        }

        [BlackList]
        public override int GetHashCode()
        {
            // Folds all five fields with multiply-by-397 and XOR, in the same order that Equals
            // compares them.
            var id = index;
            id = (id * 397) ^ display;
            id = (id * 397) ^ bone;
            id = (id * 397) ^ (int)color;
            id = (id * 397) ^ prefab.GetHashCode();
            return id;
        }

        static public bool operator ==(RenderSlot a, RenderSlot b)
        {
            return a.display == b.display && a.bone == b.bone && a.color == b.color && a.prefab == b.prefab;
        }

        static public bool operator !=(RenderSlot a, RenderSlot b)
        {
            return !(a == b);
        }
        #endregion

        public bool Available(out string file)
        {
            // The slot counts as available only when the prefab hash resolves to a non-empty path,
            // which is also handed back in file.
            file = pure.assetdb.PrefabLoader.GuidToPath(prefab);
            return !string.IsNullOrEmpty(file);
        }

        //uint with format RGBA(32 bits)
        private const float INV_FF = 1f / 0xFF;
        [BlackList]
        public int variant { get { return (int)color; } }

        [BlackList]
        public Color ucolor
        {
            get
            {
                // Uses the same RGBA packing as RenderPartPrefab.color: the top byte is red and
                // the low byte is alpha, each scaled to 0..1.
                return new Color()
                {
                    r = ((color >> 24) & 0xFF) * INV_FF,
                    g = ((color >> 16) & 0xFF) * INV_FF,
                    b = ((color >> 8) & 0xFF) * INV_FF,
                    a = ((color >> 0) & 0xFF) * INV_FF,
                };
            }
        }

        [BlackList]
        public RenderDisplay rdisplay { get { return (RenderDisplay)display; } }

        [BlackList]
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}, {4}", index, rdisplay, bone, prefab, ucolor);
        }
    }
}
