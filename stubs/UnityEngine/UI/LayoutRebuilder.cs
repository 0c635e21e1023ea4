// Unity stand-in: UnityEngine.UI.LayoutRebuilder. A layout root (the topmost RectTransform of a chain of
// layout groups) is rebuilt in the layout stage: through the groups, the ILayoutElements compute their
// sizes children first, then the ILayoutControllers apply them parents first, width before height.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LayoutRebuilder : ICanvasElement
    {
        static readonly Dictionary<RectTransform, LayoutRebuilder> s_Pending = new Dictionary<RectTransform, LayoutRebuilder>();

        readonly RectTransform m_Root;

        LayoutRebuilder(RectTransform root)
        {
            m_Root = root;
        }

        public Transform transform
        {
            get { return m_Root; }
        }

        public bool IsDestroyed()
        {
            return m_Root == null;
        }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.Layout)
                ForceRebuildLayoutImmediate(m_Root);
        }

        public void LayoutComplete()
        {
            s_Pending.Remove(m_Root);
        }

        public void GraphicUpdateComplete()
        {
        }

        static bool active(Component c)
        {
            var b = c as Behaviour;
            return b != null ? b.isActiveAndEnabled : c != null;
        }

        static bool isLayoutGroup(Transform t)
        {
            if (t == null) return false;
            foreach (var g in t.GetComponents<ILayoutGroup>())
                if (active((Component)g)) return true;
            return false;
        }

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy)
                return;
            var root = rect;
            while (isLayoutGroup(root.parent) && root.parent is RectTransform parent)
                root = parent;
            // Unity drops the request when the root it finds is the rect itself and that rect has
            // no active ILayoutController. This stub queues a rebuilder for such a rect anyway.
            if (s_Pending.ContainsKey(root))
                return;
            var rebuilder = new LayoutRebuilder(root);
            if (CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(rebuilder))
                s_Pending[root] = rebuilder;
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
                return;
            calculate(layoutRoot, e => e.CalculateLayoutInputHorizontal());
            control(layoutRoot, c => c.SetLayoutHorizontal());
            calculate(layoutRoot, e => e.CalculateLayoutInputVertical());
            control(layoutRoot, c => c.SetLayoutVertical());
        }

        static void calculate(Transform rect, System.Action<ILayoutElement> step)
        {
            if (!rect.gameObject.activeInHierarchy)
                return;
            // a group places its children, so their sizes come first
            if (isLayoutGroup(rect))
                for (int i = 0; i < rect.childCount; i++)
                    calculate(rect.GetChild(i), step);
            foreach (var e in rect.GetComponents<ILayoutElement>())
                if (active((Component)e)) step(e);
        }

        static void control(Transform rect, System.Action<ILayoutController> step)
        {
            if (!rect.gameObject.activeInHierarchy)
                return;
            var controllers = rect.GetComponents<ILayoutController>();
            // a controller sizing its own rect goes before one placing the children
            foreach (var c in controllers)
                if (c is ILayoutSelfController && active((Component)c)) step(c);
            foreach (var c in controllers)
                if (!(c is ILayoutSelfController) && active((Component)c)) step(c);
            if (isLayoutGroup(rect))
                for (int i = 0; i < rect.childCount; i++)
                    control(rect.GetChild(i), step);
        }
    }
}
