/*
 * Base for tree nodes. It keeps the parent link and answers ancestry questions by walking parent
 * references upward. It also declares traversal, search, copy and child-editing members for node
 * types to override; the base traversal and search versions look only at the node itself. Disposal
 * runs DoDispose at most once, from Dispose or from the finalizer, and logs any error instead of
 * throwing it.
 */
using System;
using System.Collections.Generic;
using pure.refactor.property;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace pure.database.structure.tree
{
    public abstract class TreeCore : IDisposable
    {
        // hierarchy ID 方便查找
        public int hierarchyId;

        // 创建于 哪个Data源
        public int treeSourceId;

        // key 可以通过工具使用
        public string treeSourceKey;

        public abstract void SetChildren(IList<TreeCore> list);

        /// <summary>
        /// Set by the parent's SetChildren; a null parent marks a root.
        /// </summary>
        public virtual TreeCore parent { get; protected internal set; }

        /// <summary>
        /// Follows parent links to the top; a node without a parent is its own root.
        /// </summary>
        public virtual TreeCore root
        {
            get
            {
                TreeCore parent = this;
                while (parent.parent != null) parent = parent.parent;
                return parent;
            }
        }

        public abstract bool IsLeaf { get; }

        public virtual int numChildren => 0;

        private bool _disposed;

        
        // 为 树 预估足够大的 容量
        public virtual void SetCapcity(int val)
        {
        }

        public abstract TreeCore AddChild(TreeCore child);

        public abstract TreeCore AddChildAt(TreeCore child, int childIndex);

        public abstract TreeCore RemoveChild(TreeCore child, bool autoDispose = false);

        public abstract TreeCore RemoveChildAt(int index, bool autoDispose = false);

        public abstract TreeCore GetChildAt(int index);

        public abstract int GetChildIndex(TreeCore child);

        public abstract void SetChildIndex(TreeCore child, int index);

        public abstract void SwapChildren(TreeCore child1, TreeCore child2);

        public abstract void SwapChildrenAt(int index1, int index2);

        public abstract void SortChildren(Comparison<TreeCore> t);

        public abstract void Shuffle(int seed = -1);

        public abstract void RemoveAllChildren(bool dispose = false);

        public abstract TreeCore Clone(); 
        
       
        protected abstract TreeCore CloneSelf();
        protected abstract void CopyChildrenTo(TreeCore to);
        
        /// <summary>
        /// Starts the walk at this node, so unlike IsDescendantOf it is also true when node is this
        /// one.
        /// </summary>
        public bool IsChildOf(TreeCore node)
        {
            for (TreeCore parent = this; parent != null; parent = parent.parent)
            {
                if (parent == node)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts at obj's parent, so a node is not its own ancestor; a null obj gives false.
        /// </summary>
        public bool IsAncestorOf(TreeCore obj)
        {
            if (obj == null)
            {
                return false;
            }

            var thisHierarchy = this;
            obj = obj.parent;
            for (; obj != null; obj = obj.parent)
            {
                if (thisHierarchy == obj)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsDescendantOf(TreeCore obj)
        {
            for (var parent = this.parent; parent != null; parent = parent.parent)
            {
                if (parent == obj)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any ancestor, not counting this node, is a T.
        /// </summary>
        public bool IsDescendantOf<T>() where T : TreeCore
        {
            for (var parent = this.parent; parent != null; parent = parent.parent)
            {
                if (parent is T)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the nearest ancestor that is a T, skipping this node, or null if there is none.
        /// </summary>
        public T GetAncestor<T>() where T : TreeCore
        {
            for (var parent = this.parent; parent != null; parent = parent.parent)
            {
                T wRetVal = parent as T;
                if (wRetVal != null)
                {
                    return wRetVal;
                }
            }
            return null;
        }

        public T GetAncestor<T>(Predicate<T> call) where T : TreeCore
        {
            for (var parent = this.parent; parent != null; parent = parent.parent)
            {
                var wParent = parent as T;
                if (wParent != null && call(wParent))
                {
                    return wParent;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the parent to remove this node without disposing it, then disposes here when
        /// autoDispose is set. A TreeArray parent throws NotSupportedException at RemoveChild,
        /// before any dispose, and a node without a parent is left unchanged.
        /// </summary>
        public void RemoveFromParent(bool autoDispose = false)
        {
            if (parent != null)
            {
                parent.RemoveChild(this);
                if (autoDispose)
                {
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Copies this node's own properties first, then its children, both through overridable
        /// steps.
        /// </summary>
        public virtual void CopyTo(TreeCore to)
        {
            CopySelfTo(to);
            CopyChildrenTo(to);
        }

        /// <summary>
        /// Looks up the editable properties of this node's runtime type and copies each value from
        /// this node onto to.
        /// </summary>
        protected virtual void CopySelfTo(TreeCore to)
        {
            var wProps = EditableProperty.GetProperties(GetType());
            for (int i = 0, n = wProps.Length; i < n; i++)
            {
                wProps[i].Copy(this, to);
            }
        }

        /// <summary>
        /// A leaf has no children, so tochild has no effect here.
        /// </summary>
        public virtual void Foreach(Action<TreeCore> act, bool tochild = true)
        {
            act(this);
        }

        public virtual void Foreach(Action<TreeCore> act, Predicate<TreeCore> predicate)
        {
            if (predicate(this))
            {
                act(this);
            }
        }

        public virtual TreeCore Where(Predicate<TreeCore> finder)
        {
            return finder(this) ? this : null;
        }

        /// <summary>
        /// Returns this node when it is a T and predict is either null or accepts it.
        /// </summary>
        public virtual T Select<T>(Predicate<T> predict = null) where T : TreeCore
        {
            if (this is T wThisAsT)
            {
                if (predict != null)
                {
                    if (predict(wThisAsT))
                    {
                        return wThisAsT;
                    }
                }
                else
                {
                    return wThisAsT;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Allows insertion into any non-leaf node except this one; a null obj throws
        /// NullReferenceException.
        /// </summary>
        public virtual bool CanInsertTo(TreeCore obj)
        {
            return !obj.IsLeaf && obj != this;
        }

        ~TreeCore()
        {
            Release();
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed is set in finally, so a DoDispose that throws is logged once and never
        /// retried.
        /// </summary>
        private void Release()
        {
            if (_disposed)
            {
                return;
            }

            try
            {
                DoDispose();
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
            finally
            {
                _disposed = true;
            }
        }

        /// <summary>
        /// Lists the chain from the root down to this node, one line per node: the root as its
        /// ToString text, every other node prefixed with its index in its parent. Example: root R,
        /// its child X at index 2 and X's child Y at index 0 give the lines R, 2: X, 0: Y. The text
        /// is built in GlobalLogger's shared helpBuilder, which is emptied first.
        /// </summary>
        public virtual string GetFullPath()
        {
            using (RecycleListVO<TreeCore> vo = default)
            {
                var wStack = vo.list;
                for (var curr = this; curr != null; curr = curr.parent)
                {
                    wStack.Add(curr);
                }

                wStack.Reverse();

                var wTxt = GlobalLogger.helpBuilder;
                wTxt.Length = 0;
                for (int i = 0; i < wStack.Count; i++)
                {
                    var wNode = wStack[i];
                    wTxt.AppendLine(wNode.parent != null
                        ? $"{wNode.parent.GetChildIndex(wNode)}: {wNode}"
                        : $"{wStack[i]}");
                }

                return wTxt.ToString();
            }
        }

        /// <summary>
        /// Override point for releasing resources; Release calls it at most once.
        /// </summary>
        protected virtual void DoDispose()
        {

        }
    }
}
