/*
 * Caches the result of GetComponentsInChildren per component type for one GameObject, using pooled
 * lists. A type's list is filled on its first request and reused afterwards, so later requests
 * ignore the object passed in until Clear empties the cache. Off the main thread, lookups only
 * read entries that already exist. Dispose and the finalizer both release the pooled lists through
 * one guarded path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pure.utils.memory;
using pure.utils.task;
using Object = UnityEngine.Object;

namespace game.ai.entity
{
    class ComponentCache : IDisposable
    {
        class Cache<T> : CacheBase
        {
            /// <summary>
            /// This list comes from ListPool and goes back to it on Dispose. GetList() hands out
            /// this same list, not a copy.
            /// </summary>
            List<T> _list = ListPool<T>.Get();

            internal T Get()
            {
                // Returns the first component found, or default when none was found.
                return _list.Count > 0 ? _list[0] : default(T);
            }

            internal void GetList(List<T> to)
            {
                to.AddRange(_list);
            }

            internal IList<T> GetList()
            {
                return _list;
            }

            internal void Fill(GameObject o)
            {
                // Passing true includes inactive children.
                o.GetComponentsInChildren<T>(true, _list);
            }

            internal override void Dispose()
            {
                if (_list != null)
                {
                    ListPool<T>.Release(_list);
                }
                _list = null;
            }
        }

        RecycleList<CacheBase> _cache = new RecycleList<CacheBase>();

        /// <summary>
        /// Searches linearly by type. On a miss off the main thread it returns null instead of
        /// filling the entry, because GetComponentsInChildren is a Unity API; callers turn that
        /// null into default or an empty list.
        /// </summary>
        Cache<T> get_or_create<T>(GameObject obj)
        {
            var type = typeof(T);
            for (int i = 0; i < _cache.Count; i++)
            {
                if (_cache[i].type == type)
                {
                    return _cache[i] as Cache<T>;
                }
            }

            if (ThreadSystem.isMainThread)
            {
                var cache = new Cache<T>() { type = type };
                cache.Fill(obj);
                _cache.Add(cache);
                return cache;
            }

            return null;
        }

        public T Get<T>(GameObject obj)
        {
            var c = get_or_create<T>(obj);
            return c != null ? c.Get() : default(T);
        }

        public IList<T> GetList<T>(GameObject obj)
        {
            // A null or destroyed object yields a shared empty list without creating an entry.
            if (!obj)
                return EmptyArray<T>.Zero;

            var c = get_or_create<T>(obj);
            return c != null ? c.GetList() : EmptyArray<T>.Zero;
        }

        public void GetList<T>(GameObject obj, List<T> to)
        {
            var c = get_or_create<T>(obj);
            if (c != null) c.GetList(to);
        }

        bool _disposed;
        public void Dispose()
        {
            dispose_list();
            GC.SuppressFinalize(this);
        }

        ~ComponentCache()
        {
            dispose_list();
        }

        void clear_cache()
        {
            if (_cache == null) return;

            var arr = _cache.list;
            if (arr == null) return;

            for (int i = 0; i < arr.Count; i++)
                arr[i].Dispose();

            _cache.Clear();
        }

        public void Clear()
        {
            clear_cache();
        }

        void dispose_list()
        {
            // Makes the release run once, even if Dispose is called again.
            if (_disposed) return;
            _disposed = true;

            if (_cache != null)
            {
                clear_cache();
                _cache.Dispose();
                _cache = null;
            }
        }

        abstract class CacheBase
        {
            internal Type type;
            internal abstract void Dispose();
        }
    }
}
