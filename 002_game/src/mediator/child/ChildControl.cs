using UnityEngine;
using game.mediator.comp;
using game.mediator.enums;
using game.mediator.setting;
namespace game.mediator.child
{
    /// <summary>
    /// Base for panels that own child mediators; children are built once from the setting and
    /// disposed with this component.
    /// </summary>
    public abstract class ChildControl : MediatorCompCore
    {
        public abstract string name { get; }
        public abstract void OpenChild(string name, object arg = null);
        public abstract void OpenChild(int index, object arg = null);
        protected MediatorCore[] children { get; private set; }

        protected ChildControl(MediatorCore h, PanelCompCore s) : base(h, s)
        {
            children = new MediatorCore[s.numChildren];
            // A child setting that is not a PanelSetting_Panel reaches Initialize as null.
            for (int i = 0, imax = s.numChildren; i < imax; i++)
            {
                var m = MediatorFactory.CreateMediator(MediatorType.Child);
                var ss = s.GetChildAt(i) as PanelSetting_Panel;
                m.Initialize(ss, h, this);
                children[i] = m;
            }
        }

        public override void OnDestroy()
        {
            if (children != null)
            {
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first child with that name, or null when none matches.
        /// </summary>
        public MediatorCore GetChildByName(string n)
        {
            for (int i = 0, imax = children.Length; i < imax; i++)
            {
                if (children[i].name == n) return children[i];
            }
            return null;
        }

        /// <summary>
        /// Out-of-range indices give null rather than throwing.
        /// </summary>
        public MediatorCore GetChildAt(int idx)
        {
            return idx < 0 || idx >= children.Length ? null : children[idx];
        }

        /// <summary>
        /// 获取子节点UI应有的插入位置 
        /// </summary>
        public int GetTransformIndex(string childName)
        {
            RectTransform result = mediator.transform;
            // Walks the children ordered before childName from last to first, so the sibling index
            // returned is one past the nearest earlier child already under this transform; e.g. that
            // child at sibling 3 gives 4. Otherwise it takes the sibling index of the nearest later
            // present child. With none present it returns the child count.
            int pos = children.Length;
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].name == childName) { pos = i; break; }
            }
            for (int i = pos - 1; i >= 0; i--)
            {
                var inst = result.Find(children[i].name);
                if (inst)
                {
                    return inst.GetSiblingIndex() + 1;
                }
            }
            for (int i = pos + 1; i < children.Length; i++)
            {
                var inst = result.Find(children[i].name);
                if (inst)
                {
                    return inst.GetSiblingIndex();
                }
            }
            return children.Length;

        }
    }
}
