/*
 * Averages the frame rate over the last eight samples, each covering one second or more of real
 * time, so Unity's time scale does not affect it.
 */
using UnityEngine;

namespace pure.ticker
{
    public class FpsCalculate
    {
        private readonly float[] _array = new float[8];
        private int _frames = 0;
        private int _fpsIndex = 0;
        private float _prevtime=0;
        public float MoveNext()
        {

            _frames++;
            float currentTime = Time.realtimeSinceStartup;
            float delta = currentTime - _prevtime;
            // Counts whole half-second spans since the last sample. A gap of more than 100 spans,
            // about 50 s, restarts timing from now.
            var index = (int) (delta/0.5f);
            if (index > 100)
            {
                index = 0;
                _prevtime = currentTime;
            }
            // A sample is taken once two spans have passed. For example, 60 frames over 1.2 s
            // gives index 2, delta 1.0 and 60 fps, and _prevtime advances by 1.0 s.
            if (index > 1)
            {
                delta = 0.5f*index;
                var t = _frames/delta;
                _frames = 0;
                _prevtime += delta;
                _array[_fpsIndex] = t;
                _fpsIndex = ++_fpsIndex%8;
            }
            // Averages all eight slots, including those still at zero, so the value climbs over
            // the first eight samples.
            var res = 0.0f;
            for (var i = 0; i < 8; i++)
                res += _array[i];
            return res/8.0f;
        }
    }
}
