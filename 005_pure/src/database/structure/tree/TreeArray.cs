/*
 * Keeps a node's children in a fixed array set by SetChildren, which also points each child's
 * parent at this node. Children can be found, walked, searched and reordered in place. Adding at
 * an index, removing and cloning throw NotSupportedException. The traversal members visit this
 * node before its children, depth first.
 */
using System;
using System.Collections.Generic;
using pure.refactor.property;

namespace pure.database.structure.tree
{
    public abstract class TreeArray : TreeCore
    {
        /// <summary>
        /// _children stays null until SetChildren gets a non-empty list; from then on it is exactly
        /// _numChildren long.
        /// </summary>
        TreeCore[] _children;
        int _numChildren;

        public override bool IsLeaf => false;

        public override int numChildren => _numChildren;

        /// <summary>
        /// A null or empty list leaves the current children untouched. A non-empty list replaces
        /// the array, and nodes from the old array keep their parent reference.
        /// </summary>
        public override void SetChildren(IList<TreeCore> list)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            _numChildren = list.Count;
            _children = new TreeCore[_numChildren];
            for (int i = 0; i < _numChildren; i++)
            {
                _children[i]        = list[i];
                _children[i].parent = this;
            }
         }

        public override void Foreach(Action<TreeCore> func, bool tochild = true)
        {
            func(this);
            if (tochild && _children != null)
            {
                for (int i = 0; i < _numChildren; i++)
                {
                    _children[i].Foreach(func);
                }
            }
        }

        public override void Foreach(Action<TreeCore> act, Predicate<TreeCore> predicate)
        {
            if (predicate(this))
            {
                act(this);
                if (_children != null)
                {
                    for (int i = 0; i < _numChildren; i++)
                    {
                        _children[i].Foreach(act, predicate);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first match in pre-order, checking this node before descending into each
        /// child in turn.
        /// </summary>
        public override TreeCore Where(Predicate<TreeCore> finder)
        {
            if (finder.Invoke(this))
            {
                return this;
            }
                
            if (this._children == null)
            {
                return null;
            }
            
            for (int i = 0; i < this._numChildren; i++)
            {
                var wRetval = _children[i].Where(finder);
                if (wRetval != null)
                {
                    return wRetval;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks this node through TreeCore.Select, then returns the first match found depth first
        /// among the children.
        /// </summary>
        public override T Select<T>(Predicate<T> predict = null)
        {
            var wRetVal = base.Select<T>(predict);
            if (wRetVal != null)
            {
                return wRetVal;
            }

            if (_children == null)
            {
                return null;
            }
            
            for ( int i = 0; i < _children.Length; i++ ) 
            {
                wRetVal = _children[i].Select(predict);
                if (wRetVal != null)
                {
                    return wRetVal;
                }
            }

            return null;
        }

        public override TreeCore AddChild(TreeCore child)
        {
            throw new NotSupportedException("TreeArray::AddChild");
        }

        /// <summary>
        /// With no children numChildren is 0, so every index throws.
        /// </summary>
        public override TreeCore GetChildAt(int index)
        {
            if (index >= 0 && index < numChildren)
            {
                return _children[index];
            }
            
            throw new IndexOutOfRangeException("Invalid child index");
        }

        public override int GetChildIndex(TreeCore child)
        {
            if (_children == null)
            {
                return -1;
            }

            // Relies on Array.IndexOf, so -1 also means the node belongs somewhere else.
            return Array.IndexOf(_children, child);
        }

        /// <summary>
        /// Moves child to index and shifts the children in between by one. Example: [A, B, C, D]
        /// moving A to 2 shifts B and C left, giving [B, C, A, D]; moving D to 1 shifts B and C
        /// right, giving [A, D, B, C]. An out-of-range index returns silently, and a node that is
        /// not a child throws ArgumentException.
        /// </summary>
        public override void SetChildIndex(TreeCore child, int index)
        {
            if (_children == null)
            {
                return;
            }

            if (index < 0 || index >= _numChildren)
            {
                return;
            }

            var wPrevIndex = GetChildIndex(child);

            if (wPrevIndex == index)
            {
                return;
            }

            if (wPrevIndex == -1)
            {
                throw new ArgumentException("Not a child of this");
            }

            if (index - wPrevIndex > 0)
            {
                for (int i = wPrevIndex + 1; i <= index; i++)
                {
                    _children[i - 1] = _children[i];
                }
            }
            else
            {
                for (int i = wPrevIndex; i > index; i--)
                {
                    _children[i] = _children[i - 1];
                }
            }

            _children[index] = child;
        }


        public override void SwapChildren(TreeCore child1, TreeCore child2)
        {
            int index1 = GetChildIndex(child1);
            int index2 = GetChildIndex(child2);

            if (index1 == -1 || index2 == -1)
            {
                throw new ArgumentException("Not a child of this");
            }

            SwapChildrenAt(index1, index2);
        }

        /// <summary>
        /// GetChildAt does the range check, throwing IndexOutOfRangeException for a bad index.
        /// </summary>
        public override void SwapChildrenAt(int index1, int index2)
        {
            var wChild1 = GetChildAt(index1);
            var wChild2 = GetChildAt(index2);

            _children[index1] = wChild2;
            _children[index2] = wChild1;
        }

        public override void SortChildren(Comparison<TreeCore> t)
        {
            if (_children == null)
            {
                return;
            }
            
            // Array.Sort is not stable, so children the comparison ranks equal may change order.
            Array.Sort(_children, t);
        }

        /// <summary>
        /// A seed of -1 uses a System.Random made without a seed; any other seed gives the same
        /// order for the same children. Each position is swapped with a position drawn from the
        /// whole range, and a swap of a child with itself is skipped.
        /// </summary>
        public override void Shuffle(int seed = -1)
        {
            if (_numChildren < 2 || _children == null)
            {
                return;
            }

            var wRandom = seed == -1 ? new System.Random() : new System.Random(seed);
            for (int n = 0; n < this._numChildren; n++)
            {
                int r = wRandom.Next(_numChildren);
                if (_children[r] != _children[n])
                {
                    var wSwap = _children[n];
                    _children[n] = _children[r];
                    _children[r] = wSwap;
                }
            }

        }

        /// <summary>
        /// Clone, CloneSelf and CopyChildrenTo are sealed to throw, so no subclass can make an
        /// array node copyable.
        /// </summary>
        public override sealed TreeCore Clone()
        {
            throw new NotSupportedException("TreeArray::Clone");
        }
        
        protected override sealed TreeCore CloneSelf()
        {
            throw new NotSupportedException("TreeArray::CloneSelf");
        }
        
        protected override sealed void CopyChildrenTo(TreeCore to)
        {
            throw new NotSupportedException("TreeArray::CopyChildrenTo");
        }

        /// <summary>
        /// Removal and insertion at an index are sealed to throw NotSupportedException, so after
        /// SetChildren the children change only by reordering or by another SetChildren call.
        /// </summary>
        public override sealed TreeCore RemoveChildAt(int index, bool dispose = false)
        {
            throw new NotSupportedException("not support TreeArray::RemoveChildAt");
        }

        public override sealed TreeCore RemoveChild(TreeCore child, bool dispose = false)
        {
            throw new NotSupportedException("not support TreeArray::RemoveChildAt");
        }

        public override sealed TreeCore AddChildAt(TreeCore child, int childIndex)
        {
            throw new NotSupportedException("not support TreeArray::RemoveChildAt");
        }

        public override sealed void RemoveAllChildren(bool dispose = false)
        {
            
        }
    }
}
