using System;
using System.Collections.Generic;
using game.manager;
using pure.physic;
using UnityEngine;

namespace game.physic
{
    /// <summary>
    /// Area queries of the tile scene: the native tile grid lists the ids of the entities inserted
    /// (IAoi.Insert) into the tiles that the world x/z area overlaps; each id is looked up in
    /// EntityManager and kept when it is a T that the predicate accepts.
    /// </summary>
    public partial class TileScene
    {
        private struct any_filter<T> : IAOIPredicator<T> where T : class, IMovable
        {
            public bool Check(T obj)
            {
                return true;
            }
        }

        public void GetObjectInArea<T>(Rect area, ICollection<T> to) where T : class, IMovable
        {
            GetObjectInArea(area, to, new any_filter<T>());
        }

        public unsafe void GetObjectInArea<T, TPredicator>(Rect area, ICollection<T> to, TPredicator predict)
            where T : class, IMovable where TPredicator : struct, IAOIPredicator<T>
        {
            long[] ids;
            int size;
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero) return;
                size = NavDll.tile_range_rolecount(_ptr, area);
                if (size <= 0) return;
                ids = new long[size];
                fixed (long* p = ids)
                {
                    NavDll.tile_range_rolelist(_ptr, area, p, ref size);
                }
            }
            // The native side may report fewer ids than counted, never more than the buffer.
            size = Math.Min(size, ids.Length);
            for (var i = 0; i < size; i++)
            {
                var obj = EntityManager.Find<pure.stateMachine.interfaces.IEntity>(ids[i]) as T;
                if (obj != null && predict.Check(obj)) to.Add(obj);
            }
        }
    }
}
