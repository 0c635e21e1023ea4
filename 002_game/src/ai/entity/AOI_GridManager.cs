/*
 * Keeps a fixed grid of square cells over a rectangle so movable entities can be looked up by
 * area. Insert places an entity in the one cell that holds its centre, using world x and z as the
 * grid's x and y. It records that cell in the entity's aoiblock so a later Insert can move the
 * entity out. GetObjectInArea scans the cells around a query rectangle and lets each cell filter
 * its entities by their radius box and a struct predicate. Cells come from a pool and are created
 * only when first needed; Dispose returns them all and leaves the manager without a grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.physic;
using pure.database.structure;
using pure.utils.memory;

namespace game.ai.entity
{
    public class AOI_GridManager : IAoi, IDisposable
    {
        /// <summary>
        /// One cell. Its bounds are set by ctor after it is taken from the shared pool, and its
        /// entity list is emptied before it goes back.
        /// </summary>
        class AOI_Grid : IAoiBlock
        {
            private static readonly ObjectPool<AOI_Grid> pool = new ObjectPool<AOI_Grid>();
            private readonly List<IMovable> _objects = new List<IMovable>();
            private float _x;
            private float _y;
            private float _xMax;
            private float _yMax;

            internal static AOI_Grid Get(Rect rect)
            {
                var ret = pool.Get();
                ret.ctor(rect);
                return ret;
            }

            private void ctor(Rect rect)
            {
                _x = rect.x;
                _y = rect.y;
                _xMax = rect.xMax;
                _yMax = rect.yMax;
            }

            internal void Add(IMovable entity)
            {
                // An entity appears at most once per cell.
                if (_objects.Contains(entity)) return;
                _objects.Add(entity);
            }

            internal void AddTo<T, TP>(Rect rect, ICollection<T> to, TP predicate) where T : class, IMovable where TP : struct, IAOIPredicator<T>
            {
                var px = rect.x;
                var py = rect.y;
                var pmx = rect.xMax;
                var pmy = rect.yMax;

                var count = _objects.Count;

                for (int i = 0; i < count; i++)
                {
                    var obj = _objects[i];
                    // An entity passes only if its radius box touches both the query rectangle and
                    // this cell's own bounds.
                    if (!overlap(px, py, pmx, pmy, obj)) continue;
                    if (!overlap(_x, _y, _xMax, _yMax, obj)) continue;

                    // Entities that are not of type T are skipped before the predicate runs.
                    var data = obj as T;
                    if (data == null) continue;
                    if (predicate.Check(data))
                    {
                        to.Add(data);
                    }
                }
            }

            private static bool overlap(float x, float y, float xMax, float yMax, IMovable o)
            {
                var pos = o.position;
                var raio = o.radius;

                return overlap(x, y, xMax, yMax, pos.x - raio, pos.z - raio, pos.x + raio, pos.z + raio);
            }

            private static bool overlap(float ax, float ay,
                                        float amx, float amy,
                                        float bx, float by,
                                        float bmx, float bmy)
            {
                // A box whose max equals the other's min still counts, but a box whose min equals
                // the other's max does not: with a cell from 0 to 5, a box from 5 to 6 is out and
                // a box from -1 to 0 is in.
                return bmx >= ax && bx < amx && bmy >= ay && by < amy;
            }

            public void Remove(IMovable entity)
            {
                _objects.Remove(entity);
            }


            internal void Release()
            {
                _objects.Clear();
                pool.Release(this);
            }
        }

        /// <summary>
        /// Cells indexed by row (z) and column (x). A slot stays null until get_grid_at first needs
        /// that cell, and the whole array is set to null by do_dispose.
        /// </summary>
        private Array2D<AOI_Grid> _list;
        private readonly Rect _rect;
        private readonly int _size;
        private readonly float _x;
        private readonly float _y;

        private struct default_filer<T> : IAOIPredicator<T> where T : class, IMovable
        {
            public bool Check(T obj)
            {
                return true;
            }
        }

        /// <summary>
        /// Uses cells 5 units wide.
        /// </summary>
        public AOI_GridManager(Rect rect) : this(rect, 5)
        {
        }

        public AOI_GridManager(Rect rect, int size)
        {
            _rect = rect;
            _x = _rect.x;
            _y = _rect.y;
            _size = size;

            // Partial cells at the far edges are rounded up: a width of 23 with size 5 gives 5
            // columns.
            var c = Mathf.CeilToInt(_rect.width / _size);
            var r = Mathf.CeilToInt(_rect.height / _size);

            _list = new Array2D<AOI_Grid>(r, c);
        }

        /// <summary>
        /// Returns null outside the grid. Otherwise it creates and stores the cell on first use,
        /// with bounds derived from the row and column.
        /// </summary>
        private AOI_Grid get_grid_at(int row, int col)
        {
            if (col < 0 || col >= _list.col)
                return null;
            if (row < 0 || row >= _list.row)
                return null;
            var obj = _list.Get(row, col);
            if (obj == null)
            {
                var rect = new Rect()
                {
                    x = _rect.x + _size * col,
                    y = _rect.y + _size * row,
                    width = _size,
                    height = _size,
                };
                obj = AOI_Grid.Get(rect);
                _list.Set(row, col, obj);
            }
            return obj;
        }

        public void Insert(IMovable entity)
        {
            lock (this)
            {
                var pos = entity.position;
                // The cell index comes from the offset to the grid origin: with origin x 10, size
                // 5 and position x 22, the column is floor(12/5) = 2. Positions left of the origin
                // give negative indices.
                var px = Mathf.FloorToInt((pos.x - _x) / _size);
                var py = Mathf.FloorToInt((pos.z - _y) / _size);
                AOI_Grid grid = get_grid_at(py, px);
                // Still in the same cell, so nothing changes. An entity outside the grid that
                // already has no block also stops here, since both values are null.
                if (entity.aoiblock == grid) return;

                // Leave the previous block first, which may be any IAoiBlock. If the new position
                // is outside the grid, the entity ends with no block.
                if (entity.aoiblock != null)
                {
                    entity.aoiblock.Remove(entity);
                    entity.aoiblock = null;
                }

                if (grid != null)
                {
                    grid.Add(entity);
                    entity.aoiblock = grid;
                }
            }
        }

        public void GetObjectInArea<T>(Rect area, ICollection<T> to) where T : class, IMovable
        {
            GetObjectInArea(area, to, new default_filer<T>());
        }

        public void GetObjectInArea<T, TPredicator>(Rect area, ICollection<T> to, TPredicator predict)
            where T : class, IMovable where TPredicator : struct, IAOIPredicator<T>
        {
            lock (this)
            {
                // A query rectangle that misses the whole grid adds nothing.
                if (!area.Overlaps(_rect))
                    return;

                // The cell range is widened by one on each side. An entity is stored only in its
                // centre's cell, but its radius can reach into the query from a neighbour.
                // Example: origin 10, size 5 and area x from 12 to 18 give begx floor(0.4)-1 = -1
                // and endx ceil(1.6)+1 = 3, which are then clamped to the grid.
                var begx = Mathf.FloorToInt((area.x - _x) / _size) - 1;
                var begy = Mathf.FloorToInt((area.y - _y) / _size) - 1;
                var endx = Mathf.CeilToInt((area.xMax - _x) / _size) + 1;
                var endy = Mathf.CeilToInt((area.yMax - _y) / _size) + 1;

                begx = begx < 0 ? 0 : begx;
                begy = begy < 0 ? 0 : begy;
                endx = endx >= _list.col ? _list.col - 1 : endx;
                endy = endy >= _list.row ? _list.row - 1 : endy;

                // Both bounds are inclusive. Cells never created are null and are skipped.
                for (var x = begx; x <= endx; x++)
                {
                    for (var y = begy; y <= endy; y++)
                    {
                        var grid = _list.Get(y, x);
                        if (grid != null)
                        {
                            grid.AddTo(area, to, predict);
                        }
                    }
                }
            }
        }

        private void do_dispose()
        {
            lock (this)
            {
                // Repeated calls find no grid and return.
                if (_list == null) return;
                foreach (var grid in _list)
                {
                    if (grid != null)
                    {
                        grid.Release();
                    }
                }
                _list = null;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~AOI_GridManager()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}
