/*
 * Closes the panels tied to the scene's type as soon as the node starts. The node then stays
 * running until delay seconds have passed on the input clock. GetCall resolves a "stop" function
 * from the Lua module named by luaFile and caches it on the node.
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
    public class SceneAct_ClosePanel : CpxAction
    {
        public string luaFile;
        public float delay;
        
        private LuaFunction _call;
        private LuaTable _lua;
        private bool _define;
        /// <summary>
        /// The lookup runs only on the first call, because _define is set before it. A missing
        /// module or function is logged once, and every later call just returns false.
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
                        _call = _lua.Get<LuaFunction>("stop");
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

            PanelManager.CloseBySceneType(scene.sceneType);

            var ctx = GetContext<Context>(input);
            // For example, with delay 0.5 and now 10, the node completes on the first update where
            // now is past 10.5.
            ctx.duetime = input.now + delay;
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            // The comparison is strict, so even with delay 0 the node needs an update at a later
            // time before it completes.
            if(input.now > ctx.duetime){
                ctx.status = CompStatus.COMPLETE;
            }
            return ctx.status.Get();
        }
        
        /// <summary>
        /// Per-input state for this node, holding the time at which it completes.
        /// </summary>
        private sealed class Context : RpxContext
        {
            internal double duetime;
        }
    }
}
