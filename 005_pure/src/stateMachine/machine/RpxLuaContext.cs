/*
 * Context object exposed to Lua for a CpxAction, carrying the entity from the action's input and
 * the action itself as an untyped value. Clean disposes the Lua action handle and drops the
 * entity.
 */
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using XLua;

namespace pure.stateMachine.machine
{
    [LuaCallCSharp]
    public sealed class RpxLuaContext : RpxContext
    {
        public IEntity entity { get; internal set; }

        internal ILuaAction action;

        public object cpx;
        
        public long entityId
        {
            // Returns 0, not -1 as in RpxCore, when no entity is set.
            get { return this.entity == null ? 0 : this.entity.id; }
        }

        public void SetStatus(int val)
        {
            // The integer from Lua is cast straight to CompStatus.
            status = (CompStatus) val;
        }

        internal RpxLuaContext Set(CpxAction source, CpxInput input)
        {
            this.entity = input.entity;
            cpx = source;
            return this;
        }

        protected override void Clean()
        {
            if (action != null)
                action.Dispose();
            action = null;
            entity = null;
        }
    }
}
