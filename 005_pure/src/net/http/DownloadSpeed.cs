/*
 * Smooths a transfer rate from repeated Update calls that pass cumulative byte counts. At most
 * once per 0.3 s of unscaled time it stores one bytes-per-second sample in an 8-slot ring. Every
 * call republishes speed as the mean of all 8 slots.
 */
using UnityEngine;

namespace pure.net.http
{
    public class DownloadSpeed
    {
        private const int CACHE_SIZE = 8;
        private const float INTERVAL = 0.3f;

        public  float speed { get; private set; }

        private readonly float[] _speeds = new float[CACHE_SIZE];
        private float _prevtime = -1;
        private float _prevLoaded = 0;
        private int _currentIndex = 0;

        public void Update(float byteLoaded, float byteTotal)
        {
            float now = Time.unscaledTime;
            if (_prevtime < 0f)
            {
                // Backdating the first call just past INTERVAL makes it take a sample at once,
                // measured from 0 bytes over about 0.30001 s.
                _prevtime = now - INTERVAL - 0.00001f;
            }
            if (now - _prevtime >= INTERVAL)
            {
                float sp = Mathf.Max(byteLoaded - _prevLoaded, 0f) / (now - _prevtime);
                _speeds[_currentIndex % CACHE_SIZE] = sp;
                _currentIndex++;
                _prevLoaded                          = byteLoaded;
                _prevtime                            = now;
            }

            float s = 0f;
            for (int i = 0; i < CACHE_SIZE; ++i)
            {
                s += _speeds[i];
            }

            // Unfilled slots count as zero, so one sample of 800 B/s gives a speed of 100 until
            // the ring fills.
            speed = s / CACHE_SIZE;
        }
        
        public void Clear()
        {
            _prevtime = -1;
            _prevLoaded = 0;
            speed = 0;
            for (int i = 0; i < CACHE_SIZE; ++i)
            {
                _speeds[i] = 0;
            }
        }
    }
}
