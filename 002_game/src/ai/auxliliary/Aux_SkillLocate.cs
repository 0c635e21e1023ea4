/*
 * Drives a skill targeting indicator. Each tick asks the attack collection for the current locate
 * info. A changed info releases the old indicator, resets the aim offset and loads a new indicator
 * prefab. While info exists, Locate input moves the aim point, clamped to range.y from the entity,
 * and a provisional location is written. A LocateEnd input on the same slot, arriving on a later
 * frame, commits the location.
 */
using game.ai.client;
using game.ai.entity;
using game.manager;
using game.ui.skill;
using pure.assetdb;
using pure.entity.interfaces;
using pure.ticker;
using pure.physic;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.auxliliary
{
    /// <summary>
    /// 技能指示器.
    /// </summary>
	public class Aux_SkillLocate : IAuxInternalTick
	{
		void IAuxiliary.SetEntity(IEntity entity)
		{
			_entity = entity as IModelEntity;
		}

        void IAuxiliary.Enter()
        {
        }

        void IAuxiliary.Exit()
		{
			release();
		}

		private void release()
		{
			if (_locater != null)
			{
				GameObjectPool.Back(_locater.gameObject);
			}
			_locater = null;
		}

		/// <summary>
		/// Returning early on the same VO keeps _offset across ticks. The frame is recorded even
		/// when the new VO is empty.
		/// </summary>
		private void set_vo(Action_SkillLocate vo)
		{
            if (_vo == vo) return;
		    
			_vo = vo;
			_offset = Vector3.zero;

			release();

		    _frame = _entity.time.frame;
            if (!_vo) return;

			read_locater();
		}

        void ITicker.Tick(double now)
		{
			//检查是否有技能定位
			set_vo(_entity.attackCollection.GetLocationInfo());
			try_locate();
			try_end();
		}

		private void try_end()
		{
			if (!_vo) return;

			//当技能结束的时候技能范围生效
			if (_entity.time.frame == _frame)
				return;

			OperationVO vo;
			if (_entity.operation.TryGet(OperationCode.LocateEnd, out vo) && releasable(vo))
			{
				var pos = _entity.position;
				var off = vo.world - pos;
				// Example: with range.y = 5 and a release point 8 units away, the committed point
				// lies 5 units from the entity along that direction.
				pos += Vector3.ClampMagnitude(off, _vo.range.y);
				_entity.attackCollection.SetLocationInfo(_vo, pos, true);
			}
		}

		/// <summary>
		/// Clears the locate info and aborts the attack collection's current attack, if any info is
		/// present.
		/// </summary>
		public void Abort()
		{
			if (!_vo)
			{
				return;
			}

			_vo.Clear();
			_entity.attackCollection.Abort();
		}

		private bool releasable(OperationVO info)
		{
			return info.slot == _vo.slot;
		}

		private void try_locate()
		{
			if (!_vo) return;

			var max = _vo.range.y;
			OperationVO inp;
			var found = _entity.operation.TryGet(OperationCode.Locate, out inp);
			var pos = _entity.position;
			// With no Locate input this tick, the old offset is kept, so the aim point moves along
			// with the entity.
			if (found)
			{
				var off = inp.world - pos;
				_offset = Vector3.ClampMagnitude(off, max);
 			}

			var final = pos + _offset;
			_entity.attackCollection.SetLocationInfo(_vo, final, false);
			if (_locater != null)
			{
				_locater.SetPosition(pos, final, _entity.attackCollection.aborting);
			}
		}

		/// <summary>
		/// A missing prefab is logged and leaves no indicator, but locating still runs without it.
		/// A prefab lacking an indicator component gets InternalSkillLocalte added.
		/// </summary>
		private void read_locater()
		{
			var loader = new PrefabLoader();
			loader.Read(_vo.prefab, AssetLife.SceneLife);
			var prefab = loader.prefab;
			if (!prefab)
			{
				GlobalLogger.Error(string.Format("skill {0} locate prefab file {1} lost", _vo.skillId, _vo.prefab));
				return;
			}

			var go = GameObjectPool.Get(prefab, LifeMode.SceneLife);
			GameObjectUtils.SetActive(go, true);
			var particle = go.GetComponent<FxBulletPrefab_Dll>();
			if (particle)
			{
				particle.Play();
			}

			_locater = go.GetComponent<ISkillLocateIndicator>();
			if (_locater == null)
			{
				_locater = go.AddComponent<InternalSkillLocalte>();
			}

			_locater.Reset();
		}

		private Action_SkillLocate _vo;
		private IModelEntity _entity;
		private ISkillLocateIndicator _locater;
		private Vector3 _offset;

		private long _frame;
	}
}
