/*
 * Keeps an NPC's look in step with a Lua red-point query. OnStart reads the box settings from the
 * host's Aux_Npc extra data into the context. Each OnUpdate passes the time to Context.Update,
 * which polls at most once per second. When the answer changes, it plays the rebirth effect or
 * sets the IsDead animator flag. The node never finishes on its own.
 */
using game.ai.entity;
using game.lua;
using game.mono.data.npc;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.animation;

namespace game.ai.scenetree
{
    public sealed class SceneNpcCon_MagicBox : SceneActBase
    {
        class Context : BTContext
        {
            NpcFuncMagicBox_Dll _box;
            double _prevTime;
            IModelEntity _entity;
            private bool _canOpen = true;

            internal void Start(IModelEntity en, NpcFuncMagicBox_Dll set)
            {
                _box = set;
                _entity = en;
            }

            internal void Update(double now)
            {
                // Without box settings from OnStart, the context does nothing.
                if (_box == null) return;
                // With _prevTime at 0.0 and now at 0.4 this returns early; at 1.2 the query runs
                // and _prevTime becomes 1.2.
                if (now - _prevTime < 1) return;
                _prevTime = now;
                bool hasRp;
                // The Lua function is looked up lazily once Lua is initialised, then cached in a
                // static field shared by every instance.
                if (call == null && LuaManager.inited)
                {
                    LuaManager.TryGet("BridgeDataManager", out XLua.LuaTable table);
                    call = table.Get<XLua.LuaFunction>("callRedpoint");
                }

                if (call == null) return;
                hasRp = call.Func<string, string, int, bool>(RP_MAGIC_BOX, CAN_OPEN, _box.type);
                // _canOpen starts true, so nothing plays until the query first reports false; only
                // changes trigger visuals.
                if (hasRp == _canOpen) return;
                _canOpen = hasRp;
                if (hasRp)
                {
                    _box.rebirth.Play(_entity);
                }
                else
                {
                    new AnimatorSetJob().SetBool(_entity, AnimatorType.IsDead, true);
                }
            }
        }


        static XLua.LuaFunction call;
        private const string RP_MAGIC_BOX = "redpoint_magicbox";
        private const string CAN_OPEN = "canOpen";
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.status = CompStatus.RUNING;
            var npc = input.host.data as Aux_Npc;
            if (npc == null) return;
            var set = npc.GetExtraData<NpcFuncMagicBox_Dll>();
            if (set == null) return;
            context.Start(input.host,set);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.Update(input.now);
            return BehaviorStatus.Running;
        }
    }
}
