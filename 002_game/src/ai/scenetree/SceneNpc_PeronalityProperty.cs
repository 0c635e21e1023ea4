/*
 * Writes ten configured trait values onto the host at start. Each value is set both in a new Lua
 * table and in the host's property collection, under the id found by its name. The table is then
 * passed to BridgeCallLua.SetBatchProperties for the host id and disposed, and the node completes
 * immediately.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.database.config;
using pure.database.structure.tree;
using pure.lua;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_PeronalityProperty : SceneActBase
    {
        /// <summary>
        /// Every trait defaults to 500 except honor, which defaults to 0; the ints are passed on as
        /// floats.
        /// </summary>
        public int firm = 500;

        public int voluntary = 500;

        public int justice = 500;

        public int guard = 500;

        public int alarm = 500;

        public int duty = 500;

        public int seekHelp = 500;

        public int help = 500;

        public int survival = 500;

        public int honor = 0;

        static void set_value(string key, float val, XLua.LuaTable tb, IModelEntity e)
        {
            tb.Set(key, val);
            // The key string must match a PropertyData entry, since the id is read straight from
            // the lookup result.
            var id = PropertyData.Find(key ).id;
            e.propertyCollection.Set(id,val);
        }
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var en = input.host;
            var tb = LuaManager.NewTable();
            set_value("firm", firm, tb,en);
            set_value("voluntary", voluntary, tb, en);
            set_value("justice", justice, tb, en);
            set_value("guard", guard, tb, en);
            set_value("alarm", alarm, tb, en);
            set_value("duty", duty, tb, en);
            set_value("seekHelp", seekHelp, tb, en);
            set_value("help", help, tb, en);
            set_value("survival", survival, tb, en);
            set_value("honor", honor, tb, en);

            lua.BridgeCallLua.SetBatchProperties(input.host.id, tb);
            tb.Dispose();
            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

}
