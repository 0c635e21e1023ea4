// Unity stand-in: UnityEngine.UI.MaskUtilities and StencilMaterial. The stencil depth of a graphic is the
// number of active Masks above it up to its root canvas; a stencil material is a shared, counted copy of
// the base material per stencil setting.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public static class MaskUtilities
    {
        // the top canvas, or the nearest one that sorts on its own
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas found = null;
            for (var t = start; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c == null || !c.isActiveAndEnabled) continue;
                found = c;
                if (c.overrideSorting) break;
            }
            return found != null ? found.transform : null;
        }

        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter)
                return depth;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var mask = t.GetComponent<Mask>();
                // Unity counts a Mask only while its GameObject also has an active Graphic; here
                // an active Mask counts on its own.
                if (mask != null && mask.IsActive())
                    depth++;
                if (t == stopAfter)
                    break;
            }
            return depth;
        }
    }

    public static class StencilMaterial
    {
        class Entry
        {
            public Material baseMat;
            public Material customMat;
            public int count;
            public int stencilId, readMask, writeMask;
            public StencilOp op;
            public CompareFunction compare;
            public ColorWriteMask colorMask;
        }

        static readonly List<Entry> s_List = new List<Entry>();

        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction,
            ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            // Unity returns the base material itself when stencilID is 0 or less together with
            // ColorWriteMask.All; this stub still makes a copy in that case.
            if (baseMat == null)
                return null;
            foreach (var e in s_List)
            {
                if (e.baseMat == baseMat && e.stencilId == stencilID && e.op == operation && e.compare == compareFunction
                    && e.colorMask == colorWriteMask && e.readMask == readMask && e.writeMask == writeMask)
                {
                    e.count++;
                    return e.customMat;
                }
            }
            var entry = new Entry
            {
                baseMat = baseMat,
                customMat = new Material(baseMat) { name = "Stencil Id:" + stencilID + ", Op:" + operation + ", Comp:" + compareFunction + " " + baseMat.name },
                count = 1,
                stencilId = stencilID,
                op = operation,
                compare = compareFunction,
                colorMask = colorWriteMask,
                readMask = readMask,
                writeMask = writeMask
            };
            s_List.Add(entry);
            return entry.customMat;
        }

        public static void Remove(Material customMat)
        {
            if (customMat == null)
                return;
            for (int i = 0; i < s_List.Count; i++)
            {
                var e = s_List[i];
                if (e.customMat != customMat) continue;
                if (--e.count == 0)
                {
                    Object.DestroyImmediate(e.customMat);
                    s_List.RemoveAt(i);
                }
                return;
            }
        }
    }
}
