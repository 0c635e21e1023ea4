/*
 * Drives one frame-based sprite sequence. It keeps a table of parameter slots seeded from the
 * asset's parameters and, whenever a parameter change marks the state dirty, picks the current
 * SeqState through the asset's Search. Each Update turns elapsed time into a frame index and a
 * direction. A Block counter slot is raised while a blockTag state is current and for the length
 * of a trigger search. It is lowered when such a state is left or when a non-looping one has
 * played through. Callers must call Update every tick for frame, direction and state to move.
 */
using pure.utils.animation;
using UnityEngine;
using game.ai.entity;
using pure.database.structure;
using pure.utils.task;

namespace dl.sequence.scene
{
    public class SeqAnimatorController : IAnimatorController
    {
        /// <summary>
        /// Multiplies Time.deltaTime in Update: 2 plays twice as fast, and 0 freezes the sequence
        /// without resetting it.
        /// </summary>
        public float speed { get; set; } = 1;
        private SeqAsset_Dll _asset;

        public SeqAsset_Dll asset
        {
            get => _asset;
            // A different asset invalidates everything and drops the current state, so the next
            // Update searches the new asset from scratch. Parameter slots are not reseeded here;
            // that happens through active.
            set
            {
                if (_asset == value)
                    return;
                _asset = value;
                _invalid.Invalidate(InvalidateType.All);
                _info = new RenderInfo(null);
            }
        }

        public RenderInfo renderInfo => _info;

        [System.NonSerialized] private RenderInfo _info;

        public float normalizeTime { get; private set; }

        /// <summary>
        /// Slots keyed by parameter hash, each holding the parameter type, its value and a change
        /// counter that SetValue increments.
        /// </summary>
        private HashMap<int, AnimCollection.Slot> _map = new HashMap<int, AnimCollection.Slot>(16);
        private InvalidateCache _invalid;

        public int frame
        {
            get { return _info.frame; }
        }

        public int direction
        {
            get { return _info.dir; }
        }

        public SeqState state
        {
            get { return _info.state; }
        }

        public struct RenderInfo
        {
            public SeqState state;
            public float pass;
            public int frame;
            public int dir;

            /// <summary>
            /// Frame and dir start at -1, so the first Update after a state change always differs
            /// and reports a change.
            /// </summary>
            public RenderInfo(SeqState st)
            {
                state = st;
                pass = 0;
                frame = -1;
                dir = -1;
            }
        }

        public bool active
        {
            get => _active;
            // Any toggle reseeds every slot from the asset's parameter defaults. Without an asset,
            // reset fails: the map is left empty and _active keeps its old value.
            set
            {
                if (_active == value)
                    return;
                if (reset())
                {
                    _info = new RenderInfo(null);
                    _active = value;
                }
            }
        }

        private bool _trigger;
        private bool _active;

        private bool reset()
        {
            _map.Clear();
            if (!_asset)
                return false;

            foreach (var p in _asset.parameters)
            {
                var s = new AnimCollection.Slot(p.type, p.value, 0);
                _map.Add(p.hash, s);
            }

            return true;
        }

        public void Restart()
        {
            // Releases the Block count held by a blockTag state before dropping it, then marks the
            // state dirty so the next Update searches again.
            if (_info.state != null && _info.state.blockTag)
                minus_block(true);
            _info = new RenderInfo(null);
            _invalid.Invalidate(InvalidateType.State);
        }

        public void CopyFrom(SeqAnimatorController c)
        {
            _map.Copy(c._map);
            _invalid.Invalidate(InvalidateType.All);
        }

        /// <summary>
        /// Ignored without an asset or for a hash the asset did not declare. A trigger is
        /// remembered in _trigger until the next search consumes it.
        /// </summary>
        public void SetValue(int hash, AnimatorControllerParameterType type, float v)
        {
            if (!_asset)
                return;
            if (!_map.Contains(hash))
                return;
            var s = _map[hash];
            s.value = v;
            s.frame++;
            _map[hash] = s;
            if (type == AnimatorControllerParameterType.Trigger)
                _trigger = true;
            _invalid.Invalidate(InvalidateType.State);
        }

