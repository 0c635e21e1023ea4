/*
 * Register that picks an item from a data pane. A Lua function maps the arrow's argument to an
 * index, and the item's interactive object at that index becomes the focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;
using pure.lua;
using pure.ui;
using game.ui;
using pure.refactor.attributes;

namespace game.tutor
{
    [RequireComponent(typeof(IDataPane))]
    public abstract class TutorRegPane_Dll : TutorRegister
    {        
        [TypeLimite(typeof(UICore), typeof(IDataPane))]
        public Component target;

        public LuaScript script; // args -> index


        public override UIBehaviour GetFocus(object arg)
        {
            if (script == null)
            {
                pure.utils.debug.GlobalLogger.Error(string.Format("{0} setting lost", this));
                return null;
            }
            LuaTable self;
            LuaFunction method;
            // A missing script or function logs an error and gives no focus, so the arrow stays
            // hidden.
            if (!script.TryGet(out self, out method))
            {
                pure.utils.debug.GlobalLogger.Error(string.Format("function: {0}.{1} {2} setting lost", script.lua, script.funcName, this));
                return null;
            }
            var idx = method.Func<LuaTable,  object, int>(self, arg);
            var item = ((IDataPane)target).GetItemAt(idx);
            // An index with no item also gives no focus.
            return item == null ? null : item.GetInteractiveObject();
        }
        
        public override TutorRegisterType registerType
        {
            get { return TutorRegisterType.Pane; }
        }
    }
}
