/*
 * Builds a state-machine definition from a binary reader. CpxController reads parameters and
 * machines, each machine reads its states, and each state reads its transitions and its actions or
 * conditions, with codes resolved through CpxMachineFactory. Readers registered per code fill the
 * type-specific fields. Once every machine, nested ones included, has been read, transitions are
 * linked to their source and destination states by uuid. At run time a transition checks its
 * conditions against a TransitionContext and can also compare parameters with their defaults,
 * while states hand out pooled runtime objects.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using pure.stateMachine.builtin;
using pure.stateMachine.interfaces;
using pure.utils.json;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.task;
using pure.utils.timeScale;
using pure.database.structure;
using pure.database.structure.tree;
using pure.behavior;
using pure.utils.memory;
using XLua;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

namespace pure.stateMachine.machine
{
    public class CpxController
    {
        /// <summary>
        /// Shared scratch map from state uuid to state, filled and emptied inside match_transition.
        /// Because it is static, it must be empty when a read begins, which the finally block there
        /// ensures.
        /// </summary>
        private static readonly Dictionary<long, CpxState> helpDict = new Dictionary<long, CpxState>();

        public CpxParameter[] parameters;
        public CpxMachine[] machines;
        public string baseFile;
        public string id{ get; set; }

        /// <summary>
        /// Both indexers stay null when there are no parameters, which is why both TryGet overloads
        /// check for null before looking up.
        /// </summary>
        private HashMap<long, CpxParameter> _param_id_indexer;
        private HashMap<int, CpxParameter> _param_name_indexer;

        #region 资源构建时调用

        /// <summary>
        /// Reads the id (interned), then baseFile. Next comes a child block with the parameter
        /// count and one child per parameter, then a child block with the machine count and one
        /// child per machine. The id is passed down as the file name that every definition records.
        /// </summary>
        public void ReadByte(IByteReader bytes, List<string> stringpool)
        {
            id = bytes.ReadString(stringpool);
            id = string.Intern(id);
            baseFile = bytes.ReadString(stringpool);

            //parameters
            var child = bytes.ReadChild();
            this.parameters = new CpxParameter[child.ReadInt()];
            if (parameters.Length > 0)
            {
                _param_id_indexer   = new HashMap<long, CpxParameter>(parameters.Length*2);
                _param_name_indexer = new HashMap<int, CpxParameter>(parameters.Length*2); 
            }

            for (int i = 0, max = parameters.Length; i < max; i++)
            {
                var p = new CpxParameter();
                p.ReadByte(child.ReadChild(), stringpool, id);
                var key  = p.uuid;
                // nameHash lets callers find a parameter by hashed name through TryGet(int), and
                // uuid lets them find it through TryGet(long).
                var nameKey = p.nameHash;
                this._param_id_indexer.Add(key, p);
                this._param_name_indexer.Add(nameKey, p);
                parameters[i] = p;
            }

            //machines 
            child    = bytes.ReadChild();
            machines = new CpxMachine[child.ReadInt()];
            for (int i = 0, max = machines.Length; i < max; i++)
            {
                machines[i] = new CpxMachine();
                machines[i].ReadByte(child.ReadChild(), stringpool, id);
            }

            // machine 读取完毕后，才能对应transition
            match_transition(this);
        }

        #endregion
        public bool TryGet(int pnamehash, out CpxParameter p)
        {
            p = null;
            return _param_name_indexer != null && _param_name_indexer.TryGet(pnamehash, out p);
        }

        public bool TryGet(long pid, out CpxParameter p)
        {
            p = null;
            return this._param_id_indexer != null && this._param_id_indexer.TryGet(pid, out p);
        }

        /// <summary>
        /// Collects every state of every machine, nested ones included, into helpDict. Each
        /// transition of those states then gets its source and destiny objects by uuid, plus the
        /// owning controller. A transition whose paired source differs from the state that lists it
        /// is logged but kept.
        /// </summary>
        private static void match_transition(CpxController ctrl)
        {
            int i, max;
            try
            {
                for (i = 0, max = ctrl.machines.Length; i < max; i++)
                    collect_state(ctrl.machines[i], helpDict);
                foreach (var s in helpDict.Values)
                {
                    foreach (var t in s.transitions)
                    {
                        t.PairSourceAndDestiny(helpDict);
                        t.control = ctrl;
                        if (s != t.source)
                            GlobalLogger.Error(string.Format("transition error: {0} != [{1} {2}]", t.uuid, s, s.uuid));
                    }
                }
            }
            finally
            {
                helpDict.Clear();
            }
        }

        /// <summary>
        /// Recursive: a CpxState_Machine adds itself and then all states of its inner machine. On a
        /// duplicate uuid, Dictionary.Add throws and the catch logs both state names. The state
        /// registered first is kept, and the duplicate's inner machine is not walked.
        /// </summary>
        private static void collect_state(CpxMachine machine, IDictionary<long, CpxState> to)
        {
            var ss = machine.states;
            for (var i = 0; i < ss.Length; i++)
            {
                var s = ss[i];
                try
                {
                    to.Add(s.uuid, s);
                    if (s is CpxState_Machine)
                        collect_state(((CpxState_Machine) s).machine, to);
                }
                catch
                {
                    GlobalLogger.Error(s.uuid + ":" + s.stateName + "  confict with" + to[s.uuid].stateName);
                }
            }
        }
        public void Dispose()
        {
        }
        
    }

    public abstract class CpxCore
    {

        // Editor only 
        protected string srcFile;

        public long uuid;
    }

    /// <summary>
    /// Input handed to behavior code for one running state. blackboard and GetParam return null
    /// when no controller is set. The time scale is always TimeScale.one and the mode is always
    /// Normal.
    /// </summary>
    public class CpxInput : IBehaviorInput
    {
        public RpxState state;
        public RpxMachine machine;
        public RpxController control;
        public IEntity entity;
        public double now{ get; set; }

        public TimeScale GetTimeScale()
        {
            return TimeScale.one;
        }

        public Blackboard blackboard
        {
            get { return control?.blackboard; }
        }

        public RpxParameter GetParam()
        {
            return this.control?.GetParam();
        }

        public BtWorkData workData { get; set; }

        public ProcessMode mode
        {
            get { return ProcessMode.Normal; }
        }

        /// <summary>
        /// Throws when entity is null or is not a T, so callers get either a non-null T or an
        /// exception.
        /// </summary>
        public T GetEntity<T>() where T : class
        {
            var e = this.entity as T;
            if (e == null)
                throw new Exception(string.Format("{0} is not {1}", entity, typeof(T).Name));
            return e;
        }
    }

    public class CpxOutput : IBehaviorOutput
    {
        internal int priority;
    }

    public class CpxMachine : CpxCore
    {
        public CpxState[] states;
        public CpxState_Machine parent;
        public CpxState defaultState;
        public CpxState enterState;
        public CpxState_Any anyState;
        public CpxState_Exit exitState;
        public string name;

        #region 资源构建时调用
        /// <summary>
        /// Searches this machine's own states in order and returns the first whose stateName equals
        /// n. States inside nested machines are not searched, and no match gives null.
        /// </summary>
        public CpxState GetStateByName(string n)
        {
            for (var i = 0; i < states.Length; i++)
            {
                if (states[i].stateName == n) return states[i];
            }


            return null;
        }

        #endregion


        /// <summary>
        /// Reads the uuid, the name, then the states in their stored order. An unregistered state
        /// code is logged and that state is removed from the array, keeping the order of the others.
        /// </summary>
        internal void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            srcFile = file;
            this.uuid = bytes.ReadLong();
            name = bytes.ReadString(stringPool);


            // status
            states = new CpxState[bytes.ReadInt()];
            var antinull = false;
            for (int i = 0, max = states.Length; i < max; i++)
            {
                var child = bytes.ReadChild();
                var c     = child.ReadInt();
                var state = CpxMachineFactory.GetState(c);
                if (state == null)
                {
                    GlobalLogger.Error(
                        new Exception(string.Format("Machine state {0} not register!",
                            CpxMachineFactory.GetName(c))));
                    antinull = true;
                    continue;
                }
                state.ReadByte(child, stringPool, file);
                // If several states are flagged default or enter, the last one read wins; the same
                // holds for the Any and Exit states in the switch below.
                if (state.isDefault)
                    this.defaultState = state;
                if (state.isEnter)
                    this.enterState = state;
                switch (state)
                {
                    case CpxState_Any s:
                        anyState = s;
                        break;
                    case CpxState_Exit s:
                        exitState = s;
                        break;
                }
                states[i] = state;
            }

            if (antinull)
            {
                using (var l = new RecycleListVO<CpxState>())
                {
                    var ls = l.list;
                    foreach (var s in states)
                        if (s != null)
                            ls.Add(s);
                    this.states = ls.ToArray();
                }
            }

            // The machine enters its default state when no state is flagged as enter.
            if (this.enterState == null)
                this.enterState = this.defaultState;
        }
    }

    public static class CpxMachineFactory
    {
        public const   string                                  CODE_NAME  = "Assets/Res/Data/Source/Machine/machine_code_name.tson";
        private static Dictionary<int, string>                 m_codes;
        private static readonly Dictionary<int, NewCondition>  conditionFactory = new Dictionary<int, NewCondition>();
        private static Dictionary<int, NewAction>              actionFactory    = new Dictionary<int, NewAction>();
        private static readonly Dictionary<int, NewState>      stateFactory     = new Dictionary<int, NewState>();
        private static readonly Dictionary<int, CpxReader>     s_readers        = new Dictionary<int, CpxReader>();

        public delegate void CpxReader(IByteReader ba, IList<string> sp, CpxCore cpx);

        public delegate CpxAction NewAction();

        public delegate CpxCondition NewCondition();

        public delegate CpxState NewState();

        /// <summary>
        /// Registers only the four built-in state kinds here; actions, conditions and readers come
        /// from Register calls.
        /// </summary>
        static CpxMachineFactory()
        {
            add_state<CpxState_Action>(MachineKey.kStateAction);
            add_state<CpxState_Machine>(MachineKey.kStateMachine);
            add_state<CpxState_Any>(MachineKey.kStateAny);
            add_state<CpxState_Exit>(MachineKey.kStateExit);
        }

        private static void add_state<T>(int code) where T : CpxState, new()
        {
            stateFactory.Add(code, () => new T());
        }

        /// <summary>
        /// A duplicate action code is logged and the first factory kept. Readers for actions,
        /// conditions and Register(int, CpxReader) all share s_readers, so Dictionary.Add throws if
        /// that code already has a reader from any of them.
        /// </summary>
        public static void Register(int code, NewAction ni, CpxReader reader)
        {
            if (actionFactory.ContainsKey(code))
            {
                GlobalLogger.Error(string.Format("key {0} alreay exist", code));
            }
            else
            {
                actionFactory.Add(code, ni);
            }


            if (null != reader)
                s_readers.Add(code, reader);
        }

        public static void Register(int code, NewCondition ni, CpxReader reader)
        {
            if (conditionFactory.ContainsKey(code))
                GlobalLogger.Error(string.Format("key {0} alreay exist", code));
            else
                conditionFactory.Add(code, ni);

            if (null != reader)
                s_readers.Add(code, reader);
        }

        public static void Register(int type, CpxReader reader)
        {
            if (null != reader) s_readers.Add(type, reader);
        }

        /// <summary>
        /// Passes the registered reader a child block of ba, the string pool and the object to
        /// fill. When code has no reader, an error is logged and no child block is read from ba.
        /// </summary>
        public static void Read(CpxCore cpx, int code, IByteReader ba, IList<string> sp)
        {
            if (s_readers.TryGetValue(code, out var val))
            {
                var child = ba.ReadChild();
                val(child, sp, cpx);
            }
            else
            {
                GlobalLogger.Error(string.Format("{0} has no reader", cpx));
            }
        }

        public static CpxAction GetAction(int code)
        {
            // Each call builds a new object through the registered delegate, so every definition
            // gets its own instance; unknown codes give null.
            return !actionFactory.TryGetValue(code, out var val) ? null : val();
        }

        public static CpxCondition GetCondition(int code)
        {
            return !conditionFactory.TryGetValue(code, out var val) ? null : val();
        }

        public static CpxState GetState(int code)
        {
            return !stateFactory.TryGetValue(code, out var val) ? null : val();
        }

        public static void StartWatch(RpxController runtime)
        {
        }

        public static void StopWatch(RpxController runtime)
        {
        }

        /// <summary>
        /// Returns the code as decimal text, e.g. 42 gives "42".
        /// </summary>
        public static string GetName(int code)
        {
            return code.ToString();
        }

        /// <summary>
        /// Loads the code-to-name table once from the JSON array at CODE_NAME, where each entry
        /// holds "code" and "componentType". A missing file leaves the table empty, and an unknown
        /// code yields "None" plus the code, e.g. "None42".
        /// </summary>
        private static string get_name(int code)
        {
            if (m_codes == null)
            {
                m_codes = new Dictionary<int, string>();
                if (File.Exists(CODE_NAME))
                {
                    var j = (JsonArray) Json.Parse(File.ReadAllText(CODE_NAME));
                    for (var i = 0; i < j.Count; i++)
                    {
                        var val = j[i];
                        var c   = (int) val["code"];
                        var n   = (string) val["componentType"];
                        m_codes.Add(c, n);
                    }
                }
            }

            if (!m_codes.TryGetValue(code, out var cc))
                return "None" + code;
            return cc;
        }
    }

    public class CpxParameter : CpxCore
    {
        public string name;

        public int nameHash;

        public CpxParameterType type;

        public float defaultValue;

        /// <summary>
        /// Reads the uuid first, then runs the reader registered for kParameter. nameHash is
        /// computed afterward, so it hashes whatever name that reader stored.
        /// </summary>
        internal void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            this.uuid = bytes.ReadLong();
            CpxMachineFactory.Read(this, MachineKey.kParameter, bytes, stringPool);
            srcFile = file;
            this.nameHash = this.name.GetHashCode();
        }
    }


    public abstract class CpxState : CpxCore
    {
        public    static readonly int TEMP_DATA = "cpxstate:stateData".GetHashCode();
        public    string              stateName;
        public    bool                isDefault;
        public    bool                isEnter;
        public    int                 priority;
        public    CpxMachine          parent;
        public    CpxTransition[]     transitions;

        /// <summary>
        /// Each subclass hands out runtime objects from the pool of its own runtime type, and
        /// BackPool returns only objects of that type, ignoring any other.
        /// </summary>
        internal abstract RpxState GetRuntime();

        public int forcastPriority { get; protected set; }

        internal abstract void BackPool(RpxState r);
        
        internal abstract void ReadByte(IByteReader bytes, IList<string> stringPool, string srcFile);

        /// <summary>
        /// Reads a child block holding a count, followed by one child block per transition, kept in
        /// stored order.
        /// </summary>
        protected void ReadTransition(IByteReader bytes, IList<string> stringPool, string file)
        {
            var child = bytes.ReadChild();
            this.transitions = new CpxTransition[child.ReadInt()];
            for (int i = 0, max = this.transitions.Length; i < max; i++)
            {
                var     c = child.ReadChild();
                CpxTransition l = new CpxTransition();
                l.ReadByte(c, stringPool, file);
                transitions[i] = l;
            }
        }

        /// <summary>
        /// Caches CanReach results per target state, so each target is searched at most once from
        /// this state.
        /// </summary>
        private readonly Dictionary<CpxState, bool> _reachables = new Dictionary<CpxState, bool>();

        /// <summary>
        /// Breadth-first search over transition destinies, starting at this state; a state counts
        /// as reaching itself. The search gives up with false after a little over 100 dequeued
        /// states that have transitions, and that result is cached too. Example: with A→B→C, A
        /// reaches C, while C reaches A only if some path leads back.
        /// </summary>
        internal bool CanReach(CpxState to)
        {
            if (_reachables.TryGetValue(to, out var rs))
                return rs;
            var vs      = new HashSet<CpxState>();
            var queue   = new Queue<CpxState>();
            queue.Enqueue(this);
            rs = false;
            var safe = 0;
            while (queue.Count > 0)
            {
                var cs = queue.Dequeue();
                if (cs == to)
                {
                    rs = true;
                    break;
                }

                vs.Add(cs);
                var ts = cs.transitions;
                if (ts != null)
                {
                    for (var i = 0; i < ts.Length; i++)
                    {
                        var t = ts[i].destiny;
                        if (!vs.Contains(t))
                        {
                            vs.Add(t);
                            queue.Enqueue(t);
                        }
                    }

                    if (safe++ > 100)
                    {
                        Debug.LogError("dead loops");
                        break;
                    }
                }
            }

            _reachables.Add(to, rs);
            return rs;
        }
    }

    public class CpxState_Action : CpxState
    {
        /// <summary>
        /// Pool of BtWorkData objects sized to this state's action tree, guarded by locking the
        /// stack itself.
        /// </summary>
        private Stack<BtWorkData> _stack = new Stack<BtWorkData>();

        public bool useStatePriority;
        public int  loops;
        public CpxAction[]      actions;
        private int      _treeSize;
        public int treeSize => _treeSize;

        internal override RpxState GetRuntime()
        {
            return RpxPool<RpxState_Action>.Get().SetSource(this);
        }

        internal override void BackPool(RpxState r)
        {
            var v = r as RpxState_Action;
            if (v != null) RpxPool<RpxState_Action>.Release(v);
        }

        /// <summary>
        /// Reuses a pooled object when one exists, otherwise allocates one with _treeSize entries.
        /// </summary>
        public BtWorkData GetWorkData()
        {
            lock (_stack)
            {
                return _stack.Count == 0 ? new BtWorkData(_treeSize) : _stack.Pop();
            }
        }

        /// <summary>
        /// Ignores null and throws on a size other than _treeSize. The repeat check compares only
        /// against the most recently pushed object. Accepted objects are Reset before being pooled.
        /// </summary>
        public void BackWorkData(BtWorkData ele)
        {
            if (ele == null) return;
            if (ele.Count != _treeSize)
                throw new Exception(string.Format("Queue.length {0} not match the tree's cound all {1}", ele.Count,
                    _treeSize));
            lock (_stack)
            {
                if (_stack.Count > 0 && _stack.Peek() == ele)
                {
                    GlobalLogger.Error("Internal error. Trying to destroy object that is already released to pool.");
                    return;
                }

                ele.Reset();
                _stack.Push(ele);
            }
        }

        /// <summary>
        /// priority is set to int.MinValue before the registered reader runs, so that reader can
        /// overwrite it. Actions are read next and transitions last, matching the stored order.
        /// </summary>
        internal override void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            this.srcFile = file;
            this.priority = int.MinValue;
            uuid = bytes.ReadLong();
            CpxMachineFactory.Read(this, MachineKey.kStateAction, bytes, stringPool);
            read_actions(bytes, stringPool, file);
            this.ReadTransition(bytes, stringPool, file);
        }

        /// <summary>
        /// Each action adds its node count to _treeSize through the ref argument, so after the loop
        /// _treeSize covers all actions and sizes the work data. topPriority keeps the highest
        /// action priority: actions with 3 and 7 give 7, and with no actions it stays int.MinValue.
        /// </summary>
        private void read_actions(IByteReader bytes, IList<string> stringPool, string file)
        {
            var child = bytes.ReadChild();
            var len   = child.ReadInt();
            actions = new CpxAction[len];
            var topPriority = int.MinValue;
            this._treeSize = 0;
            var antinull = false;

            for (int i = 0; i < len; i++)
            {
                var tmp  = child.ReadChild();
                var code = tmp.ReadInt();
                var act  = CpxMachineFactory.GetAction(code);
                if (act == null)
                {
                    GlobalLogger.Error(string.Format("action lost {0}", CpxMachineFactory.GetName(code)));
                    antinull = true;
                    continue;
                }
                act.ReadByte(code, tmp, stringPool, file, ref _treeSize, 0);
                topPriority = Mathf.Max(topPriority, act.priority);
                actions[i] = act;
            }

            // Unknown action codes leave null gaps in actions; this copies the found actions into
            // a shorter array in their original order.
            if (antinull)
            {
                using (var l = new RecycleListVO<CpxAction>())
                {
                    var ls = l.list;
                    foreach (var i in actions)
                        if (i != null)
                            ls.Add(i);
                    this.actions = ls.ToArray();
                }
            }

            // With useStatePriority set, the state's own priority replaces the highest action
            // priority.
            this.forcastPriority = this.useStatePriority ? this.priority : topPriority;
        }
    }

    public class CpxState_Any : CpxState
    {
        internal override RpxState GetRuntime()
        {
            return RpxPool<RpxState_Any>.Get().SetSource(this);
        }

        internal override void BackPool(RpxState r)
        {
            var v = r as RpxState_Any;
            if (v != null) RpxPool<RpxState_Any>.Release(v);
        }

        internal override void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            uuid = bytes.ReadLong();
            srcFile = file;
            CpxMachineFactory.Read(this, MachineKey.kStateAny, bytes, stringPool);
            this.ReadTransition(bytes, stringPool, file);
        }

        /// <summary>
        /// True only when the transition is one-way locked and its destiny can reach the target
        /// through transitions, as CanReach decides.
        /// </summary>
        internal bool IsOneWayTransition(CpxTransition transition, CpxState to)
        {
            return transition.onewayLock && transition.destiny.CanReach(to);
        }
    }

    public class CpxState_Exit : CpxState
    {
        /// <summary>
        /// Runtime for exit states: entering only runs the base behaviour, updates do nothing, and
        /// Exit returns the object to its pool before the base exit.
        /// </summary>
        private sealed class Runtime : RpxState
        {
            public override void Enter()
            {
                base.Enter();
            }

            public override void UpdateNow(double now)
            {
            }

            public override void Exit()
            {
                RpxPool<Runtime>.Release(this);
                base.Exit();
            }
        }

        internal override RpxState GetRuntime()
        {
            return RpxPool<Runtime>.Get().SetSource(this);
        }

        internal override void BackPool(RpxState r)
        {
            var v = r as Runtime;
            if (v != null) RpxPool<Runtime>.Release(v);
        }

        internal override void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            uuid = bytes.ReadLong();
            srcFile = file;
            CpxMachineFactory.Read(this, MachineKey.kStateExit, bytes, stringPool);
            this.ReadTransition(bytes, stringPool, file);
        }
    }

    public class CpxState_Machine : CpxState
    {
        public CpxMachine machine = new CpxMachine();

        internal override RpxState GetRuntime()
        {
            return RpxPool<RpxState_Machine>.Get().SetSource(this);
        }

        internal override void BackPool(RpxState r)
        {
            var v = r as RpxState_Machine;
            if (v != null) RpxPool<RpxState_Machine>.Release(v);
        }

        /// <summary>
        /// The nested machine is read from its own child block and linked back to this state before
        /// the transitions are read.
        /// </summary>
        internal override void ReadByte(IByteReader bytes, IList<string> stringPool, string file)
        {
            this.srcFile = file;
            this.uuid = bytes.ReadLong();
            CpxMachineFactory.Read(this, MachineKey.kStateMachine, bytes, stringPool);
            var child = bytes.ReadChild();
            this.machine.ReadByte(child, stringPool, file);
            this.machine.parent = this;
            this.ReadTransition(bytes, stringPool, file);
        }
    }

    public class CpxTransition : CpxCore
    {
        /// <summary>
        /// A flags enum, so modes combine: Enter | End has the value 5.
        /// </summary>
        [Flags]
        public enum CheckMode
        {
            Enter = 1 << 0,
            Run   = 1 << 1,
            End   = 1 << 2,
        }

        public    CpxState                  source;
        public    CpxState                  destiny;
        public    CpxCondition[]            conditions;
        public    long                      pairSourceId;
        public    long                      pairDestinyId;
        public    SelectMode                selectMode;
        public    bool                      useDefaultParameter;
        public    bool                      canTransferToSelf;
        public    bool                      onewayLock;
        public    CheckMode                 checkMode;
        public    int                       priority;
        public    bool                      force;
        public    CpxController             control;
        /// <summary>
        /// Holds the uuids of parameters marked through MarkCheckParameter; these are skipped when
        /// comparing parameters with their defaults.
        /// </summary>
        private   readonly HashSet<long>    _checked = new HashSet<long>();

        #region 资源构建时调用

        /// <summary>
        /// Reads the uuid, the source id and the destiny id, then runs the registered transition
        /// reader. Then it reads a condition count straight from bytes, followed by one child block
        /// per condition. The two ids are resolved to states later by PairSourceAndDestiny.
        /// </summary>
        internal void ReadByte(IByteReader bytes, IList<string> stringPool,
            string file)
        {
            uuid = bytes.ReadLong();
            srcFile = file;
            pairSourceId = bytes.ReadLong();
            pairDestinyId = bytes.ReadLong();
            CpxMachineFactory.Read(this, MachineKey.kTransition, bytes, stringPool);
            var len = bytes.ReadInt();
            this.conditions = new CpxCondition[len];
            var anitNull = false;
            for (int i = 0; i < len; i++)
            {
                var tmp  = bytes.ReadChild();
                var code = tmp.ReadInt();
                var act  = CpxMachineFactory.GetCondition(code);
                if (act == null)
                {
                    GlobalLogger.Error(string.Format("No condition found at {0}",
                        CpxMachineFactory.GetName(code)));
                    anitNull = true;
                    continue;
                }
                // The condition is linked to this transition before its own ReadByte runs, so it
                // is already attached while reading.
                act.transiton = this;
                act.ReadByte(code, tmp, stringPool, file);

                conditions[i] = act;
            }

            // Drops the gaps left by unknown condition codes, keeping the remaining conditions in
            // order.
            if (anitNull)
            {
                using (var l = new RecycleListVO<CpxCondition>())
                {
                    var ls = l.list;
                    foreach (var i in conditions)
                        if (i != null)
                            ls.Add(i);
                    this.conditions = ls.ToArray();
                }
            }
        }

        internal void MarkCheckParameter(long parameterId)
        {
            _checked.Add(parameterId);
        }

        /// <summary>
        /// An id with no matching state leaves source or destiny null, and this is only logged.
        /// </summary>
        internal void PairSourceAndDestiny(Dictionary<long, CpxState> stateHash)
        {
            stateHash.TryGetValue(this.pairSourceId, out this.source);
            stateHash.TryGetValue(this.pairDestinyId, out this.destiny);
            if (null == source || null == destiny)
                GlobalLogger.Error("[Error CpxTransition: " + uuid + "] source or destiny lost");
        }

        #endregion

        private bool is_checked(CpxParameter p)
        {
            return _checked.Contains(p.uuid);
        }

        public enum SelectMode
        {
            Or,
            And
        }

        /// <summary>
        /// Any SelectMode value other than Or and And gives false.
        /// </summary>
        public bool IsValidate(ref TransitionContext cxt)
        {
            var sm = this.selectMode;
            switch (sm)
            {
                case SelectMode.Or:
                    return this.check_or(ref cxt);
                case SelectMode.And:
                    return this.check_and(ref cxt);
            }

            return false;
        }

        /// <summary>
        /// Every condition must pass, so an empty condition list passes this part. With
        /// useDefaultParameter, every unchecked non-trigger parameter must also equal its default.
        /// </summary>
        private bool check_and(ref TransitionContext ctx)
        {
            for (int i = conditions.Length, j = 0; j < i; j++)
            {
                if (!conditions[j].IsValidate(ref ctx))
                    return false;
            }

            return !this.useDefaultParameter || is_all_parameter_default(ref ctx);
        }

        /// <summary>
        /// One passing condition is enough. Otherwise the transition passes only when
        /// useDefaultParameter is set and some unchecked non-trigger parameter equals its default;
        /// with no conditions and no default check, the result is false.
        /// </summary>
        private bool check_or(ref TransitionContext ctx)
        {
            for (int i = conditions.Length, j = 0; j < i; j++)
            {
                if (conditions[j].IsValidate(ref ctx))
                    return true;
            }

            return this.useDefaultParameter && has_parameter_is_default(ref ctx);
        }

        /// <summary>
        /// Compares each parameter's current float, read by name hash, with its default using exact
        /// equality, skipping triggers and checked parameters. Example: speed with default 0 and
        /// current value 0, plus hp with default 100 and current value 80, gives false here, while
        /// has_parameter_is_default gives true.
        /// </summary>
        private bool is_all_parameter_default(ref TransitionContext ctx)
        {
            var controller = ctx.control;
            var ctrl       = controller.source;
            var ps         = ctrl.parameters;
            var p          = controller.GetParam();
            for (int i = 0, max = ps.Length; i < max; i++)
            {
                var cp = ps[i];
                if (cp.type == CpxParameterType.Trigger || is_checked(cp)) continue;
                if (!p.GetFloat(cp.nameHash).Equals(cp.defaultValue)) return false;
            }

            return true;
        }

        private bool has_parameter_is_default(ref TransitionContext ctx)
        {
            var controller = ctx.control;
            var ctrl       = controller.source;
            var ps         = ctrl.parameters;
            var p          = controller.GetParam();
            for (int i = 0, max = ps.Length; i < max; i++)
            {
                var cp = ps[i];
                if (cp.type == CpxParameterType.Trigger || is_checked(cp)) continue;
                if (p.GetFloat(cp.nameHash).Equals(cp.defaultValue)) return true;
            }

            return false;
        }
    }
}
