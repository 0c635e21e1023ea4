/*
 * Casts one skill on the host through an AttackRunner and succeeds when the cast ends. OnStart
 * gets or creates a temporary skill VO from the skill id and starts the runner in the context, or
 * fails when no VO is found. OnUpdate then advances the runner through MoveNext until it reports
 * no more work. Quick mode skips the cast or cuts it short, and the node succeeds.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_UseSkill : SceneActBase
    {
        class Context : BTContext
        {
            AttackRunner _runner;


            internal void Start(IModelEntity host, AttackVO vo)
            {
                // A new runner is created on each start.
                _runner = new AttackRunner();
                _runner.SetEntity(host).SetVO(vo).Enter();
            }

            /// <summary>
            /// Ticks the runner and returns true while it is still running; when it finishes, the
            /// reference is dropped and false is returned, as it also is when no runner exists.
            /// </summary>
            internal bool MoveNext(double now)
            {
                if (_runner != null)
                {
                    _runner.Tick(now);
                    if (_runner.Done)
                    {
                        // A finished runner is dropped without Dispose; only Clear disposes a
                        // runner that is still in progress.
                        _runner = null;
                    }
                    else
                    {
                        return true;
                    }
                }

                return false;
            }

            internal void Clear()
            {
                if (_runner != null)
                {
                    _runner.Dispose();
                    _runner = null;
                }
            }

            /// <summary>
            /// Cleaning the context disposes any unfinished runner.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }

        public int skill;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // In Quick mode no skill is cast, and the node succeeds at once.
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            if (BridgeSkillUtils.GetOrCreateTempSkill(skill, out var info))
            {
                context.status = CompStatus.RUNING;
                context.Start(input.host, info);
            }
            else context.status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                // Checked again each tick, so switching to Quick mid-cast disposes the runner
                // and succeeds.
                if (input.mode == ProcessMode.Quick)
                {
                    context.Clear();
                    context.status = CompStatus.COMPLETE;
                    return BehaviorStatus.Success;
                }

                if (!context.MoveNext(input.now))
                {
                    // MoveNext returning false means the runner finished or was never started;
                    // both are treated as success.
                    context.status = CompStatus.COMPLETE;
                }
            }

            return context.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : context.status == CompStatus.COMPLETE
                    ? BehaviorStatus.Success
                    : BehaviorStatus.Failure;
        }
    }
}
