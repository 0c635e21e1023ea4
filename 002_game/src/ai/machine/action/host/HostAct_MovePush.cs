/*
 * Pushes the host toward the blackboard destination with a PushMoveRunner and stays running until
 * the machine leaves the action. OnStart binds the runner to the entity's speed and lets it drive
 * the animator. It also gives the runner get_destiny, which reads BB_DESTINY from the blackboard
 * of the entity's runtime controller. OnUpdate advances the runner with input.now, and Clean exits
 * it.
 */
using game.ai.entity;
using game.ai.runner;
using game.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using UnityEngine;


namespace game.ai.machine.action.host
{

    /// <summary>
    /// 不站在navmesh上的实体会被推出区域
    /// </summary>
    public class HostAct_MovePush:CpxAction
    {
        /// <summary>
        /// Keeps pushing toward the blackboard destination every tick. It never finishes on its own
        /// and always reports Running.
        /// </summary>
        public float notifyInterval = 0.1f;
        public string notifier;
        public float forcast = 0.1f;

        /// <summary>
        /// Returns false with a zero vector when the controller, its blackboard or the key is
        /// missing. As a callback it reads the current value on each call, so a new destination is
        /// picked up without restarting.
        /// </summary>
        private static bool get_destiny(IModelEntity entity, out Vector3 dst)
        {
            dst = Vector3.zero;
            var ctrl = entity.runtimeController;
            if (ctrl == null) return false;
            var blackboard = ctrl.blackboard;
            return blackboard != null && blackboard.TryGet(AIMachineParameter.BB_DESTINY, out dst);
        }
        
        private sealed class Context : RpxContext
        {
            internal readonly PushMoveRunner runner = new PushMoveRunner();

            private void clear()
            {
                runner.Exit();
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
        
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var entity = input.GetEntity<IModelEntity>();
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            // run animator
            ctx.runner.SetEntity(entity, entity.speed)
                .SetUpdateAnimator(true)
                .SetGetDestinyCallBack(get_destiny)
                .Enter();
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.runner.Update(input.now);
            return BehaviorStatus.Running;
        }
        
    }
}
