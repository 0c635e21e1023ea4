/*
 * Keeps the host entity registered with a plant group for as long as the host stays active.
 * OnStart resolves the plant from its instance id and inserts the host. OnUpdate reports Running
 * until the host deactivates, then Success. The context's Clean removes the host from the plant
 * again.
 */
using game.ai.entity;
using game.mono.plant;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_CollidePlant:SceneActBase
    {
        /// <summary>
        /// Instance id that OnStart resolves to a PlantGroup_Dll through InstanceIdToObject.
        /// </summary>
        public int plant ;

        class Context : BTContext
        {
            internal PlantGroup_Dll plant;
            internal IMovable player;

            void clear()
            {
                // When the plant lookup fails, both fields stay null, and this check keeps Clean
                // from calling Remove on a missing plant.
                if (plant) plant.Remove(player);
                plant = null;
                player = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Status is set to RUNING before the lookup, so a missing plant only logs an error and
            // the node still runs until the host deactivates.
            ctx.status= CompStatus.RUNING;

            ctx.plant = plant.InstanceIdToObject<PlantGroup_Dll>();
            if (!ctx.plant)
            {
                Debug.LogError(string.Format("no plant found at {0}",plant));
                return;
            }

            ctx.plant.Insert(input.host);
            ctx.player = input.host;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // The node finishes only once the host deactivates; until then it reports Running.
            if (!input.host.active)
            {
                ctx.status = CompStatus.COMPLETE;
            }

            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
