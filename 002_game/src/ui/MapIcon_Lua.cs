/*
 * Map icon whose visibility and enter/exit behaviour come from a Lua instance created from a named
 * table. The constructor fetches the optional onEnter, onExit and onUpdate functions; Enter and
 * Exit call them with the icon and the entity id. UpdateNow shows the icon only when the entity is
 * in range and onUpdate agrees, and Exit releases every Lua handle before the object goes back to
 * the pool.
 */
using pure.lang;
using pure.lua;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace game.ui
{
    [LuaCallCSharp]
    public class MapIcon_Lua : MapIconBase
    {
        private MapStyle _style;
        private LuaTable _lua;

        private LuaFunction _on_enter;
        private LuaFunction _on_exit;
        private LuaFunction _on_update;

        public MapIcon_Lua(string name, ai.entity.ISceneObject en, MapContainer_Dll con, MapStyle st, string tb,
            bool rt) : base(en, con, rt, -1)
        {
            _style = st;
            LuaManager.TryCreateInstance(tb, out _lua, "new");
            _lua.TryGet("onEnter", out _on_enter);
            _lua.TryGet("onExit", out _on_exit);
            _lua.TryGet("onUpdate", out _on_update);

            var go = GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
            transform = go.GetComponent<RectTransform>();
            var tex = go.GetComponentInChildren<Text>();
            if (tex)
                tex.text = name;
        }

        public override void Enter()
        {
            base.Enter();
            if (_on_enter != null)
            {
                _on_enter.Action(_lua, this, entity.id);
            }
        }

        public override bool UpdateNow(double now, ai.entity.IModelEntity host)
        {
            var vis = get_visible(host);
            active = vis;
            return vis;
        }

        private bool get_visible(ai.entity.ISceneObject host)
        {
            if (!_style.range.InRange(host.position, entity.position))
            {
                return false;
            }
            
            if (_on_update != null)
            {
                // The script receives the Lua instance, this icon and both entity ids, and its
                // boolean result is the visibility.
                return _on_update.Func<LuaTable, MapIconBase, long, long, bool>(_lua, this, entity.id, host.id);
            }

            // Without an onUpdate function, even an in-range icon stays hidden.
            return false;
        }

        public override void Exit()
        {
            // onExit runs before base.Exit, so the script still sees the icon's transform; every
            // handle is then disposed and nulled, so a second Exit calls nothing.
            if (_on_exit != null)
            {
                _on_exit.Action(_lua, this, entity.id);
                _on_exit.Dispose();
                _on_exit = null;
            }

            _on_enter?.Dispose();
            _on_update?.Dispose();

            _on_enter = null;
            _on_update = null;

            if (_lua != null)
            {
                _lua.Dispose();
            }

            _lua = null;

            base.Exit();
        }
    }
}
