/*
 * Fires a temporary skill at the bullet's current position and keeps the behaviour node running
 * until that attack finishes. OnStart fetches or creates the skill's AttackVO, retargets it from
 * an entity to a fixed position, and hands it to a per-input Context. The Context builds an
 * AttackRunner bound to the firing host and enters it. OnUpdate ticks the runner until it reports
 * Done. The runner is then disposed, or disposed earlier when the context is cleaned.
 */
using game.ai.firefx.input;
using game.ai.machine.vo;
using game.ai.runner;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_CreateTrap: BulletAction
    {
        public int skillId;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);
            // Status is set to COMPLETE before the lookup, so if no skill is found the early
            // return leaves the node reporting Success on its first update; ctx.Start overwrites
            // it with RUNING otherwise.
            ctx.status = CompStatus.COMPLETE;

            AttackVO vo;
            if (!BridgeSkillUtils.GetOrCreateTempSkill(skillId, out vo)) return;

            // Clearing the target and using AssignPosition makes the attack land where the bullet
            // is now rather than follow an entity.
            vo.target = null;
            vo.position = input.bullet.position;
            vo.type = FireLocation.AssignPosition;

            ctx.Start(input, vo);
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                ctx.Tick(input.now);
            }

            return ctx.status == CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : BehaviorStatus.Running;
        }

        #region Context
        private class Context: BTContext
        {
            private AttackRunner _runner;
            /// <summary>
            /// The runner's entity is the host of the fire-effect controller, not the bullet, so
            /// the attack is attributed to that host.
            /// </summary>
            internal void Start(FireFxInput input, AttackVO vo)
            {
                AttackRunner runner = new AttackRunner();
                runner.SetVO(vo).SetEntity(input.ctrl.host).Enter();

                _runner = runner;
                status = CompStatus.RUNING;
            }

            private void clear()
            {
                if (_runner != null)
                {
                    _runner.Dispose();
                    _runner = null;
                }
            }

            internal void Tick(double now)
            {
                if (_runner == null) return;
                _runner.Tick(now);

                // Once the runner is Done it is disposed and dropped here, so Clean later finds
                // null and does not dispose it twice.
                if (_runner.Done)
                {
                    clear();

                    status = CompStatus.COMPLETE;
                }
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
        #endregion
    }
}
