/*
 * Lua-callable command that applies a server speed factor to the followed entity through one
 * Aux_ServerSpeedMulti attachment. The attachment is created on first use and its factor is
 * overwritten afterwards.
 */
using game.ai.entity;
using game.manager;
using pure.lua;
using pure.stateMachine.interfaces;
using XLua;

namespace game.ai.client
{
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_SpeedMulti
    {
        public long id;

        public float multi;

        public void Execute()
        {
            var en = EntityManager.Find<IModelEntity>(id);
            if (en == null) return;
            if (en != SceneCenter.followTarget) return; // client may not synced
            // Reusing the existing attachment makes a new factor replace the old one rather than
            // stack with it.
            var data = en.GetAttach<Aux_ServerSpeedMulti>();
            if (data == null)
            {
                data = new Aux_ServerSpeedMulti();
                en.Attach(data);
            }

            data.speed = multi;
        }
    }

    public class Aux_ServerSpeedMulti : DataAuxilary, ISpeedModifier
    {
        public float speed;

        void ISpeedModifier.Modify(IModelEntity self, ref float value)
        {
            // Scales the speed passed in: 5 with a factor of 0.5 becomes 2.5.
            value *= speed;
        }
    }
}
