/*
 * Indexes a list of objects both by position and by value for UI code that Lua can call. SetData
 * copies the input into a pooled list and fills a pooled map from each value to its first index.
 * The indexer, Count, Contains and GetDataIndex then read these two containers. Both containers go
 * back to their pools on empty input, on Dispose or on finalization.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.memory;
using pure.utils.debug;

namespace pure.ui
{
    [XLua.LuaCallCSharp]
    public class DataProvider : IDisposable
    {
        List<object> _list;
        HashMap<object, int> _map;
        public int Count
        {
            get
            {
                if (_list == null)
                    return 0;
                return _list.Count;
            }
        }

        public DataProvider()
        { }

        public DataProvider(IList<object> content)
        {
            SetData(content);
        }

        void release()
        {
            if (_list != null)
            {
                ListPool<object>.Release(_list);
                _list = null;
            }

            if (_map != null)
            {
                HashMap<object, int>.Back(_map);
                _map = null;
            }
        }

        void request()
        {
            if (_list == null)
                _list = ListPool<object>.Get();
            if (_map == null)
                _map = HashMap<object, int>.Get();
        }

        public void SetData(IList<object> values)
        {
            // Null or empty input frees both containers, so Count becomes 0, the indexer returns
            // null and GetDataIndex returns -1.
            if (values == null || values.Count == 0)
            {
                release();
                return;
            }

            request();
            _list.Clear();
            _map.Clear();

            for (int i = 0; i < values.Count; i++)
            {
                object value = values[i];
                // Null entries, and entries whose text is "null" or "nil", each become a new
                // ReferenceNull instance, so they do not collide with one another in the map.
                if (value == null || value.ToString() == "null" || value.ToString() == "nil")
                    value = new ReferenceNull();
                _list.Add(value);

                int lastIndex;
                // A duplicate is logged and its first index is kept. For example, with input
                // ["a","b","a"], Count is 3 and GetDataIndex("a") returns 0.
                if (_map.TryGet(value, out lastIndex))
                    GlobalLogger.Error(string.Format("{0} is conflict at {1} <=> {2}", value, i, lastIndex));
                else
                    _map.Add(value, i);
            }
        }

        object get_at(int index)
        {
            if (_list == null)
                return null;
            if (index < 0 || index >= Count)
                return null;
            return _list[index];
        }

        public bool Contains(object data)
        {
            if (_map == null)
                return false;
            return _map.Contains(data);
        }

        public object this[int index]
        {
            get { return get_at(index); }
        }

        public int GetDataIndex(object data)
        {
            int index;
            if (_map == null || _map.TryGet(data, out index) == false)
                return -1;
            return index;
        }

        //析构函数
        ~DataProvider()
        {
            release();
        }
        //实现IDisposable中的Dispose方法
        public void Dispose()
        {
            release();
            // Skips the finalizer, since release has already run.
            GC.SuppressFinalize(this);
        }
    }
}
