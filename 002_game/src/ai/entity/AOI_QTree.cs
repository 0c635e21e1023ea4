/*
 * Stores movable entities in a quadtree over a rectangle for area queries. Insert descends from
 * the root into the first child whose bounds strictly contain the entity's radius box, creating
 * children lazily from a shared pool. It stops when no child fits or the maximum level is reached;
 * the entity then lives in that node's set, and the node becomes its aoiblock. Queries skip
 * subtrees that miss the area and test each stored entity's box against it. Each node is itself an
 * IAoiBlock, so removing an entity goes straight to the node that holds it, and Dispose returns
 * all descendants to the pool and clears the back-reference of every entity they held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.physic;
using pure.utils.memory;

namespace game.ai.entity
{
    public class AOI_QTree : IAoi, IDisposable, IAoiBlock
    {
        private static readonly ObjectPool<AOI_QTree> pool = new ObjectPool<AOI_QTree>();
        /// <summary>
        /// Quadrant index within the parent, 0 to 3; see build_child_at.
        /// </summary>
        private int _index;
        private int _maxlevel;
        /// <summary>
        /// Depth of this node. The root keeps 0 and each child is one level deeper. Nodes at
        /// _maxlevel never subdivide.
        /// </summary>
        private int _level;
        private readonly AOI_QTree[] _children = new AOI_QTree[4];
        private readonly HashSet<IMovable> _objects = new HashSet<IMovable>();
        /// <summary>
        /// Lock object of this node. Every node has its own, so a descent locks each node on the
        /// way down.
        /// </summary>
        private readonly object _root = new object();

        private float _x;
        private float _y;
        private float _xMax;
        private float _yMax;
        private float _width;
        private float _height;

        struct non_filer<T> : IAOIPredicator<T> where T : class, IMovable
        {
            public bool Check(T obj)
            {
                return true;
            }
        }

        /// <summary>
        /// Leaves bounds and levels at zero; build_child_at fills them in on nodes taken from the
        /// pool.
        /// </summary>
        public AOI_QTree()
        {
        }

        public AOI_QTree(int max, Rect startRect)
        {
            _maxlevel = max;
            set_rect(startRect.x, startRect.y, startRect.width, startRect.height);
        }

        private void set_rect(float x, float y, float w, float h)
        {
            _x = x;
            _y = y;
            _xMax = x + w;
            _yMax = y + h;
            _width = w;
            _height = h;
        }

        public void Insert(IMovable entity)
        {
            lock (_root)
            {
                // Children are tried in order 0 to 3 and built as they are reached, so this check
                // can create all four even when none fits.
                if (_level < _maxlevel)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        var child = _children[i] ?? build_child_at(i);

                        // Guards against the pool handing back the node being descended from,
                        // which would recurse into itself.
                        if (child == this)
                        {
                            throw new Exception("the obj from pool == this");
                        }

                        // A fit means strict containment, not just overlap: an entity straddling a
                        // child's edge stays at this node.
                        if (child.overlap(entity))
                        {
                            child.Insert(entity);
                            return;
                        }
                    }
                }

                // The entity belongs here and is already here.
                if (entity.aoiblock == this) return;

                // Leave the previous block first, which may be a node of this tree or any other
                // IAoiBlock.
                if (entity.aoiblock != null)
                    entity.aoiblock.Remove(entity);

                _objects.Add(entity);
                entity.aoiblock = this;
            }
        }

        public void Remove(IMovable entity)
        {
            lock (_root)
            {
                // Ignores entities held by another block.
                if (entity.aoiblock != this) return;
                _objects.Remove(entity);
                entity.aoiblock = null;
            }
        }

        public void GetObjectInArea<T>(Rect area, ICollection<T> to) where T : class, IMovable
        {
            // The always-true struct filter lets both overloads share collect.
            non_filer<T> predicator = default(non_filer<T>);
            collect(area.x, area.y, area.xMax, area.yMax, to, ref predicator);
        }

        public void GetObjectInArea<T, TPredicator>(Rect area, ICollection<T> to, TPredicator predict)
            where T : class, IMovable where TPredicator : struct, IAOIPredicator<T>
        {
            collect(area.x, area.y, area.xMax, area.yMax, to, ref predict);
        }

        /// <summary>
        /// The predicate is passed by ref, so one struct instance, with any state it keeps, is used
        /// across all nodes.
        /// </summary>
        private void collect<T, TP>(float x, float y, float xMax, float yMax, ICollection<T> to, ref TP predicate)
            where T : class, IMovable
            where TP : struct, IAOIPredicator<T>
        {
            lock (_root)
            {
                // Prunes this whole subtree when the area misses its bounds; contact at an edge
                // alone counts as a miss.
                if (!overlap(x, y, xMax, yMax))
                {
                    return;
                }

                foreach (var obj in _objects)
                {
                    var result = obj as T;
                    if (result == null)
                        continue;

                    if (!overlap(x, y, xMax, yMax, result))
                        continue;

                    if (!predicate.Check(result))
                        continue;

                    to.Add(result);
                }


                // Children are visited even when this node has no matching entities, and each
                // child repeats the bounds check.
                for (int i = 0; i < 4; i++)
                {
                    if (_children[i] != null)
                    {
                        _children[i].collect(x, y, xMax, yMax, to, ref predicate);
                    }
                }
            }
        }

        private static bool overlap(float x, float y, float xMax, float yMax, IMovable o)
        {
            var pos = o.position;
            var raio = o.radius;

            return overlap(x, y, xMax, yMax, pos.x - raio, pos.z - raio, pos.x + raio, pos.z + raio);
        }

        private bool overlap(IMovable entity)
        {
            return overlap(entity.position, entity.radius);
        }

        private static bool overlap(float ax, float ay,
                                    float amx, float amy,
                                    float bx, float by,
                                    float bmx, float bmy)
        {
            // Strict comparisons: boxes that only share an edge do not overlap.
            return bmx > ax && bx < amx && bmy > ay && by < amy;
        }

        private bool overlap(float x, float y, float xMax, float yMax)
        {
            return xMax > _x && x < _xMax && yMax > _y && y < _yMax;
        }

        private bool overlap(Vector3 position, float radius)
        {
            // True only when the radius box lies strictly inside this node. Example: for a node
            // spanning 0 to 50, position x 49 with radius 1 reaches 50 and does not fit.
            return position.x - radius > _x && position.x + radius < _xMax &&
                   position.z - radius > _y && position.z + radius < _yMax;
        }

        private AOI_QTree build_child_at(int idx)
        {
            lock (_root)
            {
                var newObj = pool.Get();
                // A reused node starts without children.
                Array.Clear(newObj._children, 0, 4);

                newObj._maxlevel = _maxlevel;
                newObj._level = _level + 1;
                newObj._index = idx;
                // The quadrant comes from the index bits: idx % 2 picks the high x half and idx >>
                // 1 the high y half. For a parent at (0,0) of 100 by 100, idx 3 gives (50,50) with
                // size 50 by 50.
                newObj.set_rect(_x + _width * 0.5f * (idx % 2), _y + _height * 0.5f * (idx >> 1), _width * 0.5f,
                    _height * 0.5f);

                _children[idx] = newObj;

                return newObj;
            }
        }

        public override string ToString()
        {
            // Shows level, quadrant, origin, size and xMax.
            return string.Format("QT({0}:{1} [x:{2},y:{3},w:{4},h:{5}, mx:{6}])", _level, _index, _x, _y, _width, _height, _xMax);
        }

        /// <summary>
        /// Works depth first: children go back to the pool before their parent, and every entity
        /// held along the way loses its aoiblock.
        /// </summary>
        static void release(AOI_QTree qt)
        {
            for (int i = 0; i < 4; i++)
            {
                var child = qt._children[i];
                if (child != null)
                {
                    release(child);
                }
                qt._children[i] = null;
            }

            foreach (var obj in qt._objects)
            {
                obj.aoiblock = null;
            }

            qt._objects.Clear();

            pool.Release(qt);
        }

        /// <summary>
        /// Same as release, except that this node keeps its bounds and is not returned to the pool.
        /// </summary>
        private void do_dispose()
        {
            lock (_root)
            {
                for (int i = 0; i < 4; i++)
                {
                    var child = _children[i];
                    if (child != null)
                    {
                        release(child);
                    }
                    _children[i] = null;
                }

                foreach (var obj in _objects)
                {
                    obj.aoiblock = null;
                }

                _objects.Clear();
            }
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}