        private void plus_block()
        {
            var s = _map[AnimatorType.Block];
            s.value++;
            _map[AnimatorType.Block] = s;
        }

        private void minus_block(bool silent)
        {
            // The count is clamped at zero, so extra releases cannot push it negative. Silent
            // calls skip invalidation.
            var s = _map[AnimatorType.Block];
            s.value--;
            if (s.value <= 0)
                s.value = 0;
            _map[AnimatorType.Block] = s;
            if (!silent)
                _invalid.Invalidate(InvalidateType.State);
        }

        /// <summary>
        /// Re-entering the current state returns without restarting it. Otherwise the old state's
        /// block is released, timing restarts at pass 0 with frame -1, and the new state's block is
        /// taken.
        /// </summary>
        private void change_state(SeqState st)
        {
            if (_info.state == st)
                return;
            if (_info.state != null && _info.state.blockTag)
                minus_block(true);
            _info = new RenderInfo(st);
            if (_info.state.blockTag)
                plus_block();
        }

        /// <summary>
        /// Re-searches only when the state is dirty or no state is set. A pending trigger holds
        /// Block up by one during Search and is released afterwards. Search also zeroes trigger
        /// slots. If the search lands on the current state after a trigger, that state replays from
        /// frame 0. Returns true only when the state changed.
        /// </summary>
        private bool search_state()
        {
            if (!_invalid.IsInvalidate(InvalidateType.State) && state != null)
                return false;
            _invalid.Clear();

            var ot = _trigger;
            _trigger = false;
            if (ot)
                plus_block();
            var st = asset.Search(_map);
            if (ot)
                minus_block(true);
            if (st == null)
                return false;
            if (st == _info.state)
            {
                if (ot)
                {
                    _info.pass = 0;
                    _info.frame = 0;
                }

                return false;
            }

            change_state(st);
            return true;
        }

        private int _mainFrame = -1;

        public void SetMainFrame(int v)
        {
            _mainFrame = v;
        }

        public bool Update(float orient)
        {
            if (!_asset)
                return false;
            var check = search_state();


            var st = state;
            if (st == null)
                return false;
            // Worked example: frameRate 4 gives step 0.25, and 6 frames give total_time 1.5. With
            // pass 2.0, loop_cnt is 1, real_offset is 0.5, step_cnt is 2 and normalizeTime is
            // 0.333. The frame count comes from the first direction and is used for every
            // direction.
            _info.pass += Time.deltaTime * speed;
            var pass = _info.pass;

            var step = 1f / st.frameRate;

            var frame_cnt = st.directions[0].frames.Length;
            var total_time = frame_cnt * step;
            var loop_cnt = (int)(pass / total_time);
            var real_offset = pass - loop_cnt * total_time;
            var step_cnt = (int)(real_offset / step);
            // A non-looping state holds its last frame once it has played through.
            if (!st.loop && loop_cnt >= 1)
                step_cnt = frame_cnt - 1;
            normalizeTime = real_offset / total_time;

            // Any value other than -1 from SetMainFrame overrides the computed frame index.
            if (_mainFrame != -1)
                step_cnt = _mainFrame;

            var dir = st.CalcDirection(orient);

            if (step_cnt != _info.frame || dir != _info.dir)
            {
                _info.frame = step_cnt;
                _info.dir = dir;
                check = true;
            }

            // After one full pass of a non-looping blockTag state, every Update releases Block
            // (clamped at zero) and marks the state dirty, which lets the next Update search
            // again.
            if (loop_cnt > 0 && st.blockTag && !st.loop)
                minus_block(false);

            return check;
        }

        public bool GetSlot(int hash, out AnimCollection.Slot slot)
        {
            if (_map.Contains(hash))
            {
                slot = _map[hash];
                return true;
            }

            slot = default;
            return false;
        }

        public bool GetParameterType(int n, out AnimatorControllerParameterType t)
        {
            t = AnimatorControllerParameterType.Int;
            if (!_asset)
                return false;
            foreach (var p in _asset.parameters)
            {
                if (p.hash == n)
                {
                    t = p.type;
                    return true;
                }
            }

            return false;
        }
    }
}
