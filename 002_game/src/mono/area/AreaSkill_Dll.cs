/*
 * Makes an NPC cast one skill at an entity that enters an event area. An enter event from the
 * invoker builds an AttackRunner for the NPC's entity, sets the entering entity as its current
 * target and calls AddToManager. Tick drives the runner until Done, then exits it and clears the
 * target. The next Tick with no runner calls RemoveFromManager.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.lua;
using game.manager;
using game.mono.data.npc;
using game.mono.mono;
using game.physic;
using UnityEngine;
using pure.stateMachine.interfaces;

namespace game.mono.area
{
    public abstract class AreaSkill_Dll : TickableMono
    {
        public int skill = -1;
        public NpcInstance_Dll npc;
        public EventAreaInvoke_Dll invoker;

        private AttackRunner _runner;
        protected override void OnEnable()
        {
            if (!npc) return;
            if (invoker)
            {
                invoker.AddListener(on_entity_in_out);
            }
        }

        private void on_entity_in_out(IMovable entity, bool enter)
        {
            if(!enter) return;
            // Only one attack runs at a time; entries during it are ignored.
            if (_runner != null)
            {
                return;
            }
            var en = npc.entity;
            if(en == null || ! en.active) return;
            AttackVO vo;
            if (BridgeSkillUtils.GetOrCreateTempSkill(skill, out vo))
            {
                _runner = new AttackRunner();
                _runner.SetEntity(en).SetVO(vo).Enter();
                en.targets.Set(TargetType.Current, entity as IModelEntity);
                AddToManager();
            }
            else
            {
                // When the skill cannot be obtained, the component stops listening, so later
                // entries do not retry until it is enabled again.
                invoker.RemoveListener(on_entity_in_out);
            }
        }

        public override void Tick(double now)
        {
            if (_runner != null)
            {
                _runner.Tick(now);
                if (_runner.Done)
                {
                    _runner.Exit();
                    _runner = null;
                    npc.entity.targets.Set(TargetType.Current, null);
                }
            }
            else
            {
                RemoveFromManager();
            }
        }

        protected override void OnDisable()
        {
            if (invoker)
            {
                invoker.RemoveListener(on_entity_in_out);
            }
        }
    }
}
