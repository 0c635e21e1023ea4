/*
 * Scene act node that puts the host into a dead state by adding a dead, stunned hit to its hit
 * collection. It then waits duration seconds, or no time at all in Quick mode, before succeeding.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_DeadAnim : SceneActBase
    {
        public float duration;
        public int maxAngle;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // The hit is added even in Quick mode, before the status is chosen.
            get_hit_vo(input.host);
            context.duetime = input.now + duration;
            context.status = input.mode == ProcessMode.Quick ? CompStatus.COMPLETE : CompStatus.RUNING;
        }
        private static void get_hit_vo(IModelEntity en)
        {
            // The hit names the host as itself, is marked dead, and uses HitSource.Hit.
            HitInfo vo = new HitInfo().
                SetDead(true).
                SetStun(2f, 2f).
                SetSelf(en).
                SetSource(HitSource.Hit);
            en.hitCollection.Add(vo);
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            // Once the node is no longer RUNING, it succeeds before the time check. Example:
            // duration 3 starting at now 5 gives duetime 8, and the first update with now above 8
            // succeeds.
            if (context.status != CompStatus.RUNING)
                return BehaviorStatus.Success;
            if (input.now > context.duetime)
            {
                context.status = CompStatus.COMPLETE;
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private class Context : BTContext
        {
            internal double duetime;
        }
    }
}
