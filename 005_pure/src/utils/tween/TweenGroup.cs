using System;
using System.Collections.Generic;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// Plays several tweens as one. The group is the only one ticked by the manager: it ticks its
    /// tweens itself. Concurrent mode starts them all at once and completes when all have
    /// stopped; Sequential starts each when the one before has stopped. The group's own delay
    /// comes before any tween starts, and each tween keeps its own delay. A group of loopType
    /// Loop or PingPong replays its tweens loopCount times (at least once).
    /// The group owns the tweens added: they do not release themselves, and Release stops the
    /// group and releases the pooled ones.
    /// </summary>
    [LuaCallCSharp]
    public class TweenGroup : TweenCore
    {
        private readonly List<TweenCore> _tweens = new List<TweenCore>();
        private TweenGroupMode _mode = TweenGroupMode.Sequential;
        private int _index;
        private int _cycle;

        public TweenGroupMode mode
        {
            get { return _mode; }
        }

        public int count
        {
            get { return _tweens.Count; }
        }

        public TweenGroup ApendTween(TweenCore tween)
        {
            if (tween == null) throw new ArgumentNullException("tween");
            tween.SetSelfTick(true);
            tween.autoCleanUp = false;
            _tweens.Add(tween);
            return this;
        }

        public TweenGroup SetMode(TweenGroupMode value)
        {
            _mode = value;
            return this;
        }

        public TweenGroup SetAutoCleanup(bool value)
        {
            autoCleanUp = value;
            return this;
        }

        public new TweenGroup SetDelay(float t)
        {
            base.SetDelay(t);
            return this;
        }

        public new TweenGroup SetLoopCount(int c)
        {
            base.SetLoopCount(c);
            return this;
        }

        public new TweenGroup SetLoopType(TweenWrapMode lt)
        {
            base.SetLoopType(lt);
            return this;
        }

        public new TweenGroup OnComplete(TweenCallback fn)
        {
            base.OnComplete(fn);
            return this;
        }

        public new TweenGroup Play()
        {
            base.Play();
            return this;
        }

        public override TweenCore Stop()
        {
            for (var i = 0; i < _tweens.Count; i++)
            {
                _tweens[i].Stop();
            }

            return base.Stop();
        }

        public override void Update()
        {
            if (state == TweenState.STARTED)
            {
                if (GetCurrentTime() < startTime + delay)
                    return;
                state = TweenState.PLAYING;
                _cycle = 0;
                start_cycle();
            }
            else if (state != TweenState.PLAYING)
            {
                return;
            }

            if (!tick_tweens())
                return;

            var cycles = loopType == TweenWrapMode.None ? 1 : Math.Max(1, loopCount);
            if (++_cycle < cycles)
            {
                tweenLoopComplete?.Invoke(this);
                start_cycle();
                return;
            }

            base.Stop();
            TriggerComplete();
            if (autoCleanUp)
                Release();
        }

        private void start_cycle()
        {
            _index = 0;
            if (_mode == TweenGroupMode.Concurrent)
            {
                for (var i = 0; i < _tweens.Count; i++)
                {
                    _tweens[i].Play();
                }
            }
            else if (_tweens.Count > 0)
            {
                _tweens[0].Play();
            }
        }

        /// <summary>
        /// Ticks the running tweens; true once every tween of this cycle has stopped.
        /// </summary>
        private bool tick_tweens()
        {
            if (_mode == TweenGroupMode.Concurrent)
            {
                var done = true;
                for (var i = 0; i < _tweens.Count; i++)
                {
                    var tw = _tweens[i];
                    if (tw.state == TweenState.STOPPED) continue;
                    tw.Update();
                    if (tw.state != TweenState.STOPPED) done = false;
                }

                return done;
            }

            while (_index < _tweens.Count)
            {
                var tw = _tweens[_index];
                tw.Update();
                if (tw.state != TweenState.STOPPED)
                    return false;
                // The next tween starts on the same tick the previous one ended.
                if (++_index < _tweens.Count)
                    _tweens[_index].Play();
            }

            return true;
        }

        /// <summary>
        /// Stops the group without callbacks and releases its pooled tweens; the group is empty
        /// afterwards.
        /// </summary>
        public void Release()
        {
            RemoveFromManager();
            state = TweenState.STOPPED;
            for (var i = 0; i < _tweens.Count; i++)
            {
                var tw = _tweens[i];
                if (tw is IPoolableTween p)
                    p.Release();
                else
                    tw.Stop();
            }

            _tweens.Clear();
        }
    }
}
