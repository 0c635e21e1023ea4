/*
 * Dialog-tree data component that reuses TreeData_Dll loading for DialogRoot and implements
 * IAuxiliary with empty members. It converts the tree to a LuaTable once and caches the table for
 * later GetData calls.
 */
using pure.refactor.attributes;
using game.ai.dialog;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.lua;
using XLua;
using game.mono.mono;

namespace game.mono.ai
{
	//对话树
	
	public abstract class NpcDialogData_Dll : TreeData_Dll<DialogRoot>,IAuxiliary
    {

        private LuaTable _table;

        void IAuxiliary.SetEntity(IEntity entity) { }

        void IAuxiliary.Enter()
        {
        }
        void IAuxiliary.Exit()
        {
        }

        public LuaTable GetData()
        {
            return _table ?? (_table = GetControl().ToLua());
        }

    }
}
