/*
 * Scene act node that makes the host fire a skill again and again at points around itself. OnStart
 * gets or creates a temporary attack VO for skillId and waits interval seconds. Each shot picks a
 * random distance within the skill's range and a random angle within orientRange, turns the host
 * and runs an AttackRunner until it is done. The runner is then exited, and the node waits again
 * until loops shots have run, or keeps going when loops is -1. The Context holds the loop count,
 * the next fire time, the starting orientation and the active runner.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.mathTools;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_Fight : SceneActBase
    {
        public int skillId;
        public float interval;
        public Vector2 orientRange;
        public bool isOrientOffset;
        public int loops;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // An unknown skill logs an error and completes the node, so the tree moves past it.
            if (BridgeSkillUtils.GetOrCreateTempSkill(skillId, out context.vo))
            {
                context.currentLoop = 0;
                context.fireTime = input.now + interval;
                // Taken once at start, so with isOrientOffset each shot's angle is measured from
                // the same base and offsets do not add up across loops.
                context.orient = input.host.orientation;
                // With AssignPosition, the attack uses the vo.position that play() sets.
                context.vo.type = FireLocation.AssignPosition;
                context.status = CompStatus.WAIT;
            }
            else
            {
                GlobalLogger.Error($"skillId= {skillId} is not a Skill ");
                context.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // play() switches WAIT to RUNING, and because the checks run one after the other, the
            // new runner gets its first tick in the same update.
            if (context.status == CompStatus.WAIT)
            {
                if (input.now > context.fireTime)
                    play(input, context);
            }
            if (context.status == CompStatus.RUNING)
            {
                context.runner.Tick(input.now);
                if (context.runner == null || context.runner.Done)
                {
                    on_complete(context, input.now);
                }
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private void play(SceneInput input, Context ctx)
        {
            var me = input.host;
            // Two separate nextRandom draws are used. Example: range 2–6 with a draw of 0.5 gives
            // length 4; orientRange (-30, 30) with a draw of 0.25 gives -15, or 75 when added to a
            // starting orientation of 90. The forward vector is rotated by that angle, scaled by
            // the length and added to the host's position.
            var len = Mathf.Lerp(ctx.vo.minRange, ctx.vo.maxRange, me.nextRandom);
            var orient = Mathf.Lerp(orientRange.x, orientRange.y, me.nextRandom);
            if (isOrientOffset) orient += ctx.orient;
            me.orientation = orient;
            var offset = VectorMath.Rotate(Vector3.forward, orient) * len;
            offset += input.host.position;
            ctx.vo.position = offset;
            ctx.Start(me);
        }
        private void on_complete(Context ctx, double now)
        {
            ctx.Clear();

            // Example: loops 3 waits again after shots 1 and 2 and completes after shot 3. With
            // loops 0, one shot still fires, because OnStart already set WAIT; the count then
            // becomes 1, which is not below 0.
            if (++ctx.currentLoop < loops || loops == -1)
            {
                ctx.fireTime = now + interval;
                ctx.status = CompStatus.WAIT;
            }
            else
            {
                ctx.status = CompStatus.COMPLETE;
            }
        }

        private class Context : BTContext
        {
            internal AttackRunner runner;
            internal int currentLoop;
            internal float orient;
            internal double fireTime;
            internal AttackVO vo;
            /// <summary>
            /// A new AttackRunner is made for every shot and bound to the host and the shared VO.
            /// </summary>
            internal void Start(IModelEntity host)
            {
                runner = new AttackRunner();
                runner.SetEntity(host).SetVO(vo).Enter();
                status = CompStatus.RUNING;
            }
            /// <summary>
            /// Exits and drops the current runner. It runs after each shot and again from Clean.
            /// </summary>
            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Exit();
                    runner = null;
                }
            }

            /// <summary>
            /// Also exits any runner still in flight, so cleaning the context stops an unfinished
            /// attack.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                Clear();
                currentLoop = 0;
                orient = 0;
                fireTime = 0;
            }
        }
    }
}
