/*
 * Finds the teleport under the entity's position and asks SceneManager to teleport to it by id.
 * Start sets running, but OnUpdate returns success regardless.
 */
using game.ai.entity;
using game.mono.manager;
using game.mono.mono;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.host
{
    public class HostAct_TeleportScene : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();

            if (!Teleport_Dll.TryGetTeleportUnderPosition(model, out var p))
            {
                // The exception leaves OnStart before any teleport or status change, and its
                // message names the entity.
                throw new System.Exception(string.Format("{0} found no teleport", model.name));
            }

            SceneManager.Teleport(p.id);
            GetContext<RpxZero>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
