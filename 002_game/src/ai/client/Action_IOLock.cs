/*
 * Lua-callable command that switches who drives the followed entity's movement between server and
 * client. It records the frame of the switch and sets the skill-lock animator flag while the
 * server holds authority.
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
    public struct Action_IOLock
    {
        public long id;

        public int status;

        public long frame;

        public void Execute()
        {
            var en = EntityManager.Find<IModelEntity>(id);
            if (en == null) return;
            // Only the locally followed entity accepts the switch; other entities ignore it.
            if (en != SceneCenter.followTarget) return;
            var authority = (OperateAuthority) status;
            en.operation.mode = authority;
            // Server authority stores the frame as lockFrame and client authority stores it as
            // unlockFrame. In both cases lockTime gets the entity clock.
            if (authority == OperateAuthority.Server)
                en.operation.lockFrame = frame;
            else
                en.operation.unlockFrame = frame;
            en.operation.lockTime = en.time.time;
            en.runtimeController.GetParam().SetBool(machine.AIMachineParameter.IS_LOCK_BY_SKILL,
                en.operation.mode == OperateAuthority.Server);
        }
    }
}
