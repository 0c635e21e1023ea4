/*
 * Wraps TreeArray with members typed as the concrete node class T, so a tree of one node class can
 * be used without casts. Most members forward to the base and cast the result with as, which gives
 * null for a node that is not a T. The Foreach overloads walk the subtree in pre-order, calling
 * the action on a node before its children.
 */
using System;
using System.Collections.Generic;
using pure.utils.debug;
using UnityEngine;

namespace pure.database.structure.tree
{
    public abstract class GenericTreeArray<T> : TreeArray where T : GenericTreeArray<T>
    {
        public new T parent => base.parent as T;


        public new T root => base.root as T;

        /// <summary>
        /// Forwards to TreeArray.AddChild, which throws NotSupportedException; the base members
        /// behind AddChildAt, RemoveChildAt and Clone throw the same way.
        /// </summary>
        public virtual T AddChild(T child)
        {
            return base.AddChild(child) as T;
        }

        public virtual T AddChildAt(T child, int childIndex)
        {
            return base.AddChildAt(child, childIndex) as T;
        }

        /// <summary>
        /// Returns child whether or not it was found; removal goes through the virtual
        /// RemoveChildAt.
        /// </summary>
        public virtual T RemoveChild(T child, bool dispose = false)
        {
            int wIndex = GetChildIndex(child);
            if (wIndex != -1)
            {
                RemoveChildAt(wIndex, dispose);
            }
            return child;
        }

        public virtual T RemoveChildAt(int index, bool dispose = false)
        {
            return base.RemoveChildAt(index, dispose) as T;
        }

        public virtual new T GetChildAt(int index) { return base.GetChildAt(index) as T; }

        new public int GetChildIndex(T child)
        {
            return base.GetChildIndex(child as TreeCore);
        }

        /// <summary>
        /// The child count is read once before the loop. A failure anywhere in a child's subtree is
        /// logged with this node and the child's position, then rethrown. When toChild is false
        /// only this node is visited; below it the walk always descends.
        /// </summary>
        public void Foreach(Action<T> act, bool toChild = true)
        {
            var thisAsT = (T)this;
            act(thisAsT);
            if (toChild)
            {
                for (int i = 0, n = numChildren; i < n; i++)
                {
                    try
                    {
                        GetChildAt(i).Foreach(act);
                    }
                    catch (Exception e)
                    {
                        GlobalLogger.Error($"fuck {this}, {i}) \n {e}");
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Same pre-order walk, passing arg to every call but without the error logging.
        /// </summary>
        public void Foreach<TP>(Action<T, TP> act, TP arg, bool toChild = true)
        {
            var  thisAsT = this as T;
            act.Invoke(thisAsT, arg);
            if (toChild)
            {
                for (int i = 0, n = numChildren; i < n; i++)
                {
                    GetChildAt(i).Foreach(act, arg);
                }
            }
        }

        public void Foreach<T0, T1>(Action<T, T0, T1> act, T0 arg0, T1 arg1, bool toChild = true)
        {
            var thisAsT = this as T;
            act.Invoke(thisAsT, arg0, arg1);
            if (toChild)
            {
                for (int i = 0, n = numChildren; i < n; i++)
                {
                    GetChildAt(i).Foreach(act, arg0, arg1);
                }
            }
        }

        /// <summary>
        /// A node that fails predicate is skipped together with its whole subtree.
        /// </summary>
        public void Foreach(Action<T> act, Predicate<T> predicate)
        {
            T selfAsT = this as T;
            if (predicate(selfAsT))
            {
                act(selfAsT);
                for (int i = 0, n = numChildren; i < n; i++)
                {
                    GetChildAt(i).Foreach(act, predicate);
                }
            }
        }

        public new virtual T Clone()
        {
            return base.Clone() as T;
        }

        /// <summary>
        /// Copies properties through TreeCore.CopyTo, then reaches CopyChildrenTo, which TreeArray
        /// seals to throw NotSupportedException.
        /// </summary>
        public virtual void CopyTo(T to)
        {
            base.CopyTo(to);
        }

        public virtual bool CanInsertTo(T obj)
        {
            return base.CanInsertTo(obj);
        }

        public new bool IsDescendantOf(T obj)
        {
            return base.IsDescendantOf(obj);
        }

        protected virtual void CopySelfTo(T to)
        {
            base.CopySelfTo(to);
        }
    }

    /// <summary>
    /// Adds a public enabled flag, initially true.
    /// </summary>
    public abstract class RuntimeTreeArray<T> : GenericTreeArray<T> where T : RuntimeTreeArray<T>
    {
        public bool enabled = true;
    }
}
