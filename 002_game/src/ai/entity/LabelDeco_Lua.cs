/*
 * Adapts a Lua module into a label decoration, letting script code hook the label's lifecycle and
 * override its bone, offset, priority, layer and force-render choice. The constructor resolves the
 * module, makes a per-decoration instance when the module has a new function, and caches each
 * optional callback. Every callback receives the instance table, the label and the entity id. A
 * missing callback becomes a no-op or a fallback, so LabelBase keeps its own values. LabelLua_Dll
 * is the prefab component that builds one of these from its inspector fields.
 */
using XLua;
using UnityEngine;
namespace game.ai.entity
{
    /// <summary>
    /// lua 标签装饰
    /// </summary>
    public class LabelDeco_Lua : ILabelDeco
    {
        public bool force;
        public string bone = string.Empty;
        private LuaTable _lua;
        private readonly LuaFunction _onshow;
        private readonly LuaFunction _onhide;
        private readonly LuaFunction _destory;
        private readonly LuaFunction _init;
        private readonly LuaFunction _onupdate;
        private readonly LuaFunction _foceRender;
        private readonly LuaFunction _attachBone;
        private readonly LuaFunction _priority;
        private readonly LuaFunction _offset;
        private readonly LuaFunction _layer;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="lua"></param>
        public LabelDeco_Lua(string lua)
        {
            // If the module is not registered, every callback stays null and the decoration only
            // returns its fields or reports nothing.
            if (!pure.lua.LuaManager.TryGet(lua, out _lua))
            {
                _lua = null;
                return;
            }
            // With a new function, the returned table becomes the instance passed as self; without
            // one, the module table itself is used.
            if (_lua.TryGet("new", out LuaFunction call))
            {
                _lua = call.Func<LuaTable>();
            }

            _lua.TryGet("onShow", out _onshow);
            _lua.TryGet("onHide", out _onhide);
            _lua.TryGet("onInit", out _init);
            _lua.TryGet("onDestory", out _destory);
            _lua.TryGet("onUpdate", out _onupdate);
            _lua.TryGet("forceRender", out _foceRender);
            _lua.TryGet("attachBone", out _attachBone);
            _lua.TryGet("getPriority", out _priority);
            _lua.TryGet("getLayer", out _layer);
            _lua.TryGet("offset", out _offset);
        }
        void call_lua(LuaFunction call, LabelBase label)
        {
            if (call == null)
                return;

            call.Action(_lua, label, label.entity.id);
        }

        void ILabelDeco.OnEnter(LabelBase label)
        {
            call_lua(_init, label);
        }

        void ILabelDeco.OnShow(LabelBase label)
        {
            call_lua(_onshow, label);
        }

        void ILabelDeco.OnHide(LabelBase label)
        {
            call_lua(_onhide, label);
        }

        bool ILabelDeco.ForceRender(LabelBase label)
        {
            // Falls back to the force field when the script defines no forceRender.
            return _foceRender != null ? _foceRender.Func<LuaTable,LabelBase, long, bool>(_lua, label, label.entity.id) : force;
        }

        public string AttackBone(LabelBase label)
        {
            // Falls back to the bone field, whose default empty string keeps LabelBase on its HUD
            // bone.
            return _attachBone != null ? _attachBone.Func<LuaTable, LabelBase, long, string>(_lua, label, label.entity.id) : bone;
        }

        bool ILabelDeco.GetPriority(LabelBase label, out int lv)
        {
            // Returning false lets LabelBase keep the class priority; a script function overrides
            // it on every query.
            if (null != _priority)
            {
                lv = _priority.Func<LuaTable, LabelBase, long, int>(_lua, label, label.entity.id);
                return true;
            }
            else
            {
                lv = 0;
                return false;
            }
        }

        bool ILabelDeco.GetLayer(LabelBase label, out int lv)
        {
            if (null != _layer)
            {
                lv = _layer.Func<LuaTable, LabelBase, long, int>(_lua, label, label.entity.id);
                return true;
            }
            else
            {
                lv = 0;
                return false;
            }
        }

        bool ILabelDeco.GetOffset(LabelBase label, out Vector2 lv)
        {
            if (null != _offset)
            {
                // A script offset takes over positioning and also drops this label from the other
                // labels' stacking sums.
                lv = _offset.Func<LuaTable, LabelBase, long, Vector2>(_lua, label, label.entity.id);
                return true;
            }
            else
            {
                lv = default;
                return false;
            }
        }

        void ILabelDeco.OnUpdate(LabelBase label)
        {
            call_lua(_onupdate, label);
        }

        void ILabelDeco.OnExit(LabelBase label)
        {
            // The destroy callback runs first, while the table is still alive. Then the table and
            // five of the cached functions are released.
            call_lua(_destory, label);
            if(_lua != null) _lua.Dispose();
            if (_onshow != null) _onshow.Dispose();
            if (_onhide != null) _onhide.Dispose();
            if (_onupdate != null) _onupdate.Dispose();
            if (_init != null) _init.Dispose();
            if (_destory != null) _destory.Dispose();
        }
    }

    public abstract class LabelLua_Dll : MonoBehaviour, ILabelDecoSource
    {
        public string luaFile;
        public string bone;
        public bool force;

        ILabelDeco ILabelDecoSource.GetDeco()
        {
            // Each call builds a new decoration with its own Lua instance, copying bone and force
            // from this component.
            return new LabelDeco_Lua(luaFile){ bone = bone, force = force};
        }
    }
}
