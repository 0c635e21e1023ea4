/*
 * Area-of-interest contracts. An IAoi holds inserted IMovable entities and fills a caller's
 * collection with those inside a Rect, optionally filtered by an IAOIPredicator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace game.physic
{
    public interface IAOIPredicator<in T> where T : class, IMovable
    {
        bool Check(T obj);
    }

    public interface IAoi : IDisposable
    {
        void Insert(IMovable entity);
        void GetObjectInArea<T>(Rect area, ICollection<T> to) where T : class, IMovable;
        /// <summary>
        /// TPredicator is constrained to struct, so Check is called on the concrete struct type
        /// without boxing.
        /// </summary>
        void GetObjectInArea<T, TPredicator>(Rect area, ICollection<T> to, TPredicator predict)
            where T : class, IMovable
            where TPredicator : struct, IAOIPredicator<T>;
    }

    public interface IAoiBlock
    {
        void Remove(IMovable entity);
    }
}
