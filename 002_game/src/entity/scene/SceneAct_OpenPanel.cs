/*
 * Opens the panels for the scene's type, but only while SceneManager reports no lockers. Otherwise
 * the node stays running, and each update tries again. Once the panels are open, the "start"
 * function of the Lua module named by luaFile is called with the module table as self. The module
 * and function are resolved once and cached on the node.
 */
using game.mediator;
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;
using pure.utils.debug;
using XLua;

namespace game.entity.scene
{
    public class SceneAct_OpenPanel : CpxAction
    {
        public string luaFile;
        
        private LuaFunction _call;
        private LuaTable _lua;
        private bool _define;
        /// <summary>
        /// Resolved lazily, only on the first call. A failed lookup is logged once, and afterwards
        /// the call is skipped without any error.
        /// </summary>
        internal bool GetCall(out LuaTable self, out LuaFunction call)
        {
            if (!_define)
            {
                _define = true;
                if (!string.IsNullOrEmpty(luaFile))
                {
                    var key = LuaManager.GetLuaKey(luaFile);
                    _lua = LuaManager.Require<LuaTable>(key);
                    if (_lua != null)
                    {
                        _call = _lua.Get<LuaFunction>("start");
                    }

                    if (_call == null)
                    {
                        GlobalLogger.Error($"{luaFile} has no lua call start");
                    }
                }
            }

            self = _lua;
            call = _call;
            return call != null;
        }
        
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_ClosePanel OnStart");

            var ctx = GetContext<RpxZero>(input);
            try_open(ctx, input.GetEntity<SceneEntity>());
        }

        /// <summary>
        /// The status is stored on the context so that OnUpdate can tell whether the open is still
        /// waiting.
        /// </summary>
        private void try_open(IBTContext ctx, SceneEntity scene)
        {
            if(SceneManager.GetLockerCount() > 0)
            {
                //等待状态
                ctx.status = CompStatus.RUNING;
                return;
            }

            PanelManager.OpenBySceneType(scene.sceneType);
            ctx.status = CompStatus.COMPLETE;
            // The Lua call runs only on the pass that opens the panels. Later updates see COMPLETE
            // and never call it again.
            if (GetCall(out var self, out var call))
            {
                call.Action(self);
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                try_open(ctx, input.GetEntity<SceneEntity>());
            }
            
            return ctx.status.Get();
        }
    }
}
