using System;
using System.Collections.Generic;

namespace pure.utils.timeScale
{
    /// <summary>
    /// Stack of time scales pushed while an effect runs. The scale in force is the product of the
    /// entries: one with a duetime counts until that time, one without counts until popped. Pop
    /// takes the most recent entry off, whether or not it has expired. The product is worked out
    /// once per frame.
    /// </summary>
    public class TimeScaleList : IDisposable
    {
        private readonly List<TimeScaleData> _list = new List<TimeScaleData>();
        private long _frame = -1;
        private TimeScale _cache = TimeScale.one;

        public void Add(TimeScaleData item)
        {
            _list.Add(item);
            _frame = -1;
        }

        public void Pop()
        {
            if (_list.Count == 0) return;
            _list.RemoveAt(_list.Count - 1);
            _frame = -1;
        }

        public void Clear()
        {
            _list.Clear();
            _frame = -1;
        }

        public TimeScale GetScale(double now, long frame)
        {
            if (frame == _frame) return _cache;
            var scale = TimeScale.one;
            for (var i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item.duetime > 0 && now >= item.duetime) continue;
                scale = scale * item.scale;
            }
            _frame = frame;
            _cache = scale;
            return scale;
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
