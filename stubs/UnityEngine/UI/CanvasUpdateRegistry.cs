// Unity stand-in: UnityEngine.UI.CanvasUpdateRegistry. Elements queued for a layout or graphic rebuild are
// rebuilt, in the CanvasUpdate stages, when the canvases are about to render (Canvas.willRenderCanvases).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        static CanvasUpdateRegistry s_Instance;

        readonly List<ICanvasElement> m_LayoutQueue = new List<ICanvasElement>();
        readonly List<ICanvasElement> m_GraphicQueue = new List<ICanvasElement>();
        bool m_RebuildingLayout;
        bool m_RebuildingGraphics;

        CanvasUpdateRegistry()
        {
            Canvas.willRenderCanvases += PerformUpdate;
        }

        static CanvasUpdateRegistry instance
        {
            get { return s_Instance ?? (s_Instance = new CanvasUpdateRegistry()); }
        }

        public static bool IsRebuildingLayout()
        {
            return instance.m_RebuildingLayout;
        }

        public static bool IsRebuildingGraphics()
        {
            return instance.m_RebuildingGraphics;
        }

        // false while that queue is being rebuilt, as an element may not queue itself again then
        public static bool RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            var reg = instance;
            if (reg.m_RebuildingLayout)
                return false;
            if (!reg.m_LayoutQueue.Contains(element))
                reg.m_LayoutQueue.Add(element);
            return true;
        }

        public static bool RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            var reg = instance;
            if (reg.m_RebuildingGraphics)
                return false;
            if (!reg.m_GraphicQueue.Contains(element))
                reg.m_GraphicQueue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            var reg = instance;
            if (!reg.m_RebuildingLayout) reg.m_LayoutQueue.Remove(element);
            if (!reg.m_RebuildingGraphics) reg.m_GraphicQueue.Remove(element);
        }

        static bool alive(ICanvasElement element)
        {
            return element != null && !element.IsDestroyed();
        }

        // parents before children, so a child is laid out inside its parent's new size
        static int depth(ICanvasElement element)
        {
            int d = 0;
            for (var t = element.transform; t != null; t = t.parent) d++;
            return d;
        }

        // one element's failure is logged and the others still rebuild
        static void run(ICanvasElement element, System.Action<ICanvasElement> step)
        {
            if (!alive(element))
                return;
            try
            {
                step(element);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        void PerformUpdate()
        {
            m_RebuildingLayout = true;
            m_LayoutQueue.RemoveAll(e => !alive(e));
            var layout = m_LayoutQueue.ToArray();
            System.Array.Sort(layout, (a, b) => depth(a).CompareTo(depth(b)));
            for (var stage = CanvasUpdate.Prelayout; stage <= CanvasUpdate.PostLayout; stage++)
                foreach (var e in layout) run(e, x => x.Rebuild(stage));
            foreach (var e in layout) run(e, x => x.LayoutComplete());
            m_LayoutQueue.Clear();
            m_RebuildingLayout = false;

            // No clipping pass runs between the two queues here, whereas Unity's registry culls
            // its registered clippers after the layout rebuild and before the graphic rebuild.
            m_RebuildingGraphics = true;
            var graphics = m_GraphicQueue.ToArray();
            for (var stage = CanvasUpdate.PreRender; stage <= CanvasUpdate.LatePreRender; stage++)
                foreach (var e in graphics) run(e, x => x.Rebuild(stage));
            foreach (var e in graphics) run(e, x => x.GraphicUpdateComplete());
            m_GraphicQueue.Clear();
            m_RebuildingGraphics = false;
        }
    }
}
