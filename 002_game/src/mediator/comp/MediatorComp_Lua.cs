/*
 * Bridges a panel's lifecycle to a Lua table. The constructor creates the table from the setting's
 * Lua file through its create entry and caches the optional callbacks onShow, onHide, onInit,
 * onDestroy, onPause, onResume and isRelatedToScene. Each override calls its callback with the
 * table first when the callback is present, and logs any exception instead of throwing it. Show
 * and hide callbacks run only in their configured phase.
 */
using System;
using XLua;
using game.mediator.setting;

using pure.lua;
using pure.utils.debug;

namespace game.mediator.comp
{
    /// <summary>
    /// mediator基本操作
    /// </summary>
    public sealed class MediatorComp_Lua : MediatorCompCore
    {
        LuaTable _lua;
        LuaFunction _on_show;
        LuaFunction _on_hide;
        LuaFunction _on_init;
        LuaFunction _on_destory;

        LuaFunction _on_pause;
        LuaFunction _on_resume;

        LuaFunction _is_releted_scene;

        internal LuaTable lua { get { return _lua; } }


        internal MediatorComp_Lua(MediatorCore med, PanelSetting_Lua setting) : base(med, setting)
        {
            // If creation fails, the error is caught and logged and the callbacks stay null, so
            // the hooks do nothing.
            try
            {
                LuaManager.TryCreateInstance(setting.luaFile, out _lua, "create");

                _lua.TryGet("onShow", out _on_show);
                _lua.TryGet("onHide", out _on_hide);
                _lua.TryGet("onInit", out _on_init);
                _lua.TryGet("onDestroy", out _on_destory);
                _lua.TryGet("onPause", out _on_pause);
                _lua.TryGet("onResume", out _on_resume);
                _lua.TryGet("isRelatedToScene", out _is_releted_scene);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }

        }

        public override void OnShow(object obj, object position, enums.ShowHidePhase phase)
        {
            if (phase != showPhase) return;

            if (this._on_show != null)
            {
                try
                {
                    // Passes the table as self, followed by the show data and position unchanged.
                    _on_show.Action(_lua, obj, position);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        public override void OnHide(object obj, enums.ShowHidePhase phase)
        {
            if (phase != hidePhase) return;

            if (this._on_hide != null)
            {
                try
                {
                    _on_hide.Action(_lua, obj);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        public override void OnInit()
        {
            if (this._on_init != null)
            {
                try
                {
                    // onInit and onDestroy receive the owning mediator after the table.
                    _on_init.Action(_lua, this.mediator);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        public override void OnDestroy()
        {
            if (this._on_destory != null)
            {
                try
                {
                    _on_destory.Action(_lua, this.mediator);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        public override void OnPause()
        {
            if (this._on_pause != null)
            {
                try
                {
                    _on_pause.Action(_lua);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        public override void OnResume()
        {
            if (this._on_resume != null)
            {
                try
                {
                    _on_resume.Action(_lua);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Without an isRelatedToScene callback every scene counts as related. Unlike the other
        /// hooks, an exception from Lua here is not caught.
        /// </summary>
        public bool isRelatedToScene(int sceneType)
        {
            return _is_releted_scene == null ? true : _is_releted_scene.Func<LuaTable, int, bool>(_lua, sceneType);
        }
    }

}
