/*
 * Holds the runtime values of a controller's parameters, keyed by name hash and all stored as
 * floats. Set loads defaults from a definition; ints and bools are converted in and out, and
 * triggers are counters. Names with no entry read as 0.
 */
using pure.database.structure;

namespace pure.stateMachine.machine
{
    public class RpxParameter
    {
        private HashMap<int, float> _hash = new HashMap<int, float>();

        private CpxParameter[] _paramters;

        private CpxController _cpx;

        public void Set(CpxController cpx)
        {
            _cpx = cpx;
            _paramters = cpx.parameters;
            var c = _paramters.Length;
            _hash.Clear();
            for (int i = 0; i < c; i++)
            {
                var p = _paramters[i];
                _hash[p.nameHash] = p.defaultValue;
            }
        }

        public void SetInt(int name, int value)
        {
            set_value(name, value);
        }

        public int GetInt(int name)
        {
            return (int)get_value(name);
        }

        public void SetFloat(int name, float value)
        {
            set_value(name, value);
        }

        public float GetFloat(int name)
        {
            return get_value(name);
        }

        public void SetBool(int name, bool value)
        {
            // Stored as 1 or 0; GetBool is true only when the truncated value equals 1.
            set_value(name, value ? 1 : 0);
        }

        public bool GetBool(int name)
        {
            return 1 == (int)get_value(name);
        }

        /// <summary>
        /// Each call raises the count by one: a fresh trigger reads 0, then 1, then 2. GetBool on a
        /// value of 2 returns false.
        /// </summary>
        public void SetTrigger(int name)
        {
            int val = (int)get_value(name);
            set_value(name, ++val);
        }

        public int GetTrigger(int name)
        {
            return (int)get_value(name);
        }


        private void set_value(int name, float value)
        {
            _hash[name] = value;
        }

        private float get_value(int name)
        {
            // Unknown names read as 0, so GetBool is false and a first SetTrigger stores 1.
            return _hash.TryGet(name, out var val) ? val : 0;
        }

        /// <summary>
        /// Restores defaults of defined parameters; keys added by other set calls stay. Needs a
        /// prior Set.
        /// </summary>
        public void Reset()
        {
            var c = _paramters.Length;
            for (int i = 0; i < c; i++)
            {
                var p = _paramters[i];
                _hash[p.nameHash] = p.defaultValue;
            }
        }

        public void Reset(int name)
        {
            if (_cpx == null) return;
            // Names not defined in the current controller keep their values.
            if (_cpx.TryGet(name, out var param))
                _hash[name] = param.defaultValue;
        }

        public void Add(RpxParameter rhs)
        {
            // Copies every entry of rhs, overwriting matching keys.
            for (int i = 0; i < rhs._hash.Count; i++)
            {
                rhs._hash.Get(i, out var key, out var v);
                _hash[key] = v;
            }
        }

        public void Clear()
        {
            // _paramters is kept, so Reset() still uses the last definition.
            _hash.Clear();
            _cpx = null;
        }
    }
}
