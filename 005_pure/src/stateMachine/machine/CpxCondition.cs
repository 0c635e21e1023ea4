/*
 * Builds trees of transition conditions from serialized bytes and evaluates them. Each child is
 * given its parent and its parent's transition before its own bytes are read, so the whole subtree
 * shares one transition. When useReplace is set, validation goes to a Lua module's isValidateNow
 * function instead of the subclass's CheckValidate.
 */
using System.Collections.Generic;
using pure.lua;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.memory;
using XLua;

namespace pure.stateMachine.machine
{
    public abstract class CpxCondition : CpxCore
    {
        private static readonly CpxCondition[] NoChildren = new CpxCondition[0];
        public bool useReplace;
        public string replaceLua;
        public CpxTransition transiton;
        protected internal CpxCondition[] children { get; private set; }
        protected internal CpxCondition parent { get; private set; }
        private LuaTable _lua;
        private LuaFunction _call;
        private bool _luafetch;

        internal void ReadByte(int code, IByteReader bytes, IList<string> stringPool, string file)
        {
            srcFile = file;
            uuid = bytes.ReadLong();

            CpxMachineFactory.Read(this, code, bytes, stringPool);
            // Children are read after the factory has filled this node's fields, so the transition
            // they copy is already set.
            read_children(ref bytes, stringPool);
            OnRead();
        }

        private void read_children(ref IByteReader bytes, IList<string> stringPool)
        {
            // When no bytes remain, children is left unassigned rather than set to the empty
            // array.
            if (!bytes.ByteAvailable())
                return;
            var children_num = bytes.ReadInt();
            if (children_num == 0)
            {
                children = NoChildren;
                return;
            }

            children = new CpxCondition[children_num];
            var lost = false;
            for (int i = 0, max = children.Length; i < max; i++)
            {
                var child_bytes = bytes.ReadChild();
                var child_code = child_bytes.ReadInt();
                var condition = CpxMachineFactory.GetCondition(child_code);
                if (condition == null)
                {
                    GlobalLogger.Error(string.Format("condition lost {0}", CpxMachineFactory.GetName(child_code)));
                    lost = true;
                    continue;
                }

                // Parent and transition are set before the recursive read, so grandchildren copy
                // the same transition.
                condition.parent = this;
                condition.transiton = transiton;
                condition.ReadByte(child_code, child_bytes, stringPool, srcFile);
                children[i] = condition;
            }

            // Removes the null slots left by lost conditions, keeping the rest in order.
            if (lost)
                using (var vo = new RecycleListVO<CpxCondition>())
                {
                    var list = vo.list;
                    foreach (var condition in children)
                    {
                        if (condition != null)
                            list.Add(condition);
                    }

                    children = list.ToArray();
                }
        }

        protected virtual void OnRead()
        {
        }

        private void make_lua()
        {
            // The lookup happens only once, even when it fails, so a missing module is logged once
            // and later calls find _call null.
            if (_luafetch)
                return;
            _luafetch = true;
            _lua = LuaManager.Require<LuaTable>(replaceLua);
            if (_lua == null)
            {
                GlobalLogger.Error(string.Format("{0} uselua but {1} is not lua", transiton.source.stateName,
                    replaceLua));
                return;
            }

            // The Lua table must expose isValidateNow, and it is invoked with the transition
            // context.
            _call = _lua.Get<LuaFunction>("isValidateNow");
        }

        public bool IsValidate(ref TransitionContext ctx)
        {
            if (useReplace)
            {
                make_lua();
                // A missing Lua function makes the condition false instead of throwing.
                return _call != null && _call.Func<TransitionContext, bool>(ctx);
            }

            return CheckValidate(ref ctx);
        }

        protected abstract bool CheckValidate(ref TransitionContext ctx);
    }
}
