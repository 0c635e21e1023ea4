/*
 * Fires one attack from the entity through an AttackRunner. Enter switches the VO to an
 * assigned-position fire, aims it at the optional target's position as it is at that moment, and
 * starts the runner. Each tick advances the runner and detaches this auxiliary once the runner is
 * done or the entity becomes inactive, and Exit disposes the runner.
 */
using game.ai.client;
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using pure.entity.interfaces;
using pure.ticker;
using pure.stateMachine.interfaces;

namespace game.ai.auxliliary
{
    /// <summary>
    /// 由角色发动的技能
    /// </summary>
	public sealed class Aux_Skill : IAuxInternalTick  
	{
        public int typeSkillId { get { return _vo.typeSkillId; } }
        private IModelEntity _entity;
		private readonly IModelEntity _target;
		private readonly AttackVO _vo;
		private AttackRunner _runner;

		public Aux_Skill(AttackVO vo, IModelEntity target = null)
		{
			_target = target;
			_vo = vo;
		}

		void IAuxiliary.SetEntity(IEntity entity)
		{
			_entity = entity as IModelEntity;
		}

		void IAuxiliary.Enter()
		{
			//只适合没有施法前摇的技能了。
			_vo.type = FireLocation.AssignPosition;

			// Without a target, the VO keeps whatever target and position it already carried.
			if (_target != null)
			{
				_vo.target = _target;
				_vo.position = _target.position;
			}

			_runner = new AttackRunner();
			_runner.SetEntity(_entity).SetVO(_vo).Enter();
		}

		void ITicker.Tick(double now)
		{
		    // _runner is null before Enter and after Exit, so ticks outside that window do
		    // nothing.
		    if (_runner == null) return;
			_runner.Tick(now);
			if (_runner.Done || !_entity.active)
			{
				_entity.Detach<Aux_Skill>(this);
			}
		}

		void IAuxiliary.Exit()
		{
			if (_runner != null)
			{
				_runner.Dispose();
				_runner = null;
			}
		}
	}
}
